namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// Lists the registered refactorings in menu order. The platform sets Instance when it starts.
	/// </summary>
	public abstract class RefactoringManager
	{
		private static RefactoringManager instance;

		public static RefactoringManager Instance
		{
			get
			{
				return instance;
			}
			set
			{
				instance = value;
			}
		}

		public abstract IRefactoring[] getRefactoringList();
	}
}
