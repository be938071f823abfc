/*
 * Message whose two ends lie on the same lifeline, drawn as a four-point link: out from the send
 * end, along a vertical middle segment, and back to the receive end. Horizontal layout places the
 * middle segment to the right of both ends, inside a 30-unit window. Vertical placement moves only
 * the two points of one end; for asynchronous messages it slants that end by 5 units. The ends and
 * their positionings are set from outside and must be present before horizontal layout runs.
 */
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Diagram;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
    internal class LMSelfMessage : LMMessage
    {
        private readonly bool myIsFromSendToReceive;
        private readonly bool myIsAsynchronous;
        private LMReceiveMessageEnd myReceiveMessageEnd;
        private LMSendMessageEnd mySendMessageEnd;
        private LMSendMessageEnd_HorizontalPositioning mySendPositioning;
        private LMReceiveMessageEnd_HorizontalPositioning myReceivePositioning;

        internal LMSelfMessage(IDiagramLink diagramLink, bool isFromSendToReceive, bool isAsynchronous)
            : base(diagramLink)
        {
            myIsFromSendToReceive = isFromSendToReceive;
            myIsAsynchronous = isAsynchronous;
        }

        internal override bool isFromSendToReceive()
        {
            return myIsFromSendToReceive;
        }


        internal bool isAsynchronous()
        {
            return myIsAsynchronous;
        }

        /// <summary>
        /// Passing -1 keeps the current middle X, clamped into its window. Labels are then laid out
        /// between the first point's X and one unit past it.
        /// </summary>
        public override void layoutHorizontally()
        {
            Point[] labelLinkPoints = getHorizontalLayout(- 1);
            getDiagramLink().LinkShape.setPoints(labelLinkPoints);
            int firstMessageX = labelLinkPoints[0].X;
            MessageLabelLayouter.layoutMessageLabelsHorizontally(getDiagramLink(), firstMessageX, firstMessageX + 1);
        }
		
        /// <summary>
        /// Example: send X 47 and receive X 50 give a default of 70, or 67 when from send to
        /// receive, and a maximum 30 higher, 100 or 97. A request of -1 takes the current second
        /// point's X; the value is then clamped to [default, max], so a current 60 becomes 70. Y
        /// values are copied from the existing points through getPointFromArray.
        /// </summary>
        public Point[] getHorizontalLayout(int middleSegmentX)
        {
            int sendEndXPosition = mySendPositioning.getSendEndXPos(true);
            int receiveEndXPosition = myReceivePositioning.getReceiveEndXPos(true);
            Point[] oldPoints = getDiagramLink().LinkShape.getPointArray();
            Point[] resultPoints = { getPointFromArray(oldPoints, 0), getPointFromArray(oldPoints, 1), getPointFromArray(oldPoints, - 2), getPointFromArray(oldPoints, - 1) };
            int defaultMiddleSegmentX = (sendEndXPosition > receiveEndXPosition?sendEndXPosition:receiveEndXPosition) + 20; //send message is little moved to right and receive is on the center of the lifeline
            if (isFromSendToReceive())
            {
                defaultMiddleSegmentX += -3;
            }
            int maxMiddleSegmentX = defaultMiddleSegmentX + 30;
            if (middleSegmentX == - 1)
            {
                middleSegmentX = getPointFromArray(oldPoints, 1).X;
            }
            if (middleSegmentX < defaultMiddleSegmentX)
            {
                middleSegmentX = defaultMiddleSegmentX;
            }
            if (middleSegmentX > maxMiddleSegmentX)
            {
                middleSegmentX = maxMiddleSegmentX;
            }
            resultPoints[0].X = sendEndXPosition;
            resultPoints[1].X = middleSegmentX;
            resultPoints[2].X = middleSegmentX;
            resultPoints[3].X = receiveEndXPosition;
            return resultPoints;
        }

        /// <summary>
        /// Asynchronous: a source end sets its points to pos and pos+5, and a destination end sets
        /// them to pos-5 and pos. Synchronous: both points of that end go to pos. Labels are
        /// re-laid only when the end matches the direction: the source end of a send-to-receive
        /// message, or the destination end otherwise.
        /// </summary>
        internal override void setLMMessageEndVerticalPosition(int pos, bool sourceNotDestination, int siblingNumber)
        {
            Point[] oldPoints = getDiagramLink().LinkShape.getPointArray();

            Point[] resultPoints = { getPointFromArray(oldPoints, 0), getPointFromArray(oldPoints, 1), getPointFromArray(oldPoints, - 2), getPointFromArray(oldPoints, - 1) };

            if (myIsAsynchronous)
            {
                if (sourceNotDestination)
                {
                    resultPoints[0].Y = pos;
                    resultPoints[1].Y = pos + 5;
                }
                else
                {
                    resultPoints[2].Y = pos - 5;
                    resultPoints[3].Y = pos;
                }
            }
            else
            {
                if (sourceNotDestination)
                {
                    resultPoints[0].Y = pos;
                    resultPoints[1].Y = pos;
                }
                else
                {
                    resultPoints[2].Y = pos;
                    resultPoints[3].Y = pos;
                }
            }
            getDiagramLink().LinkShape.setPoints(resultPoints);
            if (!(sourceNotDestination ^ isFromSendToReceive()))
            {
                MessageLabelLayouter.layoutMessageLabelsVertically(getDiagramLink(), pos);
            }
        }
		
        /// <summary>
        /// Non-negative indices clamp to (length-1)/2 and negative ones count from the end, clamped
        /// to length/2. Example: with two points, index 1 maps to 0 and index -2 maps to 1, so each
        /// side reads its own point. A null or empty array, or an empty point, yields (0,0).
        /// </summary>
        private Point getPointFromArray(Point[] points, int index)
        {
            if (points == null || points.Length == 0)
                return new Point();
            if (index >= 0)
            {
                int maxIndex = (points.Length - 1) / 2;
                if (index > maxIndex)
                {
                    index = maxIndex;
                }
            }
            else
            {
                int minIndex = points.Length / 2;
                index = points.Length + index;
                if (index < minIndex)
                {
                    index = minIndex;
                }
            }
            return points[index].IsEmpty ? new Point() : new Point(points[index].X, points[index].Y);
        }
		
        internal override LMSendMessageEnd getSendMessageEnd()
        {
            return mySendMessageEnd;
        }
		

        internal override LMReceiveMessageEnd getReceiveMessageEnd()
        {
            return myReceiveMessageEnd;
        }

        internal void setSendMessageEnd(LMSendMessageEnd sendMessageEnd, LMSendMessageEnd_HorizontalPositioning sendEndPositioning)
        {
            mySendMessageEnd = sendMessageEnd;
            mySendPositioning = sendEndPositioning;
        }

        internal void setReceiveMessageEnd(LMReceiveMessageEnd receiveMessageEnd, LMReceiveMessageEnd_HorizontalPositioning receiveEndPositioning)
        {
            myReceiveMessageEnd = receiveMessageEnd;
            myReceivePositioning = receiveEndPositioning;
        }

        /// <summary>
        /// Clears the send end together with its positioning, so a later horizontal layout needs a
        /// new setSendMessageEnd first.
        /// </summary>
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
    }
}
