/*
 * Drags an activation bar on a sequence diagram and keeps its message in step. Each override first
 * finds the message tied to the dragged activation through getMessageByActivation. moveElements
 * shifts that message vertically, canCreateNode decides whether the activation may be dropped on a
 * new parent, and cutAndPasteElements reroutes the message there with new order numbers. MouseUp
 * stores the release point in DragPoint before calling the base handler, because the order
 * calculations read its Y.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.Shapes;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class ActivationDragTool : NodeDragTool
    {

        /// <summary>
        /// Set in MouseUp and read as the drop height when new order numbers are computed.
        /// </summary>
        Point DragPoint;


        protected override void moveElements(params Object[] data)
        {
            // Only the first selected element is treated as the dragged activation.
            IDiagramNode element = Elements[0] as IDiagramNode;
            Reference message = getMessageByActivation(element.ElementReference);
            if (message == null) return;
            Link entMessage = message.getEntity();

            // Leaves the message in place when the dragged activation is its destination and is a
            // direct child of the message source.
            if (entMessage.Destination == element.ElementEntity && entMessage.Destination.getParent() == entMessage.Source)
                return;

            SMessageLinkShape shape = Elrevia.Together.DiagramInteraction.Util.InteractionDiagramUtil.FindShapeForReference(Diagram, message) as SMessageLinkShape;
            Point delta = (Point)data[0];
            // Only Y changes. With a delta of (30, 12), an end at (100, 50) moves to (100, 62).
            Point source = new Point(shape.SourcePoint.X, shape.SourcePoint.Y + delta.Y);
            Point destination = new Point(shape.DestinationPoint.X, shape.DestinationPoint.Y + delta.Y);
            InteractionToolUtil.MoveMessage(Diagram, message, shape, source, destination);
        }

        protected override DiagramNotifyMode NotifyMode
        {
            get
            {
                // Removes only the Silent bit and keeps the other base flags.
                return base.NotifyMode & ~DiagramNotifyMode.Silent;
            }

        }

        protected override bool canCreateNode(DrawingSurface.IShape shape)
        {
            IDiagramElement newParent = shape as IDiagramElement;
            if (!base.canCreateNode(newParent)) return false;

            Entity newParentEnt = newParent.ElementEntity;

            IDiagramNode element = Elements[0] as IDiagramNode;
            Entity activation = element.ElementEntity;

            // Dropping back onto the current parent is allowed without checking the message.
            if (activation.getParent() == newParentEnt)
                return true;

            Reference message = getMessageByActivation(element.ElementReference);
            if (message == null) return false;
            Entity entMessage = message.getEntity();
            bool toDestination = entMessage.Destination.Equals(activation);
            return InteractionToolUtil.CanRouteMessage(entMessage, newParentEnt, toDestination);
        }

        protected override void cutAndPasteElements(params Object[] data)
        {
            IDiagramNode element = Elements[0] as IDiagramNode;
            IDiagramElement newParent = FutureParent;
            Reference message = getMessageByActivation(element.ElementReference);
            Entity entMessage = message == null ? null : message.getEntity();
            if (entMessage == null) return;

            Entity sOrigSource = entMessage.Source as Entity;
            Entity sOrigDest = entMessage.Destination as Entity;

            bool toDestination = entMessage.Destination.Equals(element.ElementEntity);

            // All three order numbers are read before any change, and each branch below overwrites
            // only the ones the drop affects.
            int pOrdNumber = InteractionModelUtil.GetOrderNumber(entMessage);
            int sSourceOrd = InteractionModelUtil.GetOrderNumber(sOrigSource);
            int sDstOrd = InteractionModelUtil.GetOrderNumber(sOrigDest);

            // If the activation is the source, the new parent becomes the source. An Object source
            // takes the Object above the old destination and keeps the message order. Otherwise
            // the destination activation is found from the new source, and the message order is
            // recomputed from DragPoint.Y.
            if (!toDestination)//reflect is changed source
            {

                sOrigSource = newParent.ElementEntity;
                if ("Object".Equals(sOrigSource.getUniqueName().getMetaclass()))
                {
                    sOrigDest = InteractionModelUtil.FindParentByMetaclass(entMessage.Destination as Entity, "Object", false);
                }
                else
                {
                    sOrigDest = InteractionModelUtil.FindDestinationActivation(entMessage.Destination as Entity, sOrigSource);
                    pOrdNumber = InteractionToolUtil.defineMessageOrderEnt(sOrigSource, Diagram, DragPoint.Y); // change order value
                }

                InteractionToolUtil.defineActivationsOrderEnt(ref sSourceOrd, ref sDstOrd, sOrigSource, sOrigDest, Diagram, DragPoint.Y); // change beginning and ending activation

            }

            else// normal drag drop
            {
                // If the activation is the destination, the source stays. Only the destination
                // activation under the new parent and its order are recomputed.
                sOrigSource = entMessage.Source as Entity;
                sOrigDest = InteractionModelUtil.FindDestinationActivation(newParent.ElementEntity, sOrigSource);

                InteractionToolUtil.defineActivationOrderEnt(ref sDstOrd, sOrigDest, DragPoint.Y, Diagram);
            }

            InteractionModelUtil.RerouteMessage(entMessage, newParent.ElementEntity, toDestination, pOrdNumber, sSourceOrd, sDstOrd);

        }

        public override void MouseUp(System.Windows.Forms.MouseEventArgs evt)
        {
            DragPoint = new Point(evt.X, evt.Y);
            base.MouseUp(evt);
        }

        /// <summary>
        /// Uses the activation's predecessor message when there is one. Otherwise it scans the
        /// diagram's chain sequence and returns the first message whose source is this activation,
        /// or null if none matches.
        /// </summary>
        private Reference getMessageByActivation(Reference activation)
        {
            Reference reference = InteractionModelUtil.GetPredecessorMessage(activation);
            if (reference == null) {
                IList sequence = InteractionModelUtil.GetChainSequence(Diagram.DiagramReference);
                foreach (Reference message in sequence)
                {
                    if ((message.Source as Reference) == activation) {
                        reference = message;
                        break;
                    }
                }
            }
            return reference;
        }


        
    }

    
}
