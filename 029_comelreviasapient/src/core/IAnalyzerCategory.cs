namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents an analyzer category
	 */
	public interface IAnalyzerCategory
	{
		/**
		 * Return the id of the category
		 */
		string Id { get; }
		/**
		 * Return the name of the category
		 */
		string Name { get; }
		/**
		 *  Return the parent category
		 */
		IAnalyzerCategory getCategory();
		/**
		* @return Analyzer descriptor stored in this category
		*/
		IAnalyzerDescriptor[] getDescriptors();
		/**
		 * Return the descriptors given the language
		 */
		IAnalyzerDescriptor[] getDescriptors(string language, string platformName);
		/**
		 * Return all children categories
		 */
		IAnalyzerCategory[] Categories { get; }
		/**
		 * Add a new child
		 */
		void addDescriptor(IAnalyzerDescriptor desc);
		/**
		 * Add a new child
		 */
		void addCategory(IAnalyzerCategory cat);
		/**
		 * Return a copy of this class
		 */
		object Clone();
	}
}
