using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.service.sfu
{
	/// <summary>
	/// The search-for-usages engine. Its implementation registers itself with setInstance;
	/// getInstance returns null until then.
	/// </summary>
	public abstract class SfuEngine
	{
		private static SfuEngine instance;

		public static SfuEngine getInstance()
		{
			return instance;
		}

		public static void setInstance( SfuEngine engine )
		{
			instance = engine;
		}

		public abstract SfuResultSet search( SfuParameters parameters, ProgressIndicator progress );

		public abstract SfuParametersHelper getParametersHelper( SfuParameters parameters );
	}
}
