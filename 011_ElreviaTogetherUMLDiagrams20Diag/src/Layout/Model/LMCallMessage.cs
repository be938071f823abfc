using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A call from an invocation to an execution on another lifeline. As a layout constraint it
  /// keeps the execution's top no higher than the invocation's top (by at least the minimal
  /// slope); a synchronous call may instead tie both tops and both bottoms to one height.
  /// </summary>
  internal abstract class LMCallMessage : LMInterLifeLineMessage
  {
    LMSendMessageEnd mySendMessageEnd;
    LMReceiveMessageEnd myReceiveMessageEnd;
    LMMessageEnd_VerticalConstraintedPositioning mySendVertical;
    LMMessageEnd_VerticalConstraintedPositioning myReceiveVertical;
    LMSendMessageEnd_HorizontalPositioning mySendHorizontal;
    LMReceiveMessageEnd_HorizontalPositioning myReceiveHorizontal;
    CallOrderingConstraint myOrderingConstraint;

    internal LMCallMessage(IDiagramLink diagramLink)
      : base(diagramLink)
    {
    }

    /// <summary>
    /// A call is always drawn from its send end to its receive end.
    /// </summary>
    internal override bool isFromSendToReceive()
    {
      return true;
    }

    internal void setSendMessageEnd(LMSendMessageEnd sendMessageEnd, LMMessageEnd_VerticalConstraintedPositioning vertical, LMSendMessageEnd_HorizontalPositioning horizontal)
    {
      mySendMessageEnd = sendMessageEnd;
      mySendVertical = vertical;
      mySendHorizontal = horizontal;
    }

    internal void setReceiveMessageEnd(LMReceiveMessageEnd receiveMessageEnd, LMMessageEnd_VerticalConstraintedPositioning vertical, LMReceiveMessageEnd_HorizontalPositioning horizontal)
    {
      myReceiveMessageEnd = receiveMessageEnd;
      myReceiveVertical = vertical;
      myReceiveHorizontal = horizontal;
    }

    internal override LMSendMessageEnd getSendMessageEnd()
    {
      return mySendMessageEnd;
    }

    internal override LMReceiveMessageEnd getReceiveMessageEnd()
    {
      return myReceiveMessageEnd;
    }

    internal override void resetSendMessageEnd()
    {
      mySendMessageEnd = null;
      mySendVertical = null;
      mySendHorizontal = null;
    }

    internal override void resetReceiveMessageEnd()
    {
      myReceiveMessageEnd = null;
      myReceiveVertical = null;
      myReceiveHorizontal = null;
    }

    protected override LMSendMessageEnd_HorizontalPositioning getSendMessageHorizontalPositioning()
    {
      return mySendHorizontal;
    }

    protected override LMReceiveMessageEnd_HorizontalPositioning getReceiveMessageHorizontalPositioning()
    {
      return myReceiveHorizontal;
    }

    protected LMMessageEnd_VerticalConstraintedPositioning getSendVerticalPositioning()
    {
      return mySendVertical;
    }

    protected LMMessageEnd_VerticalConstraintedPositioning getReceiveVerticalPositioning()
    {
      return myReceiveVertical;
    }

    internal virtual bool isLayoutConstraint()
    {
      return myOrderingConstraint != null;
    }

    /// <summary>
    /// Turns the ordering constraint between the two tops on or off. Both ends must be set.
    /// </summary>
    internal virtual void becomeLayoutConstraint(bool isConstraint)
    {
      if (isConstraint)
      {
        if (myOrderingConstraint != null)
          throw new System.Exception("Call message is already a layout constraint");
        myOrderingConstraint = new CallOrderingConstraint(mySendVertical.getTopLifeLineElement(), myReceiveVertical.getTopLifeLineElement(), getMinSlopeValue());
        myOrderingConstraint.getBefore().addAfterConstraint(myOrderingConstraint);
        myOrderingConstraint.getAfter().addBeforeConstraint(myOrderingConstraint);
      }
      else
      {
        if (myOrderingConstraint == null)
          throw new System.Exception("Call message is not a layout constraint");
        myOrderingConstraint.getBefore().removeAfterConstraint(myOrderingConstraint);
        myOrderingConstraint.getAfter().removeBeforeConstraint(myOrderingConstraint);
        myOrderingConstraint = null;
      }
    }

    /// <summary>
    /// How far at least the receive end lies below the send end.
    /// </summary>
    protected abstract int getMinSlopeValue();

    class CallOrderingConstraint : OrderingConstraint
    {
      readonly LMMessageEnd_ConnectableLifeLineElement myBefore;
      readonly LMMessageEnd_ConnectableLifeLineElement myAfter;
      readonly int myMinSlopeValue;
      bool myInvalid;

      internal CallOrderingConstraint(LMMessageEnd_ConnectableLifeLineElement before, LMMessageEnd_ConnectableLifeLineElement after, int minSlopeValue)
      {
        myBefore = before;
        myAfter = after;
        myMinSlopeValue = minSlopeValue;
      }

      internal LMMessageEnd_ConnectableLifeLineElement getBefore()
      {
        return myBefore;
      }

      internal LMMessageEnd_ConnectableLifeLineElement getAfter()
      {
        return myAfter;
      }

      public LifeLineElement getBeforeElement()
      {
        return myBefore;
      }

      public LifeLineElement getAfterElement()
      {
        return myAfter;
      }

      public int getMinSlopeValue()
      {
        return myMinSlopeValue;
      }

      public void setInvalid(bool invalid)
      {
        myInvalid = invalid;
      }
    }
  }
}
