/*
 * A dialog that takes a worker through a write-only property, plus a factory that builds dialogs
 * from refactoring parameters.
 */
namespace com.elrevia.refactoring.service.ui
{
	public interface RefactoringDialog
	{
		RefactoringWorker Worker
		{
			set;
		}

		bool display();
	}

    public interface RefactoringDialogFactory
    {
        RefactoringDialog createRefactoringDialog( RefactoringParameters parameters );
    }
}
