namespace com.elrevia.refactoring.service.ui
{
	/// <summary>
	/// Holds the platform's UiFactory; null until the platform sets it.
	/// </summary>
	public class UiFactoryAccess
	{
		private static UiFactory factory;

		public static UiFactory Factory
		{
			get
			{
				return factory;
			}
			set
			{
				factory = value;
			}
		}
	}
}
