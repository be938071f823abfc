/*
 * Wraps a message-link reroute as an undoable command: the constructor stores the message, its new
 * parent, the destination-change flag, three order values and a caller-supplied description, and
 * Execute passes them unchanged to InteractionModelUtil.RerouteMessage. Nothing is computed here,
 * so the order values must already be right when the command is created.
 */
namespace Elrevia.Together.DiagramInteraction.Util;

public class RerouteMessageLinkCommand : 
	Elrevia.Together.OpenAPI3.Commands.IUndoableCommand
{
	private string myDescription;
	/// <summary>
	/// Shared empty array, so GetUndoContexts reports no contexts for any instance.
	/// </summary>
	private static Elrevia.Together.OpenAPI3.Undo.IUndoContext[] myUndoContexts = new Elrevia.Together.OpenAPI3.Undo.IUndoContext[0];
	private Elrevia.Together.OpenAPI3.Model.Elements.Entity myMessage;
	private Elrevia.Together.OpenAPI3.Model.Elements.Entity myNewParent;
	private bool myIsDestinationChange;
	private int myOrderNumber;
	private int mySourceOrder;
	private int myDestinationOrder;

	public RerouteMessageLinkCommand(Elrevia.Together.OpenAPI3.Model.Elements.Entity message, Elrevia.Together.OpenAPI3.Model.Elements.Entity newParent, bool isDestinationChange, int orderNumber, int sourceOrder, int destinationOrder, string description)
	{
		myDescription = description;
		myMessage = message;
		myNewParent = newParent;
		myIsDestinationChange = isDestinationChange;
		myOrderNumber = orderNumber;
		mySourceOrder = sourceOrder;
		myDestinationOrder = destinationOrder;
	}

	public string Description => myDescription;

	public Elrevia.Together.OpenAPI3.Undo.IUndoContext[] GetUndoContexts()
	{
		return myUndoContexts;
	}

	public void Execute()
	{
		InteractionModelUtil.RerouteMessage(myMessage, myNewParent, myIsDestinationChange, myOrderNumber, mySourceOrder, myDestinationOrder);
	}
}
