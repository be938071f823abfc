/*
 * Reroutes an existing message link on an interaction diagram to a new source or destination node
 * and submits the change as one undoable command. routeLink reads the link's current order numbers
 * and replaces the end that moved. It then recomputes order numbers from the vertical drag
 * position, flags statement blocks below that position and issues a RerouteMessageLinkCommand.
 * canRouteLink refuses when the target node or the diagram is read-only, and otherwise defers to
 * the shared message routing check. The inherited myDiagramLink, myNewNode and myChangeDest hold
 * the dragged link, the node it is dropped on and which end moved.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Collections;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class MessageRouteLinkTool : Elrevia.Together.Diagram.Basics.Diagram.Tools.BaseRouteLinkTool
    {

        public MessageRouteLinkTool() : base()
        {
        }

        protected override void routeLink()
        {
            // get model element
            Entity element = myDiagramLink.ElementEntity;

            // get model element source and destination
            Entity ms = element.Source as Entity;
            Entity md = element.Destination as Entity;

            // The current order numbers of the message and both ends serve as defaults. Each
            // branch below overwrites only the ones it recomputes, so anything it leaves alone
            // keeps the value read here.
            int cord = InteractionModelUtil.GetOrderNumber(element);
            int sord = InteractionModelUtil.GetOrderNumber(ms);
            int dord = InteractionModelUtil.GetOrderNumber(md);

            if (!myChangeDest)
            {
                // set new source
                ms = myNewNode.ElementEntity;

                // ignore Order Number for collaboration object
                if ("Object".Equals(ms.getUniqueName().getMetaclass()))
                {
                    // When the new source is an Object, the destination resolves to the Object
                    // that contains the old destination instead of to an activation.
                    md = InteractionModelUtil.FindParentByMetaclass(element.Destination as Entity, "Object", false);
                }
                else
                {
                    // Otherwise the destination activation is looked up from the old destination,
                    // relative to the new source.
                    md = InteractionModelUtil.FindDestinationActivation(element.Destination as Entity, ms);
                }

                // calculate order numbers
                cord = InteractionToolUtil.defineMessageOrderEnt(ms,
                    base.Diagram, base.DragPoint.Y);
                // sord and dord are passed by reference so the helper can replace both, based on
                // the drag Y coordinate.
                InteractionToolUtil.defineActivationsOrderEnt(ref sord, ref dord,
                    ms, md, base.Diagram, base.DragPoint.Y);
            }
            else
            {
                // set new destination
                ms = element.Source as Entity;
                // Only the destination end moves here and the source stays the link's current
                // source. Only dord is recomputed, so cord and sord keep the values read above.
                md = InteractionModelUtil.FindDestinationActivation(myNewNode.ElementEntity, ms);

                // calculate order numbers
                InteractionToolUtil.defineActivationOrderEnt(
                    ref dord, md, base.DragPoint.Y, base.Diagram);
            }

            // unmark statements
            PrepareStatementsForMessageInsert();

            // Statement blocks are flagged before the command runs, so the flags are already set
            // when the reroute executes. The command gets the dropped node's entity, not the
            // resolved md, along with the three order numbers and a localized command label.
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
                new RerouteMessageLinkCommand(
                element,
                myNewNode.ElementEntity,
                myChangeDest,
                cord, sord, dord,
                Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("Command.RerouteMessage.Text")));
        }
        /// <summary>
        /// Flags each statement block of the target activation whose shape lies below the drag
        /// point. An Object target is skipped. Any other node is walked up through its parents
        /// until one with metaclass Activation is reached.
        /// </summary>
        private void PrepareStatementsForMessageInsert()
        {
            // get node Activation
            Entity node = myNewNode.ElementEntity;
            if ("Object".Equals(node.getUniqueName().getMetaclass()))
            {
                return;
            }
            while (!"Activation".Equals(node.getUniqueName().getMetaclass()))
            {
                node = node.getParent();
            }

            IList statements = InteractionModelUtil.GetActivationStatementBlocks(node, true);
            foreach (Entity statement in statements)
            {
                IDiagramElement shape = InteractionDiagramUtil.FindShapeForEntity(base.Diagram, statement);
                // A block is flagged only when its shape Y is strictly greater than the drag Y.
                // For example, with DragPoint.Y at 120, a block at 150 is flagged and a block at
                // 120 is not.
                if (shape.Y > base.DragPoint.Y)
                {
                    statement.setObjectPropertyValue("Affected_By_Inserted_Message", true);
                }
            }
        }

        protected override bool canRouteLink(IDiagramElement node)
        {
            string isReadOnlyValueNode = node.ElementEntity.getPropertyValue("$ReadOnly");
            string isReadOnlyValueDiagram = base.Diagram.DiagramReference.getPropertyValue("$ReadOnly");
            // A "$ReadOnly" value exactly equal to "True" on either the target node or the diagram
            // blocks routing. A null value or any other string does not.
            if ((isReadOnlyValueNode != null && bool.TrueString.Equals(isReadOnlyValueNode)) || (isReadOnlyValueDiagram != null && bool.TrueString.Equals(isReadOnlyValueDiagram)))
            {
                return false;
            }
            // get model element
            Entity en = myDiagramLink.ElementEntity;

            // get model element
            Entity me = node.ElementEntity;

            // The shared check decides from the link, the candidate node and which end is moving.
            bool ret = InteractionToolUtil.CanRouteMessage(en, me, myChangeDest);
            return ret;
        }
    }
}
