/*
 * Validates and creates a message link that starts from a statement block in an interaction
 * diagram, then fixes the ordering once the link exists. CanCreate lets copies, standard pastes
 * and templates that already carry a participant or design element through unchecked; otherwise it
 * tests the drop target's metaclass against the InteractionToolUtil supplier rules. Create first
 * makes sure a collaboration link joins the objects at both ends, then CreateMessage may build a
 * new activation on the destination to receive the message. BeforeCommit records the new link's
 * Uin on its destination and renumbers messages and statements around the order number carried in
 * the template.
 */
using System;
using System.Collections;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class StatementCreateMessagePerformer : DMCreateLinkPerformer
    {
        /// <summary>
        /// The base checks run first. A template marked as being copied, a standard paste, or a
        /// template that already holds a participant or DSElement skips the destination checks.
        /// Otherwise a null destination is allowed. A destination whose metaclass is anything other
        /// than Object, Activation or Conditional Block is rejected.
        /// </summary>
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            if (!base.CanCreate(parent, childMetaclass, template, source, destination))
            {
                return false;
            }

            if (template != null)
            {
                if (template.getPropertyValue("Copying_Un_Progress") != null)
                {
                    return true;
                }

                if (InteractionModelUtil.IsStandardPaste(template))
                {
                    return true;
                }

                if (template.getObjectPropertyValue("setParticipant") != null)
                {
                    return true;
                }

                if (template.getObjectPropertyValue("DSElement") != null)
                {
                    return true;
                }
            }

            Boolean check = true;

            if (destination != null)
            {
                // diagramKind is fixed to "Sequence" here, so an Object destination is checked
                // with the object supplier rule.
                if ("Object".Equals(destination.getUniqueName().getMetaclass()))
                {
                    string diagramKind = "Sequence";

                    if (diagramKind != null && diagramKind.Equals("Sequence"))
                    {
                        if (!InteractionToolUtil.IsNewMessageSupplierObjectValid(source, destination))
                        {
                            check = false;
                        }
                    }
                }
                else
                    if ("Activation".Equals(destination.getUniqueName().getMetaclass()))
                    {
                        if (!InteractionToolUtil.IsNewMessageSupplierActivationValid(source, destination))
                        {
                            check = false;
                        }
                    }
                    else
                        if ("Conditional Block".Equals(destination.getUniqueName().getMetaclass()))
                        {
                            if (!InteractionToolUtil.IsNewMessageSupplierActivationValid(source, destination))
                            {
                                check = false;
                            }
                        }
                        else
                        {
                            check = false;
                        }
            }

            return check;
        }

        /// <summary>
        /// Standard pastes go straight to the base creation.
        /// </summary>
        protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            if (InteractionModelUtil.IsStandardPaste(template))
            {
                return base.Create(parent, childMetaclass, template, source, destination);
            }

            // sourceObject is the Object found from the statement's parent, and destinationObject
            // the one found from the destination.
            Entity sourceObject = InteractionModelUtil.FindParentByMetaclass(parent, "Object", false);
            Entity destinationObject = InteractionModelUtil.FindParentByMetaclass(destination, "Object", true);

            // If no collaboration link joins the two objects, one is created as a child of the
            // source object before the message, so the link exists when the message is made.
            if (!InteractionModelUtil.CheckForCollaborationLink(sourceObject, destinationObject))
            {              
                sourceObject.createChildEntity("Collaboration Link", CreateLinkTemplate(sourceObject, destinationObject));
            }

            return CreateMessage(parent, childMetaclass, template, source, destination);
        }

        /// <summary>
        /// Pastes keep only the base commit behaviour.
        /// </summary>
        protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            if (InteractionModelUtil.IsStandardPaste(template))
            {
                base.BeforeCommit(newEntity, template);
                return;
            }

            // The destination's @PredecessorUin is set to the new link's Uin. A VetoException
            // leaves the property unset and does not stop the commit.
            Entity destinationObject = newEntity.Destination as Entity;

            try
            {
                destinationObject.setPropertyValue("@PredecessorUin", newEntity.getUniqueName().getUin());
            }
            catch (VetoException) { }

            base.BeforeCommit(newEntity, template);

            // The order number comes from the template's ElementProperties table, and a missing
            // table is treated as empty. With no @OrderNumber the method stops after the base
            // commit and leaves the existing numbering alone.
            Hashtable properties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
            if( properties == null ) properties = new Hashtable();
            string orderNumberStr = properties["@OrderNumber"] as string;
            if( orderNumberStr == null ) return; 

            int orderNumber = Convert.ToInt32( orderNumberStr );
            Entity parent = newEntity.getParent();

            // The parent's message numbering is revalidated from orderNumber, then its statement
            // numbering, before the new link is given orderNumberStr itself.
            InteractionModelUtil.ValidateMessageOrderNumbers(parent, orderNumber, true);
            InteractionModelUtil.ValidateStatementOrderNumbers(parent, true);

            try
            {
                newEntity.setPropertyValue("@OrderNumber", orderNumberStr);
            } catch( VetoException ) {}
        }

        /// <summary>
        /// Templates tied to a DSElement are created against the given destination. Otherwise
        /// Destination_Order is the starting order number, and the entity returned by
        /// CreateDestinationActivation replaces destination as the receiving end in the base call.
        /// </summary>
        private UniqueNameDescriptor CreateMessage(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            if (template.getObjectPropertyValue("DSElement") != null)
            {
                return base.Create(parent, childMetaclass, template, source, destination);
            }

            int orderNumber = Convert.ToInt32(template.getPropertyValue("Destination_Order"));
            Entity destinationParent = InteractionModelUtil.CreateDestinationActivation(destination, parent, ref orderNumber);

            return base.Create(parent, childMetaclass, template, source, destinationParent);
        }
    }
}
