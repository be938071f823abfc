namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// Work handed to the platform, for example to run as one undoable command.
	/// </summary>
	public interface IThreadRunnable
	{
		void Run();
	}
}
