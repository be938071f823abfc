using Elrevia.Together.OpenAPI3.Undo;
namespace Elrevia.Together.OpenAPI3.Commands {
	/// <summary>
	/// The undoable command along with description provides ability of
	/// undo/redo for command. The support of undo is provided via usage of
	/// particular undo contexts. When a problem occurs on update of some context
	/// social server must to reload a model. To inform a social server
	/// about of problem it needed to commit undo contexts before execution of command
	/// and after. To notify social server about changes of embedded context,
	/// embedded model for example. Hence each undo command can return contexts
	/// that needed to commit after and before of executing. Assume that if it is
	/// social situation when model changes and model is embedded into project, project
	/// is also embedded into new model, so it needed to notify about changes and
	/// reload all and don't write code just for adding file to model and model to project.
	/// </summary>
	public interface IUndoableCommand: ICommand{
		/// <summary>
		/// The command description for undo.
		/// </summary>
		string Description {get;}
		/// <summary>
		/// Gets context concerned.
		/// </summary>
		IUndoContext[] GetUndoContexts();
	}
}
