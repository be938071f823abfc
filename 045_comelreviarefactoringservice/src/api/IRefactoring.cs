namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// One refactoring offered in the menus. getAction is asked with a null context for the menu
	/// text, and with the invocation context to run it.
	/// </summary>
	public interface IRefactoring
	{
		string Id { get; }

		IAction getAction( RefactoringInvocationContext context );

		bool canProcessLanguage( string language );
	}
}
