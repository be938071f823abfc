/*
 * Implements the model performers for sequence-diagram interactions: pasting formal-parameter
 * reference collections, a view-type default, the Creation/Destruction/Return flags on messages,
 * message deletion, and replacement of dependency links. Pasting a reference collection copies its
 * interaction container first and hands the copy to the post-create performer through the template
 * property "new_interaction_container". The Creation and Destruction performers mirror each flag
 * onto the Object that owns the message's destination. Message deletion cascades to self-messages
 * and activations and renumbers messages and activations, using a "DeleteCategory" object property
 * to tell nested deletes which cascade started them.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using System;
using System.Collections;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Paste performer for interaction's formal parameters(ReferenceCollection).
    /// </summary>
    public class InteractionRefCollPastePerformer : DiagramPastePerformer
    {
        /// <summary>
        /// Returns false for every element, container and template, so this performer never allows
        /// a paste to move a reference collection.
        /// </summary>
        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            return false;
        }

        protected override Element Copy(Element element, Entity container,
                IClipboardBuffer buffer, Entity template)
        {
            // A template is needed even when the caller passes none, because the steps below store
            // properties on it and pass it on to both copies.
            if (template == null)
                template = element.getModel().createEntityTemplate();

            // The same template goes to the container copy and to base.Copy, so both copies see
            // this "standard_paste" mark.
            template.setObjectPropertyValue("standard_paste", "yes");

            ICopyHelper helper = element.getModel().getCopyHelper();

            ReferenceCollection rc = ModelSearchHelper.GetEntity(element) as ReferenceCollection;
            Entity interContainer = InteractionModelUtil.GetInteractionContainerSafe(rc);

            Entity newInterContainer = null;

            if (interContainer != null)
            {
                // The container is copied into the paste target before the collection itself,
                // using the same buffer and template.
                newInterContainer = helper.CopyTo(interContainer, container, buffer, template) as Entity;
            }

            // Stored even when null, which overwrites any value left on a reused template;
            // PostCreate then skips linking instead of attaching a container from an earlier
            // paste.
            template.setObjectPropertyValue("new_interaction_container", newInterContainer);

            Element newEntity = base.Copy(element, container, buffer, template);

            return newEntity;
        }
    }

    /// <summary>
    /// Post creation peformer for interaction's formal parameters(ReferenceCollection).
    /// </summary>
    public class InteractionRefCollPostCreatePerformer : BasicPostRefCollectionCreatePerformer
    {
        /// <summary>
        /// Reads the container that the paste performer stored on the template and links it to the
        /// new collection; with no template or no container, no link is made.
        /// </summary>
        protected override void PostCreate(Entity parent,
            ReferenceCollection refColl, Entity template)
        {
            if (template != null)
            {
                Entity interContainer = 
                    (Entity) template.getObjectPropertyValue("new_interaction_container");
                if (interContainer != null)
                {
                    InteractionModelUtil.LinkInteractionContainerToRC(refColl, interContainer);
                }
            }

            // Every new collection gets a fresh empty Chain_Sequence list, even when there is no
            // template, so it never shares a list with the collection it was copied from.
            refColl.setObjectPropertyValue("Chain_Sequence", new ArrayList());
        }
    }
    
    /// <summary>
    /// Performer for origination link creation on diagram.
    /// </summary>
    public class InteractionReferenceCreatePerformer : ReferenceCreatePerformer
    {
        protected override UniqueNameDescriptor Create(Entity origin, Element refContainer, ReferenceCollection refCollection, PropertyMap template)
        {
            return base.Create(origin, refContainer, refCollection, template);
        }
    }
    
    /// <summary>
    /// Property performer for view type.
    /// </summary>
    public class InteractionViewTypePropertyPerformer : PropertyPerformer
    {
        public InteractionViewTypePropertyPerformer() : base("@ViewType")
        {
        }

        /// <summary>
        /// Falls back to "Sequence" only when the base returns null; an empty string is returned
        /// unchanged.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            string propValue = base.GetValue(element, propName);
            if (propValue == null)
                propValue = "Sequence";
            return propValue;
        }
    }

    /// <summary>
    /// Property performer for creation.
    /// </summary>
    public class MessageCreationPropertyPerformer : BooleanPropertyPerformer
    {
        internal MessageCreationPropertyPerformer(string propName)
            : base(propName)
        {
        }

        /// <summary>
        /// Decides whether a message may be marked as creating its target. A null value and a
        /// pending property-sheet edit are accepted at once; a message already flagged as a
        /// destruction is refused; otherwise the message must point at the first activation of its
        /// target Object.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            if (propValue == null)
                return true;

            // the "Creation" property is modified from a property sheet, so it must be treated
            // like a cell editor
            if (element.getObjectPropertyValue("dont_parse_value") != null)
            {
                // The flag is consumed here, so only the current edit skips the checks below and
                // the next edit is checked in full.
                element.setObjectPropertyValue("dont_parse_value", null);
                return true;
            }

            Entity message = InteractionModelUtil.GetEntity(element);
            string destruction = message.getPropertyValue("@Destruction");
            if (bool.TrueString.Equals(destruction))
                return false;

            Entity objCreated = message.Destination as Entity;
            Entity objectCreated = ModelSearchHelper.FindParentByMetaclass(objCreated, new string[] { "Object" });
            Entity creatingActivation = InteractionModelUtil.FindFirstObjectActivation(objectCreated);

            // For example, if the target Object has activations A1 and A2 and the message points
            // at A2, then FindFirstObjectActivation returns A1 and the change is refused.
            return objCreated == creatingActivation;
        }

        protected override Property SetValue(Element element, string propName,
            string propValue, Element template)
        {
            Entity message = InteractionModelUtil.GetEntity(element);
            Entity receiving = InteractionModelUtil.FindParentByMetaclass(message.Destination as Entity, "Object", true);
            receiving.setPropertyValue("@Constructed", propValue);

            return base.SetValue(element, propName, propValue, template);
        }
    }

    /// <summary>
    /// Property performer for destruction.
    /// </summary>
    public class MessageDestructionPropertyPerformer : BooleanPropertyPerformer
    {
        internal MessageDestructionPropertyPerformer(string propName)
            : base(propName)
        {
        }

        /// <summary>
        /// Mirrors the Creation check: a message already flagged as a creation is refused, and
        /// otherwise the message must point at the last activation of its target Object.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            if (propValue == null)
                return true;

            // the "Destruction" property is modified from a property sheet, so it must be treated
            // like a cell editor
            if (element.getObjectPropertyValue("dont_parse_value") != null)
            {
                // Clearing the flag limits the bypass to the current edit.
                element.setObjectPropertyValue("dont_parse_value", null);
                return true;
            }

            Entity message = InteractionModelUtil.GetEntity(element);
            string creation = message.getPropertyValue("@Creation");
            if (bool.TrueString.Equals(creation))
                return false;

            Entity objDestroyed = message.Destination as Entity;
            Entity objectDestroyed = ModelSearchHelper.FindParentByMetaclass(objDestroyed, new string[] { "Object" });
            Entity destroyingActivation = InteractionModelUtil.FindLastObjectActivation(objectDestroyed);

            // For example, with activations A1 and A2 on the target Object, only a message
            // pointing at A2 may become a destruction.
            return objDestroyed == destroyingActivation;
        }
        
        protected override Property SetValue(Element element, string propName, 
            string propValue, Element template)
        {
            Entity message = InteractionModelUtil.GetEntity(element);
            Entity destroyed = InteractionModelUtil.FindParentByMetaclass(message.Destination as Entity, "Object", true);
            destroyed.setPropertyValue("@Destructed", propValue);

            return base.SetValue(element, propName, propValue, template);
        }
    }

    /// <summary>
    /// Property performer for return.
    /// </summary>
    public class MessageReturnPropertyPerformer : BooleanPropertyPerformer
    {
        internal MessageReturnPropertyPerformer(string propName)
            : base(propName)
        {
        }

        /// <summary>
        /// Keeps the Return flag and the return link in step. The base runs first; a null result
        /// means it rejected the value, and nothing else is changed.
        /// </summary>
        protected override Property SetValue(Element element, string propName,
            string propValue, Element aTemplate)
        {
            if (base.SetValue(element, propName, propValue, aTemplate) == null)
                return null;

            // Any value other than bool.TrueString, including null, counts as false and takes the
            // deletion branch.
            bool newValue = bool.TrueString.Equals(propValue);
            if (newValue && !InteractionModelUtil.HasReturnLink(element as Elrevia.Together.OpenAPI3.Model.Elements.Entity))
            {
                Entity destination = (element as Elrevia.Together.OpenAPI3.Model.Elements.Entity).Destination as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                Entity source = (element as Elrevia.Together.OpenAPI3.Model.Elements.Entity).Source as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                // The template runs from destination to source, the reverse of the message, and
                // the link is created as a child of the destination.
                Entity template = TemplateHelper.CreateTemplateForLink(destination, source);
                destination.createChildEntity("Return Link", template);
            }
            else if (!newValue)
            {
                // The lookup may find nothing or a link that is already deleted; in either case
                // nothing is done.
                Entity lnkReturn = InteractionModelUtil.FindReturnLink(element as Elrevia.Together.OpenAPI3.Model.Elements.Entity);
                if (lnkReturn != null && !lnkReturn.isDeleted())
                    lnkReturn.delete();
            }

            // A new adapter carrying the requested value is returned, not the base's result.
            return new PropertyAdapter(propName, propValue, element);
        }
    }

    /// <summary>
    /// Delete performer for messages.
    /// </summary>
    public class MessageDeletePerformer : DMDeletePerformer
    {
        protected override bool Delete(Entity message)
        {
            // A message marked "message_was_deleted" returns true straight away, so re-entrant
            // deletes started by the cascades below do not repeat the work.
            if (message == null || message.isDeleted() || 
                message.getObjectPropertyValue("message_was_deleted") != null)
                return true;

            Entity predMessage;

            Entity source = message.getParent();
            Entity destination = message.Destination as Entity;

            // The predecessor, the destination and the order and chain numbers are captured before
            // anything is deleted, because later steps remove the message and the activations
            // these lookups start from.
            predMessage = InteractionModelUtil.GetPredecessorMessage(message);

            Entity toDestroy = InteractionModelUtil.FindParentByMetaclass(destination, "Object", false);

            string destruction = message.getPropertyValue("@Destruction");
            if (bool.TrueString.Equals(destruction))
            {
                try
                {
                    // A veto from the Object is swallowed, so clearing "@Destructed" cannot stop
                    // the message from being deleted.
                    toDestroy.setPropertyValue("@Destructed", bool.FalseString);
                }
                catch (VetoException) { }
            }

            string creation = message.getPropertyValue("@Creation");
            if (bool.TrueString.Equals(creation))
            {
                try
                {
                    // Same as above for "@Constructed".
                    toDestroy.setPropertyValue("@Constructed", bool.FalseString);
                }
                catch (VetoException) { }
            }

            int thisMessageOrderNumber = InteractionModelUtil.GetOrderNumber(message);
            int thisMessageChainNumber = InteractionModelUtil.GetChainNumber(message);

            // Each flag negates CheckDeleteCategory for one category. Deletes started further down
            // set a DeleteCategory on their target first, and these checks decide which cascades
            // run for a message deleted that way.
            bool isMessageMaster = !InteractionModelUtil.CheckDeleteCategory(message, DeleteBehaviors.MASTER);
            if (isMessageMaster)
            {
                InteractionModelUtil.UnbranchMessagesBranchedWith(message);
            }

            bool isDestActMaster = !InteractionModelUtil.CheckDeleteCategory(message, DeleteBehaviors.DEST_ACT);
            bool isSourceActMaster = !InteractionModelUtil.CheckDeleteCategory(message, DeleteBehaviors.SRC_ACT);
            bool isActMaster = !InteractionModelUtil.CheckDeleteCategory(message, DeleteBehaviors.ACTIVATION);

            // when the user deletes a message we will try to automatically delete selfmessage also
            // but only if this is the last message from activation
            if (isDestActMaster && destination != null)
            {
                Entity selfMessage = null;
                IList messages;
                Entity sourceAncestor = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "Object" });
                Entity destAncestor = ModelSearchHelper.FindParentByMetaclass(destination, new string[] { "Object" });

                if (sourceAncestor == destAncestor)
                {
                    // A message within one Object and a message between two Objects are collected
                    // by different helpers; both may also report a self-message through
                    // selfMessage.
                    messages = InteractionModelUtil.CollectMessagesToObject(sourceAncestor, destAncestor, ref selfMessage);
                }
                else
                {
                    messages = InteractionModelUtil.CollectMessagesBetweenObjects(sourceAncestor, destAncestor, ref selfMessage);
                }

                // this is actually the first selfMessage because this operation is recursive
                // so we are taking care only of the last message
                if (messages.Count == 1 && selfMessage != null && !selfMessage.isDeleted())
                {
                    // The category is set before delete so the nested delete can tell it was
                    // started from here.
                    selfMessage.setObjectPropertyValue("DeleteCategory", DeleteBehaviors.DEST_OBJ);
                    selfMessage.delete();
                }
            }

            // With a predecessor, the messages of the source activation are revalidated from the
            // next order number; for example, deleting message 3 starts at 4. Without one, the
            // message began a chain, so chain numbers in the interaction container are revalidated
            // from this chain's number instead.
            if (predMessage != null)
            {
                InteractionModelUtil.ValidateMessageOrderNumbers(source, thisMessageOrderNumber + 1, false);
                InteractionModelUtil.ValidateStatementOrderNumbers(source, thisMessageOrderNumber);
            }
            else
            {
                Entity thisMessageContainer = InteractionModelUtil.GetInteractionContainer(source);
                InteractionModelUtil.ValidateMessageChainNumbers(thisMessageContainer, thisMessageChainNumber, false);
            }

            bool eventualySuccess = base.Delete(message);
            if (eventualySuccess)
            {
                // The mark is set only when the base delete succeeds, so a failed delete can be
                // tried again.
                message.setObjectPropertyValue("message_was_deleted", bool.TrueString);
            }

            // we have to delete the destination activation when the user deletes the attached message
            if (isSourceActMaster && destination != null)
            {
                IList branchedActivations = destination.getObjectPropertyValue("Branched_Activations") as IList;
                if (branchedActivations != null)
                {
                    // The list is copied to an array first, so the loop does not walk a list that
                    // the deletes below may change.
                    Entity[] acts = new Entity[branchedActivations.Count];
                    branchedActivations.CopyTo(acts, 0);
                    foreach (Entity act in acts)
                    {
                        act.setObjectPropertyValue("DeleteCategory", DeleteBehaviors.ACTIVATION);
                        act.delete();
                    }
                }

                // Convert.ToInt32 turns a null order number into 0. Later activations are
                // renumbered before the destination is deleted, while its position can still be
                // read.
                int destOrderNumber = Convert.ToInt32(destination.getPropertyValue("@OrderNumber"));
                InteractionModelUtil.ValidateActivationOrderNumbers(destination, destOrderNumber, false);
                destination.setObjectPropertyValue("DeleteCategory", DeleteBehaviors.ACTIVATION);
                destination.delete();
            }
            
            // we have to delete the source activation when this message is the only one from activation
            if (isActMaster)
            {
                IList messages = InteractionModelUtil.CollectMessagesFromActivation(source);
                // The source activation goes when this message started its chain, or when it is an
                // anchored activation whose last outgoing message is this one; only then are the
                // later activations of its object renumbered.
                if (predMessage == null || source.getObjectPropertyValue("Anchor_Activation") != null && messages.Count == 1)
                {
                    int sourceOrderNumber = Convert.ToInt32(source.getPropertyValue("@OrderNumber"));
                    InteractionModelUtil.ValidateActivationOrderNumbers(source, sourceOrderNumber, false);
                    source.setObjectPropertyValue("DeleteCategory", DeleteBehaviors.SRC_ACT);
                    source.delete();
                }
            }

            // The result reflects only the base delete of the message; the activation deletes
            // above do not change it.
            return eventualySuccess;
        }
    }

    /// <summary>
    /// Creates a dependency link if a link between operations is created.
    /// </summary>
    public class MessageLinkCreateDependencyLinkPerformer : DMCreateLinkPerformer
    {
        /// <summary>
        /// After the base commit work, a new link that IsLinkSupplierOperation accepts replaces the
        /// older links of the same kind under its parent.
        /// </summary>
        protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            base.BeforeCommit(newEntity, template);

            Entity sourceParent = newEntity.getParent();

            if (ActionUtil.IsLinkSupplierOperation(newEntity))
            {
                // The new link's ID is passed so the sweep does not delete the link being
                // committed.
                DeleteOldDependencyLinks(sourceParent, newEntity.getUniqueName().getID());
            }
        }

        private void DeleteOldDependencyLinks(Entity objEntity, int nNewLinkId)
        {
            // check all links of the entity and delete the old dependency links
            if (objEntity != null)
            {
                // Only direct children of the parent are checked, not deeper descendants.
                EntityEnumeration contents = objEntity.children();
                while (contents.hasMoreElements())
                {
                    Entity oneEntity = contents.next();

                    // All four tests must hold: the child is not already deleted, it is not the
                    // new link, its metaclass is "Dependency Link", and it passes the same
                    // supplier-operation test. Other children are left alone.
                    if (!oneEntity.isDeleted() &&
                        oneEntity.getUniqueName().getID() != nNewLinkId &&
                        "Dependency Link".Equals(oneEntity.getUniqueName().getMetaclass()))
                    {
                        if (ActionUtil.IsLinkSupplierOperation(oneEntity))
                        {
                            oneEntity.delete();
                        }
                    }
                }
            }
        }
    }
}
