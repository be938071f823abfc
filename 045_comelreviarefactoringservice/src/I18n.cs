namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// Localized strings of the refactorings. The platform installs its implementation with
	/// setInstance; each caller's own resources are searched.
	/// </summary>
	public abstract class I18n
	{
		private static I18n instance;

		public static I18n getInstance()
		{
			return instance;
		}

		public static void setInstance( I18n i18n )
		{
			instance = i18n;
		}

		public abstract string loadString( string key );
		public abstract string loadString( string key, params object[] args );
		public abstract string loadString( string key, object arg );
		public abstract string loadString( string key, object arg1, object arg2 );
		public abstract string loadString( string key, object arg1, object arg2, object arg3 );
		public abstract char loadChar( string key, char defaultChar );
		public abstract char loadChar( string key );
	}
}
