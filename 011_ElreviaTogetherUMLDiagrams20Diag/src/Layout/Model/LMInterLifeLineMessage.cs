using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A message between two lifelines, drawn as a straight line from its first point (the link's
  /// source end) to its last point.
  /// </summary>
  internal abstract class LMInterLifeLineMessage : LMMessage
  {
    internal LMInterLifeLineMessage(IDiagramLink diagramLink)
      : base(diagramLink)
    {
    }

    protected abstract LMSendMessageEnd_HorizontalPositioning getSendMessageHorizontalPositioning();

    protected abstract LMReceiveMessageEnd_HorizontalPositioning getReceiveMessageHorizontalPositioning();

    /// <summary>
    /// Each end goes to the side of its bracket that faces the other lifeline.
    /// </summary>
    public override void layoutHorizontally()
    {
      LMSendMessageEnd_HorizontalPositioning sendPositioning = getSendMessageHorizontalPositioning();
      LMReceiveMessageEnd_HorizontalPositioning receivePositioning = getReceiveMessageHorizontalPositioning();
      bool sendLeftOfReceive = sendPositioning.getSendMiddleXPos() <= receivePositioning.getReceiveMiddleXPos();
      int sendX = sendPositioning.getSendEndXPos(sendLeftOfReceive);
      int receiveX = receivePositioning.getReceiveEndXPos(!sendLeftOfReceive);
      Point[] points = getEndPoints();
      if (isFromSendToReceive())
      {
        points[0].X = sendX;
        points[1].X = receiveX;
      }
      else
      {
        points[0].X = receiveX;
        points[1].X = sendX;
      }
      getDiagramLink().LinkShape.setPoints(points);
      MessageLabelLayouter.layoutMessageLabelsHorizontally(getDiagramLink(), System.Math.Min(sendX, receiveX), System.Math.Max(sendX, receiveX));
    }

    /// <summary>
    /// Sets the height of one end; the labels follow the end the message is drawn from.
    /// </summary>
    internal override void setLMMessageEndVerticalPosition(int pos, bool sourceNotDestination, int siblingNumber)
    {
      Point[] points = getEndPoints();
      if (sourceNotDestination)
        points[0].Y = pos;
      else
        points[1].Y = pos;
      getDiagramLink().LinkShape.setPoints(points);
      if (sourceNotDestination)
        MessageLabelLayouter.layoutMessageLabelsVertically(getDiagramLink(), pos);
    }

    /// <summary>
    /// The first and last points of the link; a link with fewer than two points gets both ends at
    /// its one point (or at 0,0).
    /// </summary>
    Point[] getEndPoints()
    {
      Point[] oldPoints = getDiagramLink().LinkShape.getPointArray();
      if (oldPoints == null || oldPoints.Length == 0)
        return new Point[] { new Point(), new Point() };
      return new Point[] { oldPoints[0], oldPoints[oldPoints.Length - 1] };
    }
  }
}
