using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// An invocation on no lifeline, the send end of found messages. It floats: its centre gives
  /// the messages' X, and it is moved to their height.
  /// </summary>
  internal class LMFoundInvocationOccurence : LMSendMessageEnd, LMMessageEnd_FloatingPositioning
  {
    readonly IDiagramNode myDiagramNode;
    readonly LmOwner myLmOwner;
    readonly SendReceiveMessagesContainer myMessagesContainer = new SendReceiveMessagesContainer();
    LMFrameContainer myContainer;

    internal LMFoundInvocationOccurence(IDiagramNode diagramNode, LmOwner lmOwner)
    {
      myDiagramNode = diagramNode;
      myLmOwner = lmOwner;
    }

    internal IDiagramNode getDiagramNode()
    {
      return myDiagramNode;
    }

    internal void setContainer(LMFrameContainer container)
    {
      myContainer = container;
    }

    /// <summary>
    /// Takes the invocation out of its container; its messages must be removed before.
    /// </summary>
    internal void delete()
    {
      if (myContainer != null)
        myContainer.removeChildFoundInvocation(this);
    }

    public void addMessage(LMMessage lmMessage)
    {
      myMessagesContainer.addMessage(lmMessage);
    }

    public void removeMessage(LMMessage lmMessage)
    {
      myMessagesContainer.removeMessage(lmMessage);
    }

    /// <summary>
    /// A reshaped message moves the invocation to the message's height.
    /// </summary>
    public void messageIsJustReshaped(LMMessage lmMessage, JustReshapedState justReshapedState)
    {
      setYPos(lmMessage.getLMMessageEndVerticalPosition(lmMessage.isFromSendToReceive()));
    }

    public LMMessageEnd_Positioning getPositioning()
    {
      return this;
    }

    public LMReturnMessage findReturnMessage(LMCallMessage message)
    {
      return myMessagesContainer.findReturnMessage(message);
    }

    public ICollection getOutgoingLMMessages()
    {
      return myMessagesContainer.getOutgoingLMMessages(this);
    }

    public int getXPos()
    {
      return myDiagramNode.X + myDiagramNode.Width / 2;
    }

    public void setXPos(int xPos)
    {
      myDiagramNode.X = xPos - myDiagramNode.Width / 2;
    }

    public void setYPos(int yPos)
    {
      myDiagramNode.Y = yPos - myDiagramNode.Height / 2;
    }
  }
}
