using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// An invocation on a lifeline: the send end of the calls it makes, whose returns come back to
  /// its bottom.
  /// </summary>
  internal class LMInvocationOccurence : LMGenCallOccurence, LMSendMessageEnd
  {
    readonly PositioningImpl myPositioningImpl;

    internal LMInvocationOccurence(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner)
    {
      myPositioningImpl = new PositioningImpl(this);
    }

    public override LMMessageEnd_Positioning getPositioning()
    {
      return myPositioningImpl;
    }

    /// <summary>
    /// The end on this occurrence is the source of messages running from send to receive.
    /// </summary>
    protected override bool getLMMessageEndSourceNotDestination(LMMessage lmMessage)
    {
      return lmMessage.isFromSendToReceive();
    }

    /// <summary>
    /// The return on the bottom boundary that answers the call.
    /// </summary>
    public LMReturnMessage findReturnMessage(LMCallMessage message)
    {
      foreach (LMMessage lmMessage in getBottomBoundaryLifeLineElement().getLMMessagesList())
      {
        LMReturnMessage returnMessage = lmMessage as LMReturnMessage;
        if (returnMessage != null && (object)returnMessage.getReceiveMessageEnd() == (object)message.getReceiveMessageEnd())
          return returnMessage;
      }
      return null;
    }

    public ICollection getOutgoingLMMessages()
    {
      IList result = new ArrayList();
      foreach (LMMessage lmMessage in getTopBoundaryLifeLineElement().getLMMessagesList())
      {
        if ((object)lmMessage.getSendMessageEnd() == (object)this)
          result.Add(lmMessage);
      }
      return result;
    }

    class PositioningImpl : LMGenCallOccurence.PositioningGen, LMSendMessageEnd_HorizontalPositioning
    {
      readonly LMInvocationOccurence myInvocation;

      internal PositioningImpl(LMInvocationOccurence invocation)
        : base(invocation)
      {
        myInvocation = invocation;
      }

      public int getSendMiddleXPos()
      {
        return myInvocation.getDiagramNode().X + myInvocation.getDiagramNode().Width / 2;
      }

      public int getSendEndXPos(bool toRightNotLeft)
      {
        int nodeX = myInvocation.getDiagramNode().X;
        if (toRightNotLeft)
          return nodeX + myInvocation.getDiagramNode().Width;
        return nodeX;
      }
    }
  }
}
