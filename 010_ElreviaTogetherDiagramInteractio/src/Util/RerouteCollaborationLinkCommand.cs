/*
 * Wraps a collaboration-link reroute as an undoable command: the constructor stores the link, the
 * new object and the destination-change flag, and Execute passes them unchanged to
 * InteractionToolUtil.RerouteCollaboration.
 */
namespace Elrevia.Together.DiagramInteraction.Util;

public class RerouteCollaborationLinkCommand : 
	Elrevia.Together.OpenAPI3.Commands.IUndoableCommand
{
	/// <summary>
	/// Loaded once from resources when the type is initialised and shared by all instances.
	/// </summary>
	private static string myDescription = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("Command.RerouteCollaboration.Text");
	/// <summary>
	/// Shared empty array, so no undo contexts are reported for any instance.
	/// </summary>
	private static Elrevia.Together.OpenAPI3.Undo.IUndoContext[] myUndoContexts = new Elrevia.Together.OpenAPI3.Undo.IUndoContext[0];
	private Elrevia.Together.OpenAPI3.Model.Elements.Entity myCollab;
	private Elrevia.Together.OpenAPI3.Model.Elements.Entity myNewObject;
	private bool myIsDestinationChange;

	public RerouteCollaborationLinkCommand(Elrevia.Together.OpenAPI3.Model.Elements.Entity collab, Elrevia.Together.OpenAPI3.Model.Elements.Entity newObject, bool isDestinationChange)
	{
		myCollab = collab;
		myNewObject = newObject;
		myIsDestinationChange = isDestinationChange;
	}

	public string Description => myDescription;

	public Elrevia.Together.OpenAPI3.Undo.IUndoContext[] GetUndoContexts()
	{
		return myUndoContexts;
	}

	public void Execute()
	{
		InteractionToolUtil.RerouteCollaboration(myCollab, myNewObject, myIsDestinationChange);
	}
}
