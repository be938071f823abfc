/*
 * Moves and copies model elements into a container through the model's copy helper, then
 * repositions the resulting diagram references. The CanMove and CanCopy checks ask the helper
 * about each element in turn and stop at the first refusal. Move and Copy both reorder the
 * elements with SortElements and compute a shared base point. They then hand each element to the
 * helper and place each created reference from the template, unless placement is switched off.
 * Move first shifts design-surface links into the package's default class diagram and afterwards
 * adjusts link points. Copy records links in the clipboard buffer and, once every element is done,
 * uses the buffer's old-to-new id mapping to fix outgoing links and shortcuts.
 */
using System;
using System.Drawing;

using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.ModelBasics.DesignPerformers;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.BasicPerformers {

    public class PastePerformer :
        BasicPastePerformer {

        protected override Boolean CanMove(Element[] elements, Entity container, Entity template) {
            Boolean result = false;
            // A null or empty element array or a null container gives false.
            if (elements == null || container == null || elements.Length <= 0) {
                return result;
            }

            if (template != null) {
                Reference parentRef = template.getObjectPropertyValue("ParentReference") as Reference;
                // A template whose ParentReference is a single reference pointing at a
                // ReferenceCollection entity blocks the move outright.
                if (parentRef != null &&
                    !(parentRef is ReferenceCollection)) {
                    if (parentRef.getEntity() is ReferenceCollection) {
                        return false;
                    }
                }
            }
            // result starts true, and the loop condition ends the scan at the first element the
            // helper rejects.
            result = true;
            for (int index = 0; index < elements.Length && result != false;
                index++) {
                // A VetoException skips the assignment, so result keeps its earlier value and a
                // veto alone does not reject the move.
                try {
                    result =
                        ModelAccess.getInstance().getCopyHelper().
                            CanMoveTo(elements[index], container, template);
                } catch (VetoException) {
                    ;
                }
            }
            return result;
        }

        protected override Element[] Move(Element[] elements, Entity container, Entity template) {
            List<Element> result = new List<Element>();
            if (elements == null || container == null || elements.Length <= 0) {
                return result.ToArray();
            }
            // SortElements replaces the array through ref, so from here the elements are in the
            // order diagrams, source code, then the rest.
            SortElements(ref elements);
            // A true value means locations are left untouched. It is set when the template's
            // "SkipLocation" equals Boolean.TrueString ("True", case-sensitive) or when
            // SkipSetLocation says so.
            Boolean updateLocation =
                (template != null) && Boolean.TrueString.Equals(
                    template.getObjectPropertyValue("SkipLocation"));
            updateLocation = updateLocation || SkipSetLocation(elements);
            // The base point is taken from the whole selection before anything moves, so several
            // references keep their layout relative to one another.
            Point basePoint = DMPerformerUtil.CalculateBasePoint(elements);
            // Collects every placed reference so AdjustBoundsPoints can fix link points once all
            // elements are in place.
            ArrayList topRefs = new ArrayList();
            // Design links are moved before the elements themselves.
            MoveDesignLinks(elements, container);
            for (int index = 0; index < elements.Length;
                index++) {
                try {
                    Element createdElement =
                        ModelAccess.getInstance().getCopyHelper().
                            MoveTo(elements[index], container, template);
                    if (createdElement != null) {
                        result.Add(createdElement);
                        Reference createdRef =
                            createdElement as Reference;
                        if (createdRef != null) {
                            if (!updateLocation) {
                                topRefs.Add(createdRef);
                                // A single element is placed from the template alone; with
                                // several, basePoint keeps their relative offsets.
                                if (elements.Length == 1) {
                                    DMPerformerUtil.SetElementLocation(
                                        createdRef, template);
                                } else {
                                    DMPerformerUtil.SetElementLocation(
                                        createdRef, template, basePoint);
                                }
                            }
                            // Property-reference bounds are cleared at every nesting level even
                            // when locations are not being set.
                            ClearBoundsForPropertyReferences(createdRef);
                        }
                    }
                } catch (Exception ex) {
                    // A failure on one element is logged and the loop continues; that element is
                    // just missing from the returned array.
                    GlobalLog.Instance.TraceException("ModelBasics", this, ex);
                }
            }
            // Link points are adjusted only when locations were set, using the same base point as
            // the elements.
            if (!updateLocation) {
                AdjustBoundsPoints(topRefs, template, basePoint);
            }
            return result.ToArray();
        }

        protected override bool CanCopy(Element[] elements, Entity container, IClipboardBuffer buffer, Entity template) {
            Boolean result = false;
            if (elements == null || container == null || elements.Length <= 0) {
                return result;
            }
            // Same scan as CanMove: the first false stops it, while a VetoException leaves result
            // unchanged.
            result = true;
            for (int index = 0; index < elements.Length && result != false;
                index++) {
                try {
                    result =
                        ModelAccess.getInstance().getCopyHelper().
                            CanCopyTo(elements[index], container, buffer, template);
                } catch (VetoException) {
                    ;
                }
            }
            return result;
        }

        protected override Element[] Copy(Element[] elements, Entity container, IClipboardBuffer buffer, Entity template) {
            List<Element> result = new List<Element>();
            if (elements == null || container == null || elements.Length <= 0) {
                return result.ToArray();
            }
            SortElements(ref elements);
            Boolean updateLocation =
                (template != null) && Boolean.TrueString.Equals(
                    template.getObjectPropertyValue("SkipLocation"));
            updateLocation = updateLocation || SkipSetLocation(elements);
            Point basePoint = DMPerformerUtil.CalculateBasePoint(elements);
            for (int index = 0; index < elements.Length;
                index++) {
                try {
                    Entity entity = ModelSearchHelper.GetEntity(elements[index]);
                    // Links are recorded by their original id so ProcessOutgoingLinks can find
                    // their copies after everything is copied.
                    if (LinkHelper.IsLink(entity)) {
                        buffer.addOutgoingLink(entity.getUniqueName().getID());
                    }
                    if (template != null) {
                        // The template is marked before every CopyTo call.
                        template.setObjectPropertyValue("parent_was_copied", Boolean.TrueString);
                    }
                    Element createdElement =
                        ModelAccess.getInstance().getCopyHelper().
                            CopyTo(elements[index], container, buffer, template);
                    if (createdElement != null) {
                        result.Add(createdElement);
                        Reference createdRef =
                            createdElement as Reference;
                        if (createdRef != null) {
                            if (!updateLocation) {
                                if (elements.Length == 1) {
                                    DMPerformerUtil.SetElementLocation(
                                        createdRef, template);
                                } else {
                                    DMPerformerUtil.SetElementLocation(
                                        createdRef, template, basePoint);
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalLog.Instance.TraceException("ModelBasics", this, ex);
                }
            }
            // Outgoing links and then shortcuts are handled only after the loop, because they rely
            // on the buffer's created ids for all copied elements.
            ProcessOutgoingLinks(buffer);
            ProcessShortcuts(buffer);
            return result.ToArray();
        }

        /// <summary>
        /// result is overwritten by each SetParticipant call, so it reflects only the last link
        /// whose copy exists, or true if none did.
        /// </summary>
        protected virtual Boolean ProcessOutgoingLinks(IClipboardBuffer buffer) {
            Boolean result = true;
            for (int index = 0; index < buffer.OutgoingLinkCount; index++) {
                int oldLinkId = buffer.getOutgoingLinkAt(index);
                int newLinkId = buffer.getCreatedId(oldLinkId);
                Entity oldLink = ModelSearchHelper.GetEntity(
                    ModelAccess.getInstance().findElement(oldLinkId));
                Entity newLink = ModelSearchHelper.GetEntity(
                    ModelAccess.getInstance().findElement(newLinkId));

                // The copied link's ends may still point at the originals, so only its
                // participants are reset.
                if (newLink != null) {
                    // Link was created with the rest of the copied entities.
                    // Link is still the same as after copy, and all we need to do is to set correct participants.
                    // All we're really doing here, is just jumping over the rest of the if and avoiding the
                    // creation of a duplicate link of exactly the same type.
                    result = SetParticipant(oldLink, newLink, buffer);
                } else {
                    // The original link's parent id is mapped through the buffer to find the
                    // parent of the copy.
                    int parentId = buffer.getCreatedId(oldLink.getParent().getUniqueName().getID());

                    // Both ids start at -1 and are filled by
                    // DMPerformerUtil.ResolveLinkParticipants from the old link, the new parent id
                    // and the buffer.
                    int clientId = -1;
                    int supplierId = -1;
                    int participant1Id = oldLink.Source.getUniqueName().getID();
                    int participant2Id = oldLink.Destination.getUniqueName().getID();

                    DMPerformerUtil.ResolveLinkParticipants(oldLink, parentId, ref clientId, ref supplierId, buffer);

                    // A new link is created only when both resolved ids differ from the original
                    // ends. For example, a client still equal to the original source means nothing
                    // is created.
                    if (clientId != participant1Id &&
                        supplierId != participant2Id) {
                        Entity client = ModelAccess.getInstance().findElement(clientId) as Entity;
                        Entity supplier = ModelAccess.getInstance().findElement(supplierId) as Entity;

                        Entity parent = ModelAccess.getInstance().findElement(parentId) as Entity;

                        Entity template = TemplateHelper.CreateTemplateForLink(client, supplier);

                        // The new link reuses the old link's registration class, with a template
                        // carrying the resolved client and supplier.
                        newLink = parent.createChildEntity(oldLink.getMetaInfo().TheRegistrationClass, template);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each shortcut whose origin was copied, meaning the buffer maps the origin to an id above
        /// -1, is rebound to the copy; other shortcuts stay as they are.
        /// </summary>
        protected virtual void ProcessShortcuts(IClipboardBuffer buffer) {
            for (int index = 0; index < buffer.ShortcutCount; index++) {
                int oldShortcutId = buffer.getShortcutAt(index);
                Reference oldShortcut = ModelAccess.getInstance().findElement(oldShortcutId) as Reference;
                int oldOriginId = oldShortcut.getEntity().getUniqueName().getID();
                int newOriginId = buffer.getCreatedId(oldOriginId);
                if (newOriginId > -1) {
                    RebindShortcut(oldShortcut, newOriginId, buffer);
                }
            }
        }

        /// <summary>
        /// Walks every reference under the placed top references. A link's points are adjusted only
        /// when both its source and destination were among them, so a link to an element outside
        /// the pasted set keeps its points.
        /// </summary>
        protected virtual void AdjustBoundsPoints(
            ArrayList topRefs, Entity template, Point basePoint) {
            Hashset links = new Hashset();
            Hashset visibleRefs = new Hashset();

            foreach (Reference topRef in topRefs) {
                CollectLinkRefs(topRef, links, visibleRefs);
            }

            foreach (Reference link in links) {
                if (visibleRefs.Contains(link.Source) &&
                    visibleRefs.Contains(link.Destination)) {
                    DMPerformerUtil.AdjustLinkPoints(link, template, basePoint);
                }
            }
        }

        /// <summary>
        /// Default false, so locations are set unless the template's "SkipLocation" says otherwise;
        /// subclasses can override this.
        /// </summary>
        protected virtual bool SkipSetLocation(Element[] elements) {
            return false;
        }

        /// <summary>
        /// Clears "bounds" on this reference's property references, then recurses into every child
        /// reference.
        /// </summary>
        private void ClearBoundsForPropertyReferences(Reference reference) {
            ReferenceEnumeration en = reference.propertyReferences();
            Reference propReference;
            while (en.hasMoreElements()) {
                propReference = (Reference) en.next();
                propReference.setPropertyValue("bounds", null);
            }
            en = reference.references();
            while (en.hasMoreElements()) {
                ClearBoundsForPropertyReferences(
                    (Reference) en.next());
            }
            return;
        }

        private void CollectLinkRefs(Reference reff, Hashset links, Hashset allRefs) {
            allRefs.Add(reff);
            if (LinkHelper.IsLink(reff)) {
                links.Add(reff);
            }
            // Children are walked only for initialized references, so uninitialized subtrees
            // contribute neither links nor visible references.
            if (reff.IsInitialized) {
                ReferenceEnumeration en = reff.references();
                while (en.hasMoreElements()) {
                    Reference subRef = (Reference)en.next();
                    CollectLinkRefs(subRef, links, allRefs);
                }
            }
        }

        /// <summary>
        /// Returns false only for a null link and otherwise true, since result is never changed. It
        /// resolves the expected client and supplier within the new link's parent and calls
        /// setParticipants only when they differ from the link's current ends. A veto is ignored.
        /// </summary>
        protected virtual bool SetParticipant(
            Entity oldLink, Entity newLink, IClipboardBuffer buffer) {

            Boolean result = true;
            if (oldLink == null || newLink == null) {
                return false;
            }
            int parentId = (newLink.getParent().getUniqueName().getID());

            int newClientId = -1;
            int newSupplierId = -1;
            int potentialClientId = -1;
            int potentialSupplierId = -1;

            DMPerformerUtil.ResolveLinkParticipants(oldLink, parentId, ref newClientId, ref newSupplierId, buffer);
            // Calls this class's overload, which reads the link's current ends and leaves an id at
            // -1 when that end is null.
            this.ResolveLinkParticipants(newLink, ref potentialClientId, ref potentialSupplierId);

            if (potentialClientId != newClientId ||
                potentialSupplierId != newSupplierId) {

                Entity client = ModelAccess.getInstance().findElement(newClientId) as Entity;
                Entity supplier = ModelAccess.getInstance().findElement(newSupplierId) as Entity;

                try {
                    ((Link) newLink).setParticipants(client, supplier);
                } catch (VetoException) {
                    ;
                }
            }
            return result;
        }

        protected virtual void ResolveLinkParticipants(
                     Entity link,
                     ref int clientId, ref int supplierId) {

            if (link.Source != null) {
                clientId = link.Source.getUniqueName().getID();
            }
            if (link.Destination != null) {
                supplierId = link.Destination.getUniqueName().getID();
            }
        }

        /// <summary>
        /// Adds a shortcut to the copied origin in the same parent collection and copies the design
        /// properties from the old shortcut. The old shortcut is deleted only afterwards, because
        /// its properties must be read first. Nothing happens if the new origin is not found.
        /// </summary>
        private void RebindShortcut(Reference shortcut, int newOriginId, IClipboardBuffer buffer) {
            Entity newOrigin = ModelAccess.getInstance().findElement(newOriginId) as Entity;
            if (newOrigin == null) {
                return;
            }
            ReferenceCollection parentReff = shortcut.getParentReference() as ReferenceCollection;

            Reference newShortcut = DMPerformerUtil.AddShortcut(parentReff, newOrigin);
            CopyDesignProperies(newShortcut, shortcut, buffer);
            shortcut.delete();
        }

        /// <summary>
        /// Finds a Package, or failing that a Project, for the container and that package's default
        /// class diagram, and stops if either is missing. For each source-code element, it gathers
        /// links lying directly on the element's design diagram whose source is the element or one
        /// of its descendants. Links not already on the default diagram are then moved there.
        /// </summary>
        private void MoveDesignLinks(Element[] elements, Entity container) {
            Entity packageContainer =
                    ModelSearchHelper.FindParentByMetaclass(container, "Package", true);
            if (packageContainer == null) {
                packageContainer =
                    ModelSearchHelper.FindParentByMetaclass(container, "Project", true);
            }
            if (packageContainer == null) {
                return;
            }
            ReferenceCollection defaultClassDiagramCont = ModelSearchHelper.FindDefaultClassDiagram(packageContainer);
            if (defaultClassDiagramCont == null) {
                return;
            }
            ArrayList links = new ArrayList();
            foreach (Element element in elements) {
                Entity entity = ModelSearchHelper.GetEntity(element);
                // The stored value is compared with "True" by string ==, so only that exact text
                // counts as source code.
                if (entity.getPropertyValue("$isSourceCode") == Boolean.TrueString) {
                    Entity dSDiagramEntity =
                        ModelSearchHelper.FindDiagramForEntity(entity);
                    Elrevia.Together.DesignModel.DSModel.IDSDiagram dsDiagram =
                        DMPerformerUtil.FindDSElement(dSDiagramEntity) as Elrevia.Together.DesignModel.DSModel.IDSDiagram;
                    if (dsDiagram != null) {
                        foreach (Elrevia.Together.DesignModel.DSModel.IDSDiagramElement child in dsDiagram.GetChildElements()) {
                            if (!child.IsLink) {
                                continue;
                            }
                            // Only links placed directly on the diagram are considered; links
                            // nested under other diagram elements are skipped.
                            if (child.Parent != null && child.Parent != dsDiagram) {
                                continue;
                            }
                            string sourceUin =
                                child.getSource();
                            if (sourceUin == entity.getUniqueName().getUin()) {
                                links.Add(child);
                                continue;
                            }
                            Element modelSource =
                                ModelAccess.getInstance().findElement(sourceUin);
                            if (modelSource != null) {
                                // Walks up the source's parent chain and matches by id, so a link
                                // from a member of the element is also gathered.
                                for (Entity parent = modelSource.getParent();
                                            parent != null; parent = parent.getParent()) {
                                    if (entity.getUniqueName().getID() == parent.getUniqueName().getID()) {
                                        links.Add(child);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Elrevia.Together.DesignModel.DSModel.IDSDiagram dsSourceDiagram =
                            DMPerformerUtil.FindDSElement(defaultClassDiagramCont) as Elrevia.Together.DesignModel.DSModel.IDSDiagram;
            if (dsSourceDiagram != null) {
                foreach (Elrevia.Together.DesignModel.DSModel.IDSDiagramElement link in links) {
                    if (link.Parent != dsSourceDiagram) {
                        Elrevia.Together.DesignModel.DSModel.DSUtils.Move.MoveElement(link, dsSourceDiagram, null, null, false);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Puts ReferenceCollection entities first, then source-code elements sorted by
        /// PositionComparer, then the rest in their original order. For example, [class A (source),
        /// diagram D, note N, class B (source)] becomes [D, A and B by position, N].
        /// </summary>
        private void SortElements(ref Element[] elements) {
            ArrayList allElements = new ArrayList();
            ArrayList sourceCode = new ArrayList();
            ArrayList diagrams = new ArrayList();

            for (int i = 0; i < elements.Length; i++) {
                Entity entity = ModelSearchHelper.GetEntity(elements[i]);
                if (entity is ReferenceCollection) {
                    diagrams.Add(elements[i]);
                }
                else if (entity.getUniqueName().getMetaclass() == "AssociationClassLinkAspect" || !entity.hasProperty("$isSourceCode")) {
                    allElements.Add(elements[i]);
                }
                else {
                    sourceCode.Add(elements[i]);
                }
            }
            sourceCode.Sort(new PositionComparer());
            // Both inserts go at index 0, so the diagrams, inserted last, end up ahead of the
            // source code.
            allElements.InsertRange(0, sourceCode);
            allElements.InsertRange(0, diagrams);

            elements = (Element[])allElements.ToArray(typeof(Element));

            return;
        }

        /// <summary>
        /// Copies every property value from oldRef onto newRef, ignoring vetoes. It then adds a
        /// child reference for each old child whose entity was copied and recurses into it. A child
        /// is dropped when its mapped id is -1 or the copy cannot be found.
        /// </summary>
        public static void CopyDesignProperies(Reference newRef, Reference oldRef, IClipboardBuffer buffer) {
            if (newRef == null || oldRef == null) {
                return;
            }
            PropertyEnumeration properties = oldRef.properties();
            Property prop;
            while (properties.hasMoreElements()) {
                prop = properties.next();
                try {
                    newRef.setPropertyValue(prop.getName(), prop.getValue());
                } catch (VetoException) {
                    ;
                }
            }

            ReferenceEnumeration refs = oldRef.references();
            while (refs.hasMoreElements()) {
                Reference oldSubRef = refs.next();
                int subOldId = oldSubRef.getEntity().getUniqueName().getID();
                int subNewId = buffer.getCreatedId(subOldId);
                if (subNewId > -1) {
                    Entity subEntity = ModelAccess.getInstance().findElement(subNewId) as Entity;
                    if (subEntity != null) {
                        try {
                            Reference subNewRef = newRef.addReference(subEntity, null) as Reference;
                            CopyDesignProperies(subNewRef, oldSubRef, buffer);
                        } catch (VetoException) {
                            ;
                        }
                    }
                }
            }
            return;
        }
    }
}
