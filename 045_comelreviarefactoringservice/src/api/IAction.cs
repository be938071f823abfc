namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// The menu command of a refactoring: its text, whether it can run, and the run itself.
	/// </summary>
	public interface IAction
	{
		string Text { get; }

		bool Enabled { get; }

		void actionPerformed();
	}
}
