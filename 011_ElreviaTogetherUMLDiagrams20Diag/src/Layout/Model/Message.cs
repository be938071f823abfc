/*
 * Models the send and receive ends of a layout message and how each end is placed. An end keeps
 * track of the messages attached to it and hands out a positioning object. That object either
 * floats at its own x and y, sits on a lifeline, is tied to a top and a bottom lifeline element,
 * or gives the x at which a message leaves or arrives, depending on whether the message runs to
 * the right or left. The vertical kind can make a synchronous call message a horizontal
 * constraint, but callers first ask whether that is allowed. A send end can also find the return
 * message for a call it sent.
 */
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  interface LMMessageEnd
  {
    void addMessage(LMMessage lmMessage);
    void removeMessage(LMMessage lmMessage);
    void messageIsJustReshaped(LMMessage lmMessage, JustReshapedState justReshapedState);
    LMMessageEnd_Positioning getPositioning();
  }

  /// <summary>
  /// Lifeline elements that a message end connects to carry before and after ordering constraints,
  /// and each constraint is added and removed on its own.
  /// </summary>
  interface LMMessageEnd_ConnectableLifeLineElement : LifeLineElement
  {
    void addBeforeConstraint(OrderingConstraint orderingConstraint);
    void removeBeforeConstraint(OrderingConstraint orderingConstraint);
    void addAfterConstraint(OrderingConstraint orderingConstraint);
    void removeAfterConstraint(OrderingConstraint orderingConstraint);
  }

  interface LMMessageEnd_FloatingPositioning : LMMessageEnd_Positioning
  {
    int getXPos();
    void setXPos(int xPos);
    void setYPos(int yPos);
  }

  interface LMMessageEnd_OnLifeLinePositioning : LMMessageEnd_Positioning
  {
    LMLifeLine getLifeLine();
  }

  interface LMMessageEnd_VerticalConstraintedPositioning : LMMessageEnd_OnLifeLinePositioning, LMMessageEnd_Positioning
  {
    bool canSetMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch);
    void setMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch, bool isConstraint);
    bool hasMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch);
    LMMessageEnd_ConnectableLifeLineElement getTopLifeLineElement();
    LifeLineElement getBottomLifeLineElement();
  }

  interface LMReceiveMessageEnd_HorizontalPositioning : LMMessageEnd_OnLifeLinePositioning, LMMessageEnd_Positioning
  {
    int getReceiveEndXPos(bool toRightNotLeft);
    int getReceiveMiddleXPos();
  }

  /// <summary>
  /// The end a message arrives at.
  /// </summary>
  interface LMReceiveMessageEnd : LMMessageEnd
  {
  }

  /// <summary>
  /// How an end is placed; the kinds below say on what.
  /// </summary>
  interface LMMessageEnd_Positioning
  {
  }

  interface LMSendMessageEnd : LMMessageEnd
  {
    LMReturnMessage findReturnMessage(LMCallMessage message);
    ICollection getOutgoingLMMessages();
  }

  interface LMSendMessageEnd_HorizontalPositioning : LMMessageEnd_OnLifeLinePositioning, LMMessageEnd_Positioning
  {
    int getSendEndXPos(bool toRightNotLeft);
    int getSendMiddleXPos();
  }
}
