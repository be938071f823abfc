using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A message from a found invocation (no lifeline) to a lifeline. The receive end places it;
  /// the found invocation keeps its X and follows the message's height.
  /// </summary>
  internal class LMFoundMessage : LMMessage
  {
    readonly bool myIsFromSendToReceive;
    LMSendMessageEnd mySendMessageEnd;
    LMReceiveMessageEnd myReceiveMessageEnd;
    LMMessageEnd_FloatingPositioning mySendPositioning;
    LMReceiveMessageEnd_HorizontalPositioning myReceivePositioning;

    internal LMFoundMessage(IDiagramLink diagramLink, bool isFromSendToReceive)
      : base(diagramLink)
    {
      myIsFromSendToReceive = isFromSendToReceive;
    }

    internal override bool isFromSendToReceive()
    {
      return myIsFromSendToReceive;
    }

    internal void setSendMessageEnd(LMSendMessageEnd sendMessageEnd, LMMessageEnd_FloatingPositioning sendPositioning)
    {
      mySendMessageEnd = sendMessageEnd;
      mySendPositioning = sendPositioning;
    }

    internal void setReceiveMessageEnd(LMReceiveMessageEnd receiveMessageEnd, LMReceiveMessageEnd_HorizontalPositioning receivePositioning)
    {
      myReceiveMessageEnd = receiveMessageEnd;
      myReceivePositioning = receivePositioning;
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
      mySendPositioning = null;
    }

    internal override void resetReceiveMessageEnd()
    {
      myReceiveMessageEnd = null;
      myReceivePositioning = null;
    }

    /// <summary>
    /// The receive end goes to the side of its bracket facing the found invocation.
    /// </summary>
    public override void layoutHorizontally()
    {
      int sendX = mySendPositioning.getXPos();
      bool sendLeftOfReceive = sendX <= myReceivePositioning.getReceiveMiddleXPos();
      int receiveX = myReceivePositioning.getReceiveEndXPos(!sendLeftOfReceive);
      Point[] points = getEndPoints();
      points[myIsFromSendToReceive ? 0 : 1].X = sendX;
      points[myIsFromSendToReceive ? 1 : 0].X = receiveX;
      getDiagramLink().LinkShape.setPoints(points);
      MessageLabelLayouter.layoutMessageLabelsHorizontally(getDiagramLink(), System.Math.Min(sendX, receiveX), System.Math.Max(sendX, receiveX));
    }

    /// <summary>
    /// A found message is level: both ends and the found invocation take the height given.
    /// </summary>
    internal override void setLMMessageEndVerticalPosition(int pos, bool sourceNotDestination, int siblingNumber)
    {
      Point[] points = getEndPoints();
      points[0].Y = pos;
      points[1].Y = pos;
      getDiagramLink().LinkShape.setPoints(points);
      mySendPositioning.setYPos(pos);
      MessageLabelLayouter.layoutMessageLabelsVertically(getDiagramLink(), pos);
    }

    Point[] getEndPoints()
    {
      Point[] oldPoints = getDiagramLink().LinkShape.getPointArray();
      if (oldPoints == null || oldPoints.Length == 0)
        return new Point[] { new Point(), new Point() };
      return new Point[] { oldPoints[0], oldPoints[oldPoints.Length - 1] };
    }
  }
}
