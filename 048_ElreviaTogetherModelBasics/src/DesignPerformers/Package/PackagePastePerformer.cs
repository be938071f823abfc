/*
 * Pastes a design-model package. It builds a template that carries the package name, copies the
 * package's children into the new parent in a fixed order, then rebuilds the new package's default
 * diagram. PasteChildren copies interaction diagrams first, then child entities, then the
 * remaining reference collections; each helper skips children found in processedEntities or known
 * to the clipboard buffer. The default diagram is matched last, once the diagrams it refers to
 * have been copied. CanMove lets a package move only where the design model allows it.
 */
using System;
using System.Collections;

using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;


namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class PackagePastePerformer : DMPasteNodePerformer
    {
        public PackagePastePerformer()
            :
            base()
        {

        }

        /// <summary>
        /// The template is a fresh entity template made from the passed one, with the pasted
        /// element's name saved into it by SaveNameInTemplate.
        /// </summary>
        protected override Elrevia.Together.OpenAPI3.Model.Elements.Entity GetTemplate(Elrevia.Together.OpenAPI3.Model.Elements.Element element, Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            Elrevia.Together.OpenAPI3.Model.Elements.Entity templateEntity = ModelAccess.getInstance().createEntityTemplate(template);
            SaveNameInTemplate(element, ref templateEntity);
            return templateEntity;
        }

        protected override bool ProcessChildNodes(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, Elrevia.Together.OpenAPI3.Model.Elements.Entity child)
        {
            bool result = true;
            if (child is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
            {
                // A reference collection marked $defaultDiagram returns false, so the copy loops
                // skip it unless IsNode rejects it; every other child returns true.
                result = !child.hasProperty("$defaultDiagram");
            }
            return result;
        }

        protected override void PasteChildren(Elrevia.Together.OpenAPI3.Model.Elements.Entity oldParentEntity, Elrevia.Together.OpenAPI3.Model.Elements.Entity newParentEntity, Elrevia.Together.OpenAPI3.Model.Elements.Reference oldParentReference,
            Elrevia.Together.OpenAPI3.Model.Elements.Reference newParentReference, IClipboardBuffer buffer, Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            // One template is shared by every copy below; its ParentReference is set to the new
            // parent reference, or explicitly to null when there is none.
            Elrevia.Together.OpenAPI3.Model.Elements.Entity templateEntity = ModelAccess.getInstance().createEntityTemplate(template);
            bool enabledReferences = false;
            // created is passed to each helper as processedEntities, and any child whose ID is a
            // key in it is skipped.
            Hashtable created = new Hashtable();
            if (newParentReference != null)
            {
                templateEntity.setObjectPropertyValue("ParentReference", newParentReference);
            }
            else
            {
                templateEntity.setObjectPropertyValue("ParentReference", null);
            }
            PasteChildInteractionReferenceCollections(newParentEntity, oldParentEntity, created, buffer, templateEntity);
            if (enabledReferences)
            {
                PasteChildReferences(newParentEntity, oldParentReference, created, buffer, templateEntity);
            }
            PasteChildEntities(newParentEntity, oldParentEntity, created, buffer, templateEntity);
            PasteChildReferenceCollection(newParentEntity, oldParentEntity, created, buffer, templateEntity);
            //Paste of the default diagrams in design mode
            ReferenceCollection oldDefaultDiagram = GetDefaultDiagram(oldParentEntity);
            ReferenceCollection newDefaultDiagram = GetDefaultDiagram(newParentEntity);
            // Nothing is done unless both the old and the new package have a default diagram
            // collection.
            if (oldDefaultDiagram != null && newDefaultDiagram != null)
            {
                // newDiagrams indexes the references already in the new default diagram by the ID
                // of the entity each one points to.
                Hashtable newDiagrams = new Hashtable();
                ReferenceEnumeration iterator = newDefaultDiagram.references();
                while (iterator.hasMoreElements())
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference ref3 = iterator.next();
                    newDiagrams[ref3.getEntity().getUniqueName().getID()] = ref3;
                }
                iterator = oldDefaultDiagram.references();
                while (iterator.hasMoreElements())
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference ref4 = iterator.next();
                    // getCreatedId maps the old diagram's ID to the ID of its copy; when that ID
                    // is not in newDiagrams, the new default diagram has no reference to the copy
                    // yet.
                    int newID = buffer.getCreatedId(ref4.getEntity().getUniqueName().getID());
                    Elrevia.Together.OpenAPI3.Model.Elements.Reference foundInNewParent = newDiagrams[newID] as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
                    if (foundInNewParent != null)
                    {
                        //the diagram is already processed
                        DMPerformerUtil.CopyDesignProperies(foundInNewParent, ref4);
                    }
                    else
                    {
                        // When $imported equals bool.TrueString ("True"), the new default diagram
                        // gets a shortcut to the same original entity instead of a copy. Its
                        // shortcut properties are copied and its ID is registered with the buffer
                        // before the loop moves on.
                        if (bool.TrueString.Equals(ref4.getPropertyValue("$imported")))
                        {
                            //diagram that was not copied, only referenced
                            Elrevia.Together.OpenAPI3.Model.Elements.Reference newRef = DMPerformerUtil.AddShortcut(newDefaultDiagram, ref4.getEntity());
                            DMPerformerUtil.CopyShortcutProperies(newRef, ref4, true);
                            buffer.addShortcut(newRef.getUniqueName().getID());
                            continue;
                        }
                        // Otherwise the copied diagram is looked up by its new ID, and no
                        // reference is added if no entity is found.
                        Elrevia.Together.OpenAPI3.Model.Elements.Entity newDiagram = ModelAccess.getInstance().findElement(newID) as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                        if (newDiagram != null)
                        {
                            try
                            {
                                // A veto while adding the reference or copying its properties
                                // drops only this diagram; the loop continues with the next
                                // reference.
                                Elrevia.Together.OpenAPI3.Model.Elements.Reference newRef = newDefaultDiagram.addReference(newDiagram, null);
                                DMPerformerUtil.CopyDesignProperiesRecursively(newRef, ref4, buffer);
                            }
                            catch (VetoException)
                            {

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the child reference collections whose metaclass is "Interaction Diagram";
        /// the other filters are the same as in PasteChildReferenceCollection.
        /// </summary>
        protected void PasteChildInteractionReferenceCollections(
            Elrevia.Together.OpenAPI3.Model.Elements.Entity newParent, Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Hashtable processedEntities,
            IClipboardBuffer buffer, Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            ReferenceCollectionEnumeration itr = entity.childReferenceCollections();
            while (itr.hasMoreElements())
            {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity child = itr.next();
                if ("Interaction Diagram" != child.getUniqueName().getMetaclass())
                {
                    continue;
                }
                // A child is skipped if its ID is in processedEntities or if either buffer lookup
                // returns an ID above -1; only children for which both lookups return -1 reach the
                // copy.
                if (processedEntities.ContainsKey(child.getUniqueName().getID()))
                {
                    continue;
                }
                int newID = buffer.getCreatedId(child.getUniqueName().getID());
                if (newID > -1)
                {
                    continue;
                }
                int oldID = buffer.getOriginId(child.getUniqueName().getID());
                if (oldID > -1)
                {
                    continue;
                }
                // ProcessChildNodes excludes the default diagram collection, but any child for
                // which IsNode is false is copied anyway.
                if (ProcessChildNodes(entity, child) || !IsNode(child))
                {
                    try
                    {
                        // A VetoException from CopyTo skips this child only, and the rest are
                        // still copied.
                        ModelAccess.getInstance().getCopyHelper().CopyTo(child, newParent, buffer, template);
                    }
                    catch (VetoException)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Copies the remaining child reference collections, interaction diagrams included when the
        /// buffer shows no copy yet, under the same skip rules.
        /// </summary>
        protected void PasteChildReferenceCollection(
            Elrevia.Together.OpenAPI3.Model.Elements.Entity newParent, Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, Hashtable processedEntities,
            IClipboardBuffer buffer, Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            ReferenceCollectionEnumeration itr = entity.childReferenceCollections();
            while (itr.hasMoreElements())
            {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity child = itr.next();
                if (processedEntities.ContainsKey(child.getUniqueName().getID()))
                {
                    continue;
                }
                int newID = buffer.getCreatedId(child.getUniqueName().getID());
                if (newID > -1)
                {
                    continue;
                }
                int oldID = buffer.getOriginId(child.getUniqueName().getID());
                if (oldID > -1)
                {
                    continue;
                }
                if (ProcessChildNodes(entity, child) || !IsNode(child))
                {
                    try
                    {
                        ModelAccess.getInstance().getCopyHelper().CopyTo(child, newParent, buffer, template);
                    }
                    catch (VetoException)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// A move is allowed only when the base check passes and both the moved element and its
        /// destination resolve to design packages that DSUtils.Move.CanMovePackage accepts.
        /// </summary>
        protected override bool CanMove(Elrevia.Together.OpenAPI3.Model.Elements.Element element, Elrevia.Together.OpenAPI3.Model.Elements.Entity container,
            Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            bool result = base.CanMove(element, container, template);
            if (result)
            {
                Elrevia.Together.DesignModel.DSModel.IDSPackage sourcePackage = DMPerformerUtil.FindDSElement(element) as IDSPackage;
                // A ReferenceCollection destination is replaced by its parent entity, so a
                // collection under a package resolves to that package.
                Elrevia.Together.DesignModel.DSModel.IDSPackage newParentPackage = (container is ReferenceCollection ? DMPerformerUtil.FindDSElement(container.getParent()) : DMPerformerUtil.FindDSElement(container)) as IDSPackage;
                result = sourcePackage != null && newParentPackage != null;
                if (result)
                {
                    result = Elrevia.Together.DesignModel.DSModel.DSUtils.Move.CanMovePackage(sourcePackage, newParentPackage);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first child reference collection whose $defaultDiagram value equals "True",
        /// or null when there is none.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection GetDefaultDiagram(Elrevia.Together.OpenAPI3.Model.Elements.Entity package)
        {
            Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection defaultDiagram = null;
            ReferenceCollectionEnumeration enumeration = package.childReferenceCollections();
            while (enumeration.hasMoreElements())
            {
                Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection entity = enumeration.next();
                if (bool.TrueString == entity.getPropertyValue("$defaultDiagram"))
                {
                    defaultDiagram = entity;
                    break;
                }
            }
            return defaultDiagram;
        }

    }
}
