namespace com.elrevia.sapient.core
{
	/**
	 *  Keeps all the available analyzers.
	 */
	public interface IAnalyzerRegistry
	{
		/**
		 * Return the first level categories
		 */
		IAnalyzerCategory[] Categories { get; }
		/**
		 * Return all the analyzer
		 */
		IAnalyzerDescriptor[] Descriptors { get; }
		/**
		 * Get the category with the given id
		 */
		IAnalyzerCategory getCategory(string id);
		/**
		 * Get the analyzer descriptor with the given id
		 */
		IAnalyzerDescriptor getDescriptor(string id);
	}
}
