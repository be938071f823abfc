/*
 * Creates progress indicators from a message, along with message boxes and preview panes.
 */
namespace com.elrevia.refactoring.service.ui
{
	public interface UiFactory
	{
        ProgressIndicator createProgressIndicator( string message );
		MessageBox createMessageBox();
        RefactoringPreviewPane createPreviewPane();
	}
}
