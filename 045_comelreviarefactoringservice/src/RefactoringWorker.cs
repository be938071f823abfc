namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// Life cycle of a refactoring run.
	/// </summary>
	public enum State
	{
		INITIAL,
		PREPARED,
		DONE,
		UNDONE
	}

	/// <summary>
	/// Runs one refactoring: checks the parameters, prepares the changes with their preview and
	/// problems, performs them, and undoes or redoes them.
	/// </summary>
	public interface RefactoringWorker
	{
		string Name { get; }

		string Description { get; }

		RefactoringParameters Parameters { get; }

		ProblemList Problems { get; }

		PreviewInfoNode PreviewRoot { get; }

		State getState();

		bool checkParameters();

		void prepare();

		bool canPreview();

		bool canRefactor();

		void refactor();

		bool canUndo();

		void undo();

		bool canRedo();

		void redo();

		void cleanup();
	}
}
