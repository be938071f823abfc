/*
 * Creates the refactoring service's user interface objects: preview panes, message boxes and
 * progress indicators. Each call returns a new instance.
 */
namespace Elrevia.Together.Refactoring.Manager
{
	using com.elrevia.refactoring.service.ui;
  using Elrevia.Together.Refactoring.Manager.Preview;

	internal class UiFactoryImpl : UiFactory
	{
		#region Methods
        //---------------------------------------------------------

        public RefactoringPreviewPane createPreviewPane()
        {
            // Any open preview panes are closed first, before the new pane is returned.
            PreviewPaneImpl.closeAllPerformed();
            RefactoringPreviewPane pane = new PreviewPaneImpl();  
            return pane;
        }

        //---------------------------------------------------------

        public MessageBox createMessageBox()
        {
            MessageBoxImpl mb = new MessageBoxImpl();
            return mb;
        }

        //---------------------------------------------------------

        public ProgressIndicator createProgressIndicator(string message)
        {
            ProgressIndicatorImpl p = new ProgressIndicatorImpl(message);
            return p;
        }

		#endregion
	}
}
