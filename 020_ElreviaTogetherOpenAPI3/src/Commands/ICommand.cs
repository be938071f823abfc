namespace Elrevia.Together.OpenAPI3.Commands {

	/// <summary>
	/// Callback handler for events.
	/// The parameter object is specific to the event.
	/// </summary>
	/// <param name="data">data for the event</param>
	public delegate void CommandHandler(object[] data);

	/// <summary>
	/// The command interface represents IDE activity as a command pattern.
	/// Command pattern is described in "Gamma, Helm, Johnson, and Vlissides" book.
	/// CommandProcessor is used for command execution.
	/// </summary>
	public interface ICommand {
		/// <summary>
		/// Executes command.
		/// </summary>
		void Execute();
	}
}
