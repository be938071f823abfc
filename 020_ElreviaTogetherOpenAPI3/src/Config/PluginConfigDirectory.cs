namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum PluginConfigDirectory
	{
		/// <summary>
		/// Values are explicit and are passed to IPluginConfig.getDirectory, so keep them stable.
		/// </summary>
		Install = 0,
		Solution=1,
		Model=2,
		Config=3,
		Patterns=4,
		GenDoc=5,
		Modules=6,
		QA=7,			
		ApplicationUser = 8,  
		PluginDir = Install,
		ConfigurationDir = Config,
		TransformationModelDir = Model,
		PatternsDir = Patterns,
		GenDocDir = GenDoc,
		ModuleDir = Modules,
		QADir = QA,
		UserDataDirectory = ApplicationUser,
		CommonFilesDir = 9,
		CONFIG = GenDoc,
		PluginConfigData = GenDoc,
		// Spellings of the QA UI (021): its template folder and the user's data folder.
		QA_ROOT = QA,
		QA_USER_HOME = ApplicationUser,
		// Spellings of the design patterns (004): the shipped patterns and the user's data folder.
		PLUGIN_INTERNAL_DIR = Patterns, PLUGIN_USER_DIR = ApplicationUser,
	};
}
