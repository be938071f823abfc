using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;

    /// <summary>Represents the performer which provides create/delete references to the source-code-created model. 
    /// Use this performer for link target entity types which does not preserve uin. For example source file.</summary>
    public class ReferenceCreatePerformer : IPerformer
    {
        /// <summary>Performs an action for this performer.</summary>
        /// <param name="nAction">Type of action.</param>
        /// <param name="data">Data required to define perform method behavior or to hold result value of it.</param>
        /// <returns>Action result.</returns>
        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            object result = null;

            switch (nAction)
            {
                case PerformerAction.ACTION_CREATE:
                    // The data layout is fixed per action. CREATE and CAN_CREATE expect origin,
                    // container, collection and template at indices 0 to 3, and BEFORE_COMMIT
                    // expects the new reference and the template. Any other action returns null.
                    result = this.Create(data[0] as Entity, data[1] as Reference, data[2] as ReferenceCollection, data[3] as Reference);
                    break;
                case PerformerAction.ACTION_CAN_CREATE:
                    result = this.CanCreate(data[0] as Entity, data[1] as Reference, data[2] as ReferenceCollection, data[3] as Reference);
                    break;
                case PerformerAction.ACTION_BEFORE_COMMIT:
                    this.BeforeCommit(data[0] as Reference, data[1] as Reference);
                    break;
            }

            return result;
        }

        #region Create
        /// <summary>Determines whether the reference can be created.</summary>
        /// <param name="origin">Container element.</param>
        /// <param name="container">Reference for container.</param>
        /// <param name="template">Property map that also contains 'target' entry of Reference type.
        /// This shows that action type is creation.
        /// This parameter must be used by descendants.</param>
        /// <returns>True, if the reference can be created, otherwsie -- false.</returns>
        protected virtual bool CanCreate(Entity origin, Reference container, ReferenceCollection refCollection, PropertyMap template)
        {
            var result = true;
            // The duplicate check runs only for imported templates, and the
            // "SkipCheckForExistingShortcut" flag turns it off.
            if (template != null && template.hasProperty("$imported") && !template.hasProperty("SkipCheckForExistingShortcut"))
            {
                result = !this.IsShortcutAlreadyExists(origin, refCollection);
            }

            return result;
        }

        /// <summary>
        /// Creates a reference to origin UID.
        /// </summary>
        /// <param name="origin">Derived change as origin.</param>
        /// <param name="refContainer">Reference Container.</param>
        /// <returns>Created element id.</returns>
        protected virtual UniqueNameDescriptor Create(Entity origin, Element refContainer, ReferenceCollection refCollection, PropertyMap template)
        {
            UniqueNameDescriptor ret = null;

            string designOriginUin = origin.getUniqueName().getUin();
            string uid = DSUtils.UinHelper.getUid(designOriginUin);
            string referenceType = getEntityTypeString(origin);

            //Userobject reference
            IDSDiagramElement source = null;
            IDSDiagramElement destination = null;
            bool isLink = LinkHelper.IsLink(origin);
            if (isLink)
            {
                #region Get Destination reference
                Reference sourceRef = TemplateHelper.GetElement(template, "Source") as Reference;
                if (sourceRef != null)
                {
                    source = DMPerformerUtil.FindDSElement(sourceRef) as IDSDiagramElement;
                }

                Reference destRef = TemplateHelper.GetElement(template, "Destination") as Reference;
                if (destRef != null)
                {
                    destination = DMPerformerUtil.FindDSElement(destRef) as IDSDiagramElement;
                }

                // A link needs both ends present, not deleted, and found in the design model;
                // otherwise no reference is created.
                if (sourceRef == null || destRef == null || sourceRef.isDeleted() || destRef.isDeleted() || source == null || destination == null)
                {
                    return null;
                }
                #endregion
            }
            #region Search for existing reference
            // The container is looked up by ID first and by Uid only when the ID lookup fails.
            IDSElement refContainerDS = DesignModelAccess.Model.FindById(refContainer.getUniqueName().getID());
            string refContainerUid = DSUtils.UinHelper.getUid(refContainer.getUniqueName().getUin());
            if (refContainerDS == null)
            {
                refContainerDS = DesignModelAccess.Model.FindByUid(refContainerUid);
            }

            IDSDiagramElement reference = null;
            IDSDiagramElement replaced = null;
            System.Collections.IEnumerable uids = DesignModelAccess.Model.FindReferencesByOrigin(uid);
            ArrayList existingReferences = new ArrayList();
            foreach (string s in uids)
            {
                existingReferences.Add(s);
            }

            ReferenceCollection diag = null;
            // For a package, references to its default class diagram also count as existing
            // references to the package.
            if ("Package".Equals(origin.getUniqueName().getMetaclass()))
            {
                //In case of package we will get also class diagrams under it
                diag = ModelSearchHelper.FindDefaultClassDiagram(origin);
                if (diag != null)
                {
                    string diagUid = DSUtils.UinHelper.getUid(diag.getUniqueName().getUin());
                    foreach (string s in DesignModelAccess.Model.FindReferencesByOrigin(diagUid))
                    {
                        existingReferences.Add(s);
                    }
                }
            }

            foreach (string u in existingReferences)
            {
                IDSDiagramElement existingRef = (IDSDiagramElement)DesignModelAccess.Model.FindByUid(u);
                // A reference without a Parent is treated as owned by its Storage when comparing
                // containers.
                IDSElement parent = existingRef.Parent == null ? existingRef.Storage : existingRef.Parent;

                if (parent != null && parent.Uid == refContainerUid)
                {
                    // An unresolved reference in the container is reused as it is. A resolved one
                    // is reused only when it points at this origin, or at the package's default
                    // diagram.
                    if (DSUtils.IsResolved(existingRef))
                    {
                        string currentOriginDesignUin = DSUtils.UinHelper.getReferencedUin(existingRef);
                        if (currentOriginDesignUin == designOriginUin)
                        {
                            if (isLink)
                            {
                                // A link reference with neither end set is skipped, and the search
                                // moves on to the next candidate.
                                if (existingRef.getDestination() == null && existingRef.getSource() == null)
                                {
                                    continue;
                                }

                                if (!object.Equals(existingRef.getDestination(), destination) || !object.Equals(existingRef.getSource(), source))
                                {
                                    // A link with different ends ends the search with no match, so
                                    // a new reference is created.
                                    break;
                                }
                                else
                                {
                                    reference = existingRef;
                                }
                            }
                            else
                            {
                                reference = existingRef;
                            }

                            break;
                        }
                        else if (diag != null && currentOriginDesignUin == diag.getUniqueName().getUin())
                        {
                            reference = existingRef;
                            break;
                        }

                        // A resolved reference in this container whose target has changed is
                        // deleted, and a fresh reference is created in its place and takes its look:
                        // a link that a rename of its target re-pointed here (003
                        // DSUtils.ReplaceReferences) keeps its anchors and bends, as the model makes
                        // the renamed link anew.
                        existingRef.Delete();
                        replaced = existingRef;
                        reference = null;
                        break;
                    }
                    else
                    {
                        reference = existingRef;
                        break;
                    }
                }
            }
            // A link the model makes anew while the rename of an end has not reached the diagram's
            // references yet (by F2 or the Object Inspector, 026 PostUniqueNameChangePerformer runs after
            // the model has made the link again): the source's reference to the link of its kind at the
            // same destination, which the model drops next, gives its look.
            if (isLink && reference == null && replaced == null
                && (source.OriginUid != DSUtils.UinHelper.getUid(DSUtils.UinHelper.getReferencedUin(source))
                    || destination.OriginUid != DSUtils.UinHelper.getUid(DSUtils.UinHelper.getReferencedUin(destination))))
            {
                foreach (IDSDiagramElement old in source.GetChildElements())
                {
                    Entity link = old.getDestination() == destination.Uid && ModelAccess.getInstance().findElement(old.Id) is Reference oldRef ? oldRef.getEntity() : null;
                    if (link != null && link != origin && link.getUniqueName().getMetaclass() == origin.getUniqueName().getMetaclass())
                    {
                        replaced = old;
                    }
                }
            }
            #endregion

            #region Create new reference
            // When the container has no design element, nothing is created and null is returned.
            if (reference == null && refContainerDS != null)
            {
                IDSDiagram dsDiagram = DSUtils.getDiagram(refContainerDS);
                reference = dsDiagram.CreateReference(refContainerDS, null, uid, referenceType);
                IDictionaryEnumerator look = replaced == null ? null : replaced.getProperties();
                while (look != null && look.MoveNext())
                {
                    reference.setProperty((string)look.Key, (string)look.Value);
                }
            }
            #endregion

            if (reference != null)
            {
                if (isLink)
                {
                    if (source != null)
                    {
                        reference.setSource(source.Uid);
                    }

                    if (destination != null)
                    {
                        reference.setDestination(destination.Uid);
                    }
                }

                ret = this.createReferenceUinDescriptor(reference);
            }

            return ret;
        }

        /// <summary>
        /// Creates UniqueNameDescriptor for the element which represents given reference.
        /// </summary>
        /// <param name="reference">Create UniqueNameDescriptor for the element which represents given reference.</param>
        /// <returns>Reference UniqueNameDescriptor.</returns>
        protected virtual UniqueNameDescriptor createReferenceUinDescriptor(IDSDiagramElement reference)
        {
            return new ReferenceUinDescriptorAdapter(reference);
        }

        /// <summary>
        /// Method that is called before all the other staff is done. This is the place where correction of previously created data is possible.
        /// </summary>
        /// <param name="newReference"></param>
        /// <param name="template"></param>
        protected virtual void BeforeCommit(Reference newReference, Reference template)
        {
            // The reference is bound to the model before template properties are copied onto it.
            DMPerformerUtil.BindWithModel(newReference);
            DMPerformerUtil.setPropertiesFromTemplate(newReference, template);
        }

        /// <summary>
        /// Get reference entity type string for given entity.
        /// </summary>
        /// <param name="origin">Entity for which type should be returned.</param>
        /// <returns>Reference entity type string.</returns>
        private string getEntityTypeString(Element origin)
        {
            //The reference is not in non-code reference collection
            string referenceType = null;
            // A type stored in the design model takes precedence. Otherwise diagrams, packages and
            // projects become "view", entities with an end become "link", and other entities
            // become "node".
            IDSElement originDS = DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(origin.getUniqueName().getUin()));
            if (originDS != null)
            {
                referenceType = DSUtils.UinHelper.getEntityTypeString(originDS);
            }
            else if (origin is ReferenceCollection)
            {//Diagram
                referenceType = "view";
            }
            else if (origin is Entity)
            {//Generic or custom element
                //Get entity type
                string metaclass = origin.getUniqueName().getMetaclass();
                if (metaclass == "Package" || metaclass == "Project")
                {
                    referenceType = "view";
                }
                else if (origin is Link && (((Link)origin).Source != null ||
                          ((Link)origin).Destination != null))
                {                    
                    referenceType = "link";
                }
                else
                {
                    referenceType = "node";
                }
            }

            return referenceType;
        }

        /// <summary>
        /// Checks whether the shortcut already exists in the shortcutFolder.
        /// </summary>
        /// <param name="origin">The shortcut entity.</param>
        /// <param name="refCollection">The shortcut folder.</param>
        /// <returns>Returns true if the such short cut is already exists in the folder.</returns>
        private bool IsShortcutAlreadyExists(Entity origin, ReferenceCollection refCollection)
        {
            var result = false;
            // Shortcuts are compared by the ID of their target entity, so a second shortcut to the
            // same entity in this folder counts as a duplicate.
            var containedShortcuts = refCollection.references();
            while (containedShortcuts.hasMoreElements())
            {
                var shortcut = containedShortcuts.next();
                if (shortcut.getEntity().getUniqueName().getID() == origin.getUniqueName().getID())
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        #endregion
    }
}
