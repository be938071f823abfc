/*
 * A preview pane initialised with a refactoring worker and then shown.
 */
namespace com.elrevia.refactoring.service.ui
{
	public interface RefactoringPreviewPane
	{
		void init( RefactoringWorker worker );
		void show();
	}
}
