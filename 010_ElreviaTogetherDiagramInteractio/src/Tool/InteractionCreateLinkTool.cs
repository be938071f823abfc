/*
 * Creates message links on interaction diagrams. setData records whether the action creates a self
 * message. MouseDown finishes self messages and return links at once by choosing the destination
 * itself. For a sequence-diagram message link, PrepareContextForCreate fills the creation template
 * with order, chain and activation-order values taken from the source point's Y, then flags the
 * statement blocks below that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.DiagramInteraction.Actions;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class InteractionCreateLinkTool : BaseCreateLinkTool
    {
        private bool selfMessage;
        
        public InteractionCreateLinkTool() : base(true) {}

        public override void setData(params Object[] data)
        {
            base.setData(data);
            selfMessage = (Action is CreateSelfMessageLinkAction);
        }
        
        public override void MouseDown(System.Windows.Forms.MouseEventArgs evt)
        {
            base.MouseDown(evt);
            // For a self message the destination is the source node, so creation ends within the
            // same mouse press.
            if (selfMessage && SourceNode != null)
            {
                DestNode = SourceNode;
                endCreation(evt.X, evt.Y);
                return;
            }
            if (Action != null && "Return Link".Equals(Action.ElementMetaclass))
            {
                if (SourceNode != null)
                {
                    // A return link goes back to the sender of the message that precedes the
                    // source activation. That sender's element on this diagram, found by the ID of
                    // its diagram reference, becomes the destination.
                    Entity sender = InteractionModelUtil.GetPredecessorMessage(SourceNode.ElementEntity).Source as Entity;
                    Reference referenceMessage = Diagram.DiagramReference.FindReferenceForOrigin(sender);
                    DestNode = Diagram.getDiagramElement(referenceMessage.getUniqueName().getID()) as Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode;
                    endCreation(evt.X, evt.Y);
                }
            }
        }

        protected override void PrepareContextForCreate(IActionContext context, Element subject, ICreateElementAction action)
        {
            base.PrepareContextForCreate(context, subject, action);

            // Only message links get the extra values, and a null Action also goes on.
            if (Action != null && !"Message Link".Equals(Action.ElementMetaclass)) return;

            Entity template = context.Template;
            bool seqDiagram = "Sequence".Equals(DiagramViewType);
            if (!seqDiagram) return;

            if (DestNode == null) return;
            Entity step1Source = SourceNode.ElementEntity;
            Entity step1Destination = DestNode.ElementEntity;

            bool fromObject = "Object".Equals(step1Source.getUniqueName().getMetaclass());

            // Every order value below is derived from this Y, which places the new message among
            // the existing ones.
            int createYCoord = this.SourcePoint.Y;
            int ordNumber = InteractionToolUtil.defineMessageOrderEnt(step1Source, Diagram, createYCoord);

            // ElementProperties is created on the template when it is absent, so the order keys
            // can be stored in it.
            Hashtable ht = template.getObjectPropertyValue("ElementProperties") as Hashtable;
            if (ht == null)
            {
                ht = new Hashtable();
                template.setObjectPropertyValue("ElementProperties", ht);
            }
            int orig_chain_number;
            // From an Object, the order goes into @ChainNumber, and the template also records the
            // chain at that Y and the diagram ID. From an activation, it goes into @OrderNumber.
            if (fromObject)
            {
                ht["@ChainNumber"] = ordNumber.ToString();
                orig_chain_number = Elrevia.Together.DiagramInteraction.Util.InteractionToolUtil.defineMessageChainRef(Diagram, createYCoord);
                template.setPropertyValue("Ref_Chain_Number", orig_chain_number.ToString());
                template.setPropertyValue("Actual_Diagram_Id", Diagram.DiagramReference.getUniqueName().getID().ToString());
            }
            else
            {
                ht["@OrderNumber"] = ordNumber.ToString();
            }
            // Both orders start at 1 and are passed by reference to defineActivationsOrderEnt
            // before they are written as strings.
            int step1SourceOrder = 1, step1DestinationOrder = 1;
            Elrevia.Together.DiagramInteraction.Util.InteractionToolUtil.defineActivationsOrderEnt(ref step1SourceOrder, ref step1DestinationOrder, step1Source, step1Destination, Diagram, createYCoord);
            template.setPropertyValue("Source_Order", step1SourceOrder.ToString());
            template.setPropertyValue("Destination_Order", step1DestinationOrder.ToString());

            if (seqDiagram)
            {
                PrepareStatementsForMessageInsert();
            }
        }

        /// <summary>
        /// Returns at once for an Object source. Otherwise it climbs parents to the enclosing
        /// Activation and marks each of its statement blocks whose shape lies below the source
        /// point (greater Y) as Affected_By_Inserted_Message.
        /// </summary>
        private void PrepareStatementsForMessageInsert()
        {
            Entity actEnt = SourceNode.ElementEntity;
            if ((actEnt == null) || "Object".Equals(actEnt.getUniqueName().getMetaclass()))
                return;
            while ((actEnt != null) && (!"Activation".Equals(actEnt.getUniqueName().getMetaclass())))
                actEnt = actEnt.getParent();
            if (actEnt != null)
            {
                IList statements = InteractionModelUtil.GetActivationStatementBlocks(actEnt, true);
                foreach (Entity ment in statements)
                {
                    IDiagramElement sc = InteractionDiagramUtil.FindShapeForEntity(Diagram, ment);
                    if (sc.Y > SourcePoint.Y)
                    {
                        ment.setObjectPropertyValue("Affected_By_Inserted_Message", (Object) true);
                    }
                }
            }
        }

        /// <summary>
        /// Read from the root node's entity. PrepareContextForCreate goes on only when it equals
        /// "Sequence".
        /// </summary>
        private String DiagramViewType
        {
            get
            {
                return ((Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement)this.Diagram.RootDiagramNode).ElementEntity.getPropertyValue("@ViewType");
            }
        }


    }
}
