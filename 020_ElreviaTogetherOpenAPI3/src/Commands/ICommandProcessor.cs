namespace Elrevia.Together.OpenAPI3.Commands {

	/// <summary>
	/// Implements the CommandProcessor interface.
	/// </summary>
	public interface ICommandProcessor {
		/// <summary>
		/// Executes specified command. If an exception occurs the changes must be rolled back
		/// and the exception must be rethrown. If the command is an UndoableCommand and it does
		/// not throw any exceptions, the command will be put into undo queue.
		/// </summary>
		/// <param name="cmd">command to execute.</param>
		void ExecuteCommand(ICommand cmd);
		
		/// <summary>
		/// Executes command with undo support. The command is put in undo list, then executed
		/// and commited. If an exception occurs the command is removed from undo list. 
		/// </summary>
		/// <param name="cmd">command thtat implements UndoableCommand interface.</param>
		void ExecuteUndoableCommand(IUndoableCommand cmd);
	}
}
