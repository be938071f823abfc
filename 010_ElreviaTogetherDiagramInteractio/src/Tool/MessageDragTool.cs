/*
 * Drags a message link vertically on a sequence diagram. setData takes the link from data[1] and
 * copies its shape's points. drawOutlines shifts those points by the drag's Y delta and draws an
 * XOR outline, and moveElements commits the move using the first and last shifted points.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using System.Drawing;
using Elrevia.Together.DiagramInteraction.Shapes;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class MessageDragTool : LinkDragTool
    {
        private Point[] myPoints;
        private IDiagramLink myMessage;
        private SMessageLinkShape myShape;

        public MessageDragTool()
        {
        }

        public override void setData(params Object[] data)
        {
            // The link is expected at index 1 of the data passed in.
            myMessage = data[1] as IDiagramLink;
            myShape = myMessage.LinkShape as SMessageLinkShape;
            myPoints = myShape.getPointArray();
        }
        
        protected override void moveElements(params Object[] data)
        {
             InteractionToolUtil.MoveMessage(Diagram, myMessage.ElementReference, myShape, myPoints[0], myPoints[myPoints.Length - 1]);
        }

        protected override DiagramNotifyMode NotifyMode
        {
            get
            {
                return base.NotifyMode & ~DiagramNotifyMode.Silent;
            }

        }

        protected override void drawOutlines(Point delta)
        {
            // Points are updated in place, and X stays fixed.
            for (int i = 0; i < myPoints.Length; ++i)
            {
                myPoints[i] = new Point(myPoints[i].X, myPoints[i].Y + delta.Y);
            }

            drawOutline();
            IsOutlinesDrawn = true;
        }

        protected override void drawOutline()
        {
            // XOR drawing lets a second draw at the same points erase the outline.
            DrawingView.getViewGraphics().DrawXORPolygon(MovedPen, myPoints);
        }
        
    }
}
