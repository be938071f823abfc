namespace com.elrevia.sapient.core
{
	/**
	 *  Interface for any inspector of the code.
	 *  Typically inspectors are used to analyse bytecode, source, etc.
	 *  and provide some kind of output, for ex. messages. This interface does
	 *  defines the basic methods any inspector should implement.
	 */
	public interface ICodeInspector : IExtension
	{
		/// <summary>
		/// Called with the registry whose descriptors this inspector will later be asked to run.
		/// </summary>
		void configureRegistry(IAnalyzerRegistry registry);
		/**
		* Pushes the context where all the messages should be reported
		*/
		void pushContext(com.elrevia.sapient.apt.AptVisitorContext ctx);
		/**
		 *  Run the inspection of the given project
		 *  The plattform can have three different values; formatted as follows.
		 *  <code>
		 *    + compatible               : check for 100% Pure Java violations
		 *    + compatible,<version>     : check for 100% Pure Java violations with JDK version <version> (one of 1.1, 1.2, 1.3, 1.4)
		 *    + jdk,<version>            : check for avaiable library violations with JDK version <version> (one of 1.1, 1.2, 1.3, 1.4)
		 *    + ejb,<version>            : check for avaiable library violations with J2EE version <version> (one of 1.1, 1.2)
		 *    + ce,<version>             : check for avaiable library violations with CE version <version>
		 *  <code>
		 */
		void run(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl, string platform);
	}
}
