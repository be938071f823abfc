/*
 * Pastes a namespace node by rebuilding its child namespace tree under the new namespace, copying
 * its diagrams and child entities into it, and recording old-to-new element ids in the clipboard
 * buffer. PostPasteElement drives the sequence. Child namespaces are created first so CopyDiagrams
 * can find matching packages to recurse into. FillBuffer then pairs children by rewriting uins
 * between the two namespaces, and dependency links are copied last because they read those id
 * pairs. Default diagrams are merged into the new namespace's existing default diagram, each
 * merged pair is collected in a shared table that drives the link copy, and moves run through the
 * base class with the policy service locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.SciService;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using Sci = Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    public class SciPasteNamespacePerformer : SciPasteNodePerformer
    {
        public SciPasteNamespacePerformer()
            : base()
        {
        }

        /// <summary>
        /// Rejects every move check for this node kind, whatever the element or target container.
        /// </summary>
        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            return false;
        }

        /// <summary>
        /// Runs the inherited move with the policy service's Locked flag set; the finally block
        /// clears the flag even when the move throws, so a failed move does not leave the service
        /// locked.
        /// </summary>
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
            UniqueNameDescriptor uin = null;

            var policyService = (SciPolicyService)ServiceProvider.Instance.GetService(typeof(SciPolicyService));
            policyService.Locked = true;
            try
            {
                uin = base.Move(element, ref container, template);
            }
            finally
            {
                policyService.Locked = false;
            }
            return uin;
        }

        /// <summary>
        /// Allows the paste only when the library and language checks pass, the package check
        /// accepts the namespace against the target's container, and the target can create a child
        /// of the same registration class as the copied namespace.
        /// </summary>
        protected override bool CanPaste(Element element, Entity container, Entity template)
        {
            var retVal = false;
            if (CheckForLibraryElement(element, container) && CheckForLanguages(element, container))
            {
                var containerID = ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass");
                var namespaceEntity = ModelSearchHelper.GetEntity(element);
                var parent = GetContainer(container);
                retVal = CheckPackages(namespaceEntity, parent) && ((Container)container).canCreateChildEntity(containerID, null);
            }

            return retVal;
        }

        /// <summary>
        /// defDiagrams maps each old default diagram to the new default diagram it was merged into;
        /// CopyDiagrams fills it and CopyDesignLinks reads its keys, so it must be complete before
        /// the links are copied.
        /// </summary>
        protected override void PostPasteElement(Element element, Entity newNamespace, Entity container, IClipboardBuffer buffer)
        {
            var defDiagrams = new Hashtable();
            var sciNs = SciHelper.FindSciElement(newNamespace) as Sci.SciNamespace;
            createChildNamespaces(sciNs, newNamespace);

            var oldNamespace = ModelSearchHelper.GetEntity(element);
            
            //create shallow copy (all child namespaces with all diagrams)
            CopyDiagrams(oldNamespace, newNamespace, buffer, defDiagrams);
            // Pairs the two namespaces themselves, so later lookups by the old namespace id
            // resolve to the new one.
            buffer.setCreatedId(oldNamespace.getUniqueName().getID(), newNamespace.getUniqueName().getID());
            
            // Pairs the children matched by uin, including the namespaces built from the Sci tree,
            // so the link copy that follows can resolve link ends inside them.
            FillBuffer(oldNamespace, newNamespace, buffer);

            //copy design model links
            CopyDesignLinks(buffer, defDiagrams);
        }
        /// <summary>
        /// Recursively mirrors a Sci namespace tree in the model. Each child Sci namespace gets a
        /// new model namespace whose template carries it as SciElement, and recursion descends only
        /// into children that were created, so a veto skips that child with its whole subtree.
        /// </summary>
        private void createChildNamespaces(Sci.SciNamespace sciNs, Entity modelNs)
        {
            foreach (Sci.SciNamespace childNs in sciNs.Namespaces)
            {
                Entity template = ModelAccess.getInstance().createEntityTemplate();
                template.setObjectPropertyValue("SciElement", childNs);
                const string containerID = "rc:Namespace";
                Entity newModelNs = null;
                try
                {
                    newModelNs = ((Container)modelNs).createChildEntity(containerID, template);
                }
                catch (VetoException)
                {
                }
                if (newModelNs != null)
                {
                    createChildNamespaces(childNs, newModelNs);
                }
            }
        }
        /// <summary>
        /// Copies dependency links only for old default diagrams recorded in the table; the values
        /// are not used here.
        /// </summary>
        protected void CopyDesignLinks(IClipboardBuffer buffer, Hashtable defDiagrams)
        {
            foreach (DictionaryEntry kvP in defDiagrams)
            {
                var oldDiagram = kvP.Key as ReferenceCollection;
                CopyDesingLinks(oldDiagram, buffer);
            }
        }
        /// <summary>
        /// Copies one namespace level in four passes over the old namespace: interaction diagrams,
        /// then child entities not marked as source code, then the remaining diagrams, then a
        /// recursion into each child package that has a matching new namespace. Each pass skips
        /// elements that already have a created id above zero in the buffer, so nothing copied
        /// earlier is copied twice.
        /// </summary>
        private void CopyDiagrams(Entity oldNamespace, Entity newNamespace, IClipboardBuffer buffer, Hashtable defDiagrams)
        {
            // diagrams and diagramEnum are the same enumerator, so the Reset before the third pass
            // rewinds the one both diagram loops read.
            var diagramEnum = ((Container)oldNamespace).childReferenceCollections();
            var diagrams = diagramEnum;
            while (diagrams.hasMoreElements())
            {
                var ch = diagrams.next();
                if (ch.getUniqueName().getMetaclass() == "Interaction Diagram" && buffer.getCreatedId(ch.getUniqueName().getID()) <= 0)
                {
                    try
                    {
                        // A vetoed copy is skipped and the pass goes on with the next element.
                        ModelAccess.getInstance().getCopyHelper().CopyTo(ch, newNamespace, buffer, null);
                    }
                    catch (VetoException)
                    {
                    }
                }
            }

            var entityEnum = ((Container)oldNamespace).childEntities();
            while (entityEnum.hasMoreElements())
            {
                var ch = entityEnum.next();
                // Only the presence of $isSourceCode is tested, so an entity carrying it is left
                // out whatever its value.
                if (buffer.getCreatedId(ch.getUniqueName().getID()) <= 0 && !ch.hasProperty("$isSourceCode") )
                {
                    try
                    {
                        ModelAccess.getInstance().getCopyHelper().CopyTo(ch, newNamespace, buffer, null);
                    }
                    catch (VetoException)
                    {
                    }
                }
            }

            diagramEnum.Reset();
            while (diagrams.hasMoreElements())
            {
                var ch = diagrams.next();
                if (ch.getUniqueName().getMetaclass() != "Interaction Diagram" && buffer.getCreatedId(ch.getUniqueName().getID()) <= 0)
                {
                    // A default diagram is not copied; its contents are merged into the default
                    // diagram that already exists in the new namespace.
                    if (Boolean.TrueString == ch.getPropertyValue("$defaultDiagram"))
                    {
                        CopyDefaultDiagrams(ch, newNamespace, buffer, defDiagrams);
                    }
                    else
                    {
                        try
                        {
                            ModelAccess.getInstance().getCopyHelper().CopyTo(ch, newNamespace, buffer, null);
                        }
                        catch (VetoException)
                        {
                        }
                    }
                }
            }

            // Runs after every copy at this level, so the new namespace holds its children when
            // GetChildNamespace searches it; old packages without a match are not descended into.
            var oldEntityEnum = ((Container)oldNamespace).childEntities();
            while (oldEntityEnum.hasMoreElements())
            {
                var oldChild = oldEntityEnum.next();
                var metaClass = oldChild.getUniqueName().getMetaclass();
                if (metaClass == "Package")
                {
                    var newChild = GetChildNamespace(newNamespace, oldChild);
                    if (newChild != null)
                    {
                        CopyDiagrams(oldChild, newChild, buffer, defDiagrams);
                    }
                }
            }
        }
        /// <summary>
        /// Finds the new package matching an old one, first by equal $name among the package
        /// children of parentNamespace. If none matches, it compares the old package's
        /// $qualified_name with the namespace_origin_qn user data of each new package's Sci
        /// element. The first match in enumeration order wins, and null is returned when neither
        /// search finds one.
        /// </summary>
        private Entity GetChildNamespace(Entity parentNamespace, Entity oldNamespace)
        {
            Entity retVal = null;
            string oldName = oldNamespace.getPropertyValue("$name");
            var newEnum = ((Container)parentNamespace).childEntities();
            while (newEnum.hasMoreElements())
            {
                var newChild = newEnum.next();
                var metaClass = newChild.getUniqueName().getMetaclass();
                if (metaClass == "Package")
                {
                    string newName = newChild.getPropertyValue("$name");
                    if (oldName == newName)
                    {
                        retVal = newChild;
                        break;
                    }
                }
            }
            if (retVal == null)
            {
                string oldQualifiedName = oldNamespace.getPropertyValue("$qualified_name");
                var newEnum2 = ((Container)parentNamespace).childEntities();
                while (newEnum2.hasMoreElements())
                {
                    var newChild = newEnum2.next();
                    var metaClass = newChild.getUniqueName().getMetaclass();
                    if (metaClass == "Package")
                    {
                        var nsSci = SciHelper.FindSciElement(newChild);
                        if (nsSci != null)
                        {
                            var origQualifiedName = nsSci.UserData["namespace_origin_qn"] as string;
                            if (oldQualifiedName == origQualifiedName)
                            {
                                retVal = newChild;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Merges an old default diagram into the first diagram of newNamespace marked
        /// $defaultDiagram. If there is none, nothing is copied or recorded, so the pair is absent
        /// from defDiagrams and its links are not copied later.
        /// </summary>
        private void CopyDefaultDiagrams(ReferenceCollection oldDefaultDiagram, Entity newNamespace, IClipboardBuffer buffer, Hashtable defDiagrams)
        {
            
            ReferenceCollection newDefaultDiagram = null;
            var oldNamespace = oldDefaultDiagram.getParent();
            var newEnum = ((Container)newNamespace).childReferenceCollections();
            while (newEnum.hasMoreElements())
            {
                var newDiag = newEnum.next();
                if (Boolean.TrueString == newDiag.getPropertyValue("$defaultDiagram"))
                {
                    newDefaultDiagram = newDiag;
                    break;
                }
            }
            if (newDefaultDiagram == null) return;

            defDiagrams[oldDefaultDiagram] = newDefaultDiagram;
            DMPerformerUtil.CopyMainProperies(newDefaultDiagram, oldDefaultDiagram, true);
            // New references are indexed two ways: package references by the package's $name, all
            // others by the uin of the entity they show; a later reference with the same key
            // replaces an earlier one.
            var refsNew = new Hashtable();
            var packageReferences = new Hashtable();
            var refsNewEnum = ((Reference)newDefaultDiagram).references();
            while (refsNewEnum.hasMoreElements())
            {
                var reference = refsNewEnum.next();
                var uin = reference.getUniqueName().getUin();
                if (reference.getUniqueName().getMetaclass() == "Package")
                {
                    var name = reference.getEntity().getPropertyValue("$name");
                    packageReferences[name] = reference;
                }
                else
                {
                    var referenceUin = reference.getEntity().getUniqueName().getUin();
                    refsNew[referenceUin] = reference;
                }
            }

            // Each old reference takes the first case that applies: its entity's uin converts into
            // the new namespace, a non-imported package is matched by name, the entity is a direct
            // child of the old namespace, or the reference is imported and gets a shortcut.
            var refsOldEnum = ((Reference)oldDefaultDiagram).references();
            while (refsOldEnum.hasMoreElements())
            {
                var oldReference = refsOldEnum.next();
                var uin = oldReference.getUniqueName().getUin();
                var refUin = oldReference.getEntity().getUniqueName().getUin();
                var newUin = ConvertUin(refUin, oldNamespace, newNamespace);
                // A converted uin with no reference on the new diagram ends handling of that
                // reference; it does not fall through to the later cases.
                if (newUin != null)
                {
                    var newReference = refsNew[newUin] as Reference;
                    if (newReference != null)
                    {
                        buffer.setCreatedId(oldReference.getEntity().getUniqueName().getID(), newReference.getEntity().getUniqueName().getID());
                        DMPerformerUtil.CopyDesignProperies(newReference, oldReference);
                    }
                }
                else if (oldReference.getUniqueName().getMetaclass() == "Package" && Boolean.TrueString != oldReference.getPropertyValue("$imported"))
                {
                    var name = oldReference.getEntity().getPropertyValue("$name");
                    var pkgReference = packageReferences[name] as Reference;
                    // When no package reference has the old name, the name of the new package
                    // found by GetChildNamespace is tried instead.
                    if (pkgReference == null)
                    {
                        var childNamespace = GetChildNamespace(newDefaultDiagram.getParent(), oldReference.getEntity());
                        if (childNamespace != null)
                        {
                            name = childNamespace.getPropertyValue("$name");
                            pkgReference = packageReferences[name] as Reference;
                        }
                    }
                    if (pkgReference != null)
                    {
                        buffer.setCreatedId(oldReference.getEntity().getUniqueName().getID(), pkgReference.getEntity().getUniqueName().getID());
                        DMPerformerUtil.CopyDesignProperies(pkgReference, oldReference);
                    }
                }
                else
                {
                    var refEnt = oldReference.getEntity();
                    // Only entities that are direct children of the old namespace are copied onto
                    // the new diagram; entities from elsewhere are handled only when the reference
                    // is marked $imported.
                    if (refEnt.getParent() == oldDefaultDiagram.getParent())
                    {
                        var newRefUin = buffer.getCreatedId(refEnt.getUniqueName().getID());
                        var newDiagram = ModelAccess.getInstance().findElement(newRefUin) as Entity;
                        // With no copy recorded for the entity, the old reference is copied onto
                        // the new diagram with a template whose ParentReference is that diagram;
                        // otherwise the existing copy is added and its design properties are
                        // copied recursively.
                        if (newDiagram == null)
                        {
                            var template = ModelAccess.getInstance().createEntityTemplate();
                            template.setObjectPropertyValue("ParentReference", newDefaultDiagram);
                            try
                            {
                                ModelAccess.getInstance().getCopyHelper().CopyTo(oldReference, newDefaultDiagram, buffer, template);
                            }
                            catch (VetoException)
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                var newDiagRef = ((Reference)newDefaultDiagram).addReference(newDiagram, null);
                                if (newDiagRef != null)
                                {
                                    DMPerformerUtil.CopyDesignProperiesRecursively(newDiagRef, oldReference, buffer);
                                }
                            }
                            catch (VetoException)
                            {
                            }
                        }
                    }
                    else if (Boolean.TrueString.Equals(oldReference.getPropertyValue("$imported")))
                    {
                        // The imported entity is not copied; a shortcut to the original is added
                        // and registered in the buffer.
                        var newShortcut = DMPerformerUtil.AddShortcut(newDefaultDiagram, oldReference.getEntity());
                        DMPerformerUtil.CopyShortcutProperies(newShortcut, oldReference, true);
                        buffer.addShortcut(newShortcut.getUniqueName().getID());
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites a uin from one namespace's project and package to another's, returning null
        /// when the uin does not match or the regex throws. The pattern keeps a prefix ending in
        /// ':src:', then expects the source project name, a colon and the source $Package value,
        /// and keeps the rest as suffix. For example, with ProjA and pkg1 mapped to ProjB and pkg2,
        /// 'm:src:ProjA:pkg1:Foo' becomes 'm:src:ProjB:pkg2:Foo'.
        /// </summary>
        private string ConvertUin(string uin, Entity namespaceFrom, Entity namespaceTo)
        {
            string result = null;
            var packageNameFrom = namespaceFrom.getPropertyValue("$Package");
            var projectFrom = ModelSearchHelper.FindParentByMetaclass(namespaceFrom, "Project", true);
            var projectNameFrom = projectFrom.getPropertyValue("$name");

            var projectTo = ModelSearchHelper.FindParentByMetaclass(namespaceTo, "Project", true);
            var projectNameTo = projectTo.getPropertyValue("$name");
            var packageNameTo = namespaceTo.getPropertyValue("$Package");

            string pattern = @"(?<prefix>(.*:src:))" + projectNameFrom + @":(?<namespacePart>(" + packageNameFrom + "))(?<suffix>(.*))";
            try
            {
                Regex re = new Regex(pattern);
                Match m = re.Match(uin);
                if (m.Success)
                {
                    result = m.Result(@"${prefix}") + projectNameTo + ":" + packageNameTo + m.Result(@"${suffix}");
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
        /// <summary>
        /// Pairs the children of two namespaces whose uins differ only in project and package. Each
        /// new child's uin is converted back and looked up among the old children, and matched
        /// packages are paired recursively. Children with no match get no pair.
        /// </summary>
        private void FillBuffer(Entity oldNamespace, Entity newNamespace, IClipboardBuffer buffer)
        {
            var refsOld = new Hashtable();
            var oldEnum = ((Container) oldNamespace).childEntities();
            while (oldEnum.hasMoreElements())
            {
                var entity = oldEnum.next();
                var uin = entity.getUniqueName().getUin();
                refsOld[uin] = entity;
            }
            var newEnum = ((Container) newNamespace).childEntities();
            while (newEnum.hasMoreElements())
            {
                var newEntity = newEnum.next();
                string currentUin = newEntity.getUniqueName().getUin();
                // Conversion runs from new to old, the reverse of CopyDefaultDiagrams, because the
                // old children are the ones indexed by uin.
                string refUin = ConvertUin(currentUin, newNamespace, oldNamespace);
                if (refUin != null)
                {
                    var oldEntity = refsOld[refUin] as Entity;
                    if (oldEntity != null)
                    {
                        buffer.setCreatedId(oldEntity.getUniqueName().getID(), newEntity.getUniqueName().getID());
                    }
                    if (newEntity.getUniqueName().getMetaclass() == "Package" && oldEntity != null)
                    {
                        FillBuffer(oldEntity, newEntity, buffer);
                    }
                }
            }
        }
        /// <summary>
        /// Re-creates, between the copies, each dependency link drawn on an old diagram's
        /// design-model view; a diagram with no such view is skipped.
        /// </summary>
        private void CopyDesingLinks(ReferenceCollection oldRc, IClipboardBuffer buffer)
        {
            var @namespace = DMPerformerUtil.FindDSElement(oldRc) as IDSDiagram;
            if (@namespace == null) return;
            #region Copy links
            foreach (IDSDiagramElement dsElement in @namespace.GetChildElements())
            {
                // Only links sitting directly on the diagram, or with no parent, are considered.
                if (dsElement == null || !dsElement.IsLink ||
                    (dsElement.Parent != @namespace && dsElement.Parent != null)) continue;
                Entity modelElement = ModelAccess.getInstance().findElement(dsElement.Id) as Entity;
                if (modelElement == null || modelElement.getUniqueName().getMetaclass() != "Dependency Link") continue;

                Element source = ((Link)modelElement).Source;
                Element destination = ((Link)modelElement).Destination;

                // A source with no created copy keeps whatever id the buffer returns. A
                // destination with none falls back to its original id, so links from copied
                // elements to outside elements still reach the original target.
                int createdSourceId = -1;
                int createdDestinationId = -1;
                if (source != null)
                {
                    var sourceId = source.getUniqueName().getID();
                    var createdId = buffer.getCreatedId(sourceId);
                    createdSourceId = createdId;
                }
                if (destination != null)
                {
                    var destinationId = destination.getUniqueName().getID();
                    var createdId = buffer.getCreatedId(destinationId);
                    createdDestinationId = (createdId > -1) ? createdId : destinationId;
                }

                Entity creator = ModelAccess.getInstance().findElement(createdSourceId) as Entity;
                Entity target = ModelAccess.getInstance().findElement(createdDestinationId) as Entity;

                // The link is created as a child of the source copy, using a template set up for
                // both ends; a veto leaves it uncreated and unrecorded.
                if (creator != null && target != null)
                {
                    Entity sourceEntity = creator;
                    Entity copyEntityTemplate = ModelAccess.getInstance().createEntityTemplate();
                    TemplateHelper.CreateTemplateForLink(ref copyEntityTemplate, creator, target);
                    Entity dependencyLink = null;
                    try
                    {
                        dependencyLink = ((Container)sourceEntity).createChildEntity("rc:design:DependencyLink", copyEntityTemplate);
                    }
                    catch (VetoException)
                    {
                    }
                    if (dependencyLink != null)
                    {
                        DMPerformerUtil.CopyMainProperies(dependencyLink, modelElement);
                        // The original link is registered as outgoing and paired with its copy, so
                        // the buffer knows it was handled.
                        buffer.addOutgoingLink(modelElement.getUniqueName().getID());
                        buffer.setCreatedId(modelElement.getUniqueName().getID(), dependencyLink.getUniqueName().getID());
                    }
                }
            } 
            #endregion
        }
    }
}
