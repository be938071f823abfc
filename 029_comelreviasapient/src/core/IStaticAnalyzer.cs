using com.elrevia.sapient.util;

namespace com.elrevia.sapient.core
{
	/**
	 *  Singleton class which operates as an high level interface
	 *  to the static analizer engine. It allows to manage analyzer
	 *  descriptors, load plugins, and visit projects using all
	 *  the available analyzers.
	 */
	public interface IStaticAnalyzer {

		/**
		 * Return the log associated withe the static analyzer.
		 */
		ILog Log { get; }

		/**
		 * Return all of the extensions
		 */
		IExtensionDescriptor[] Extensions { get; }

		/**
		 * Returns the {@link JobControl} used in the latest
		 * invocation to {@link #run}, or null if no job is currently
		 * executing.
		 */
		JobControl JobControl { get; }

		/**
		 * Initialiaze the analyzer internal structure.
		 * @return true if the analyzer has been well initialized otherwise false
		 */
		bool init(string[] pluginPath, string[] propResNames, PluginLoader[] loaders);
		/**
		 * Free resources allocated by the analyzer.
		 */
		void shutdown();
		/**
		 * Get all of the code inspectors registered with the analyzer
		 */
		ICodeInspectorDescriptor[] getCodeInspectors();

		/**
		 * Get the code inspector for the given extension id
		 */
		ICodeInspectorDescriptor getCodeInspector(string id);
		/**
		 * Get the code inspector of for the given category
		 */
		ICodeInspectorDescriptor[] getCodeInspectors(string category);
		/**
		 * Get the specified extension
		 */
		IExtensionDescriptor getExtension(string id);
		/**
		 * Inspect the given project
		 * The plattform can have three different values; formatted as follows.
		 * <code>
		 *   + compatible               : check for 100% Pure Java violations
		 *   + compatible,<version>     : check for 100% Pure Java violations with JDK version <version> (one of 1.1, 1.2, 1.3, 1.4)
		 *   + jdk,<version>            : check for avaiable library violations with JDK version <version> (one of 1.1, 1.2, 1.3, 1.4)
		 *   + ejb,<version>            : check for avaiable library violations with J2EE version <version> (one of 1.1, 1.2)
		 *   + CE,<version>             : check for avaiable library violations with CE version <version>
		 * <code>
		 */
		void run(IProject project, IAnalyzerDescriptor[] analyzers,
				 JobControl jobControl, string platform);
	}

	public struct IStaticAnalyzer_Fields
	{
		/// <summary>
		/// Platform ids.
		/// </summary>
		public const string PLATFORM_TEC_ID = "tec";
		public const string PLATFORM_TVS_ID = "tvs";
		public const string PLATFORM_JB_ID = "jb";
		public const string PLATFORM_DELPHI_ID = "delphi";
	}
}
