using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.searcher.selection
{
	/// <summary>
	/// The selection is not what the refactoring works on; the message tells the user why.
	/// </summary>
	public class BadSelectionException : RefactoringException
	{
		public BadSelectionException(string message) : base(message)
		{
		}
	}
}
