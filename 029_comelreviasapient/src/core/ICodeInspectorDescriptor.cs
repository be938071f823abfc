namespace com.elrevia.sapient.core
{
	/**
	 *  Describes a code inspector extension
	 */
	public interface ICodeInspectorDescriptor : IExtensionDescriptor
	{
		/// <summary>
		/// The registry that holds the analyzers this inspector can run.
		/// </summary>
		IAnalyzerRegistry Registry { get; }
		/**
		   * Creates an executable code inspector
		*/
		ICodeInspector createExecutableCodeInspector();
	}
}
