/*
 * Pastes an interaction container by creating a fresh "Interaction Container" under the target and
 * pasting the source's children into it. The clipboard buffer holds the old-to-new ID map that all
 * steps share. Afterwards, recoverUintypeProperties walks the new subtree. It rewrites
 * @PredecessorUin on activations and @branchingAnchorUid on message links so they name the copied
 * entities instead of the originals.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DiagramInteraction.Util;


namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class InteractionContainerPastePerformer : DMPasteNodePerformer
    {
        protected override Elrevia.Together.OpenAPI3.Model.Elements.Element Copy(

           OpenAPI3.Model.Elements.Element element, OpenAPI3.Model.Elements.Entity refContainer,

           OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, OpenAPI3.Model.Elements.Entity template)
        {
            Entity refEntity = ModelSearchHelper.GetEntity(element);
            Entity newEntity = null;
            //確認複製相同的資料
            int newIDOfOldEntity = buffer.getCreatedId(refEntity.getUniqueName().getID());
            // A non-negative ID means this entity was already pasted through this buffer. In that
            // case nothing is created and null is returned.
            if (newIDOfOldEntity < 0)
            {
                // When the target is a reference collection, the new container goes under that
                // collection's parent entity rather than into the collection itself.
                Entity newParent = refContainer is ReferenceCollection ?
                        ((ReferenceCollection)refContainer).getParent() : refContainer;
                if (refEntity != null)
                {
                    //create a new Entity at 'newParent'
                    newEntity = newParent.createChildEntity("Interaction Container", template);
                    if (newEntity != null)
                    {
                        // The mapping is recorded before PasteChildren runs, so it already exists
                        // in the buffer that the child paste uses.
                        buffer.setCreatedId(refEntity.getUniqueName().getID(), newEntity.getUniqueName().getID());
                        if (ProcessMainPropertiesImmediately)
                            CopyMainProperties(newEntity, refEntity);

                        PasteChildren(refEntity, newEntity, null, null, buffer, template);
                        // Must run after PasteChildren, because the rewrite looks up each
                        // referenced entity's new ID in the buffer that the child paste filled.
                        recoverUintypeProperties(newEntity, buffer);
                    }
                }
            }
            return newEntity;
        }

        /// <summary>
        /// Recurses into every child at every depth, whatever its metaclass. Only Activation and
        /// Message Link entities have a property rewritten.
        /// </summary>
        private void recoverUintypeProperties(Entity newEntity, IClipboardBuffer buffer)
        {
            EntityEnumeration iter = newEntity.childEntities();
            while (iter.hasMoreElements())
            {
                Entity activation = iter.next();
                string MetaClass = activation.getMetaInfo().TheRegistrationClass;
                if ("Activation".Equals(MetaClass))
                {
                    string outer_uin = activation.getPropertyValue("@PredecessorUin");
                    // Finds the entity the stored UIN names in the original model, then asks the
                    // buffer for its copy. The property is rewritten only when that copy is found
                    // as an entity.
                    Entity outer_Activation = newEntity.getModel().findElement(outer_uin) as Entity;
                    if (outer_Activation != null)
                    {
                        int outer_new_id = buffer.getCreatedId(outer_Activation.getUniqueName().getID());
                        outer_Activation = newEntity.getModel().findElement(outer_new_id) as Entity;
                        if (outer_Activation != null)
                        try
                        {
                            activation.setPropertyValue("@PredecessorUin", outer_Activation.getUniqueName().getUin());
                        }
                        catch (VetoException vetoException)
                        { }
                    }
                }
                else if ("Message Link".Equals(MetaClass))
                {
                    // Same remapping as for activations, applied to a message's branching anchor.
                    string outer_uin = activation.getPropertyValue("@branchingAnchorUid");
                    Entity outer_Activation = newEntity.getModel().findElement(outer_uin) as Entity;
                    if (outer_Activation != null)
                    {
                        int outer_new_id = buffer.getCreatedId(outer_Activation.getUniqueName().getID());
                        outer_Activation = newEntity.getModel().findElement(outer_new_id) as Entity;
                        if (outer_Activation != null)
                        try
                        {
                            activation.setPropertyValue("@branchingAnchorUid", outer_Activation.getUniqueName().getUin());
                        }
                        catch (VetoException vetoException)
                        { }
                    }
                }
                recoverUintypeProperties(activation, buffer);
            }
        }
    }
}
