/*
 * Maps model elements onto the nodes of an ElementTreeView and keeps that tree in step as elements
 * are added, removed or updated. BuildTree clears the view and the id-to-node table, then adds one
 * top-level node for each live id in myRoots. Deeper levels load lazily: addNode puts a
 * placeholder child under any node that may have content, and ExploreNode later replaces it with
 * real child nodes taken from getNodeContent. Which children appear is decided by
 * IsElementVisible, which subclasses can override along with the root and child creation hooks.
 * Progress indicator state is shared through a lazily created static ProgressHelper.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
    public class ElementTreeModel : ITreeModel, INodeUIProvider
    {
        /// <summary>
        /// Per-exploration progress state. referenceCollectionContent resets both fields to 0, and
        /// a refsInitDelta of 0 tells referenceUpdated that its step size has not been computed
        /// yet.
        /// </summary>
        private double refsInitDelta;
        private double currentProgress;

        /// <summary>
        /// The tree must be set here or through the Tree setter before any method runs, since
        /// almost every method reads Tree.
        /// </summary>
        public ElementTreeModel(ElementTreeView tree)
        {
            myTree = tree;
        }

        /// <summary>
        /// Leaves myTree null, so a subclass using this constructor must assign Tree before
        /// building or querying nodes.
        /// </summary>
        protected ElementTreeModel()
        {
        }

        public IModelTreeNode GetNode(int elementId)
        {
            // Yields null both for an id with no entry, because the Hashtable indexer returns null
            // for a missing key, and for an entry that is not a ModelTreeNode.
            return myNodes[elementId] as ModelTreeNode;
        }

        /// <summary>
        /// Adds a node to the Tree.
        /// </summary>
        public void AddNode(int elementId)
        {
            // An id is never given a second node, so repeated add notifications for the same
            // element are ignored.
            if (myNodes.ContainsKey(elementId))
            {
                return;
            }
            Element element = ModelAccess.getInstance().findElement(elementId);
            if (null == element || element.isDeleted())
            {
                return;
            }
            // Elements with no parent can never be placed, so they get no node at all.
            Element parent = TreeUtils.GetParent(element);
            if (null == parent)
            {
                return;
            }
            int parentId = parent.getUniqueName().getID();
            ModelTreeNode parentNode = GetNode(parentId) as ModelTreeNode;
            // A child node is added only under a parent that is already explored. An unexplored
            // parent still holds its placeholder, and it will list this element later when
            // ExploreNode reads its content.
            if (null != parentNode && parentNode.Explored && CanCreateChildNodeForElement(parentNode, element))
            {
                ModelTreeNode node = CreateModelTreeNode(element);
                addNode(parentNode.Nodes, node);
                Tree.MarkForResort(parentNode);
                return;
            }
            // When the parent is the Model element itself, the element becomes a top-level node,
            // and subclasses are told through afterRootElementAdded. The id is not added to
            // myRoots here, so a later BuildTree only keeps it if myRoots already holds it.
            if ("Model" == parent.getUniqueName().getMetaclass() && CanCreateRootNodeForElement(element))
            {
                ModelTreeNode node = CreateModelTreeNode(element);
                addNode(Tree.Nodes, node);
                Tree.MarkForResort(null);
                afterRootElementAdded(elementId);
            }
        }


        /// <summary>
        /// Remove node matching element id.
        /// </summary>
        public void RemoveNode(int elementId)
        {
            ModelTreeNode node = GetNode(elementId) as ModelTreeNode;
            if (node == null)
            {
                return;
            }
            // Root status is read before node.Remove(), because a detached node no longer has a
            // parent.
            bool isRoot = null == node.Parent;

            // The id leaves the selection while GetNode can still resolve it, since
            // TreeSelection.RemoveSelection looks the node up through this model.
            Tree.Selection.RemoveSelection(node.ElementId);

            myNodes.Remove(node.ElementId);
            node.Remove();

            if (isRoot)
            {
                afterRootElementRemoved(elementId);
            }
        }

        /// <summary>
        /// Update attributes of node matching element id.
        /// Currently displayed text is updated to new name, icon is updated, etc.
        /// </summary>
        public void UpdateNode(int elementId)
        {
            ModelTreeNode nodeToUpdate = GetNode(elementId) as ModelTreeNode;
            if (null != nodeToUpdate)
            {
                // SetTreeNodeProperties reports whether the node's sort position may have changed.
                // For a top-level node, Parent is null, which marks the whole tree for resorting,
                // as in MarkForResort(null).
                bool resort = nodeToUpdate.SetTreeNodeProperties();
                if (resort)
                {
                    Tree.MarkForResort(nodeToUpdate.Parent);
                }
            }
        }

        /// <summary>
        /// Return array containing all the root elements of this tree model.
        /// </summary>
        public virtual IIdCollection GetRootElementIds()
        {
            // Wraps myRoots in a new IdCollection on every call.
            return new IdCollection(myRoots);
        }

        /// <summary>
        /// Builds fresh nodes for the live root ids and skips ids that are missing or deleted. The
        /// nodes are not entered into myNodes until they pass through addNode, as BuildTree does.
        /// </summary>
        internal virtual ICollection GetRootElementNodes()
        {
            ArrayList list = new ArrayList();
            foreach (int id in GetRootElementIds())
            {
                Element element = ModelAccess.getInstance().findElement(id);
                if (null != element && !element.isDeleted())
                {
                    ModelTreeNode node = CreateModelTreeNode(element);
                    list.Add(node);
                }
            }
            return list;
        }

        public virtual void RemoveRoot(int root)
        {
            if (myRoots.Contains(root))
            {
                myRoots.Remove(root);
            }
        }

        /// <summary>
        /// Changing the root set does not touch the view. It only takes effect at the next
        /// BuildTree.
        /// </summary>
        public virtual void AddRoot(int root)
        {
            myRoots.Add(root);
        }

        public virtual void ClearRoots()
        {
            myRoots.Clear();
        }

        /// <summary>
        /// By default any element under the Model may become a top-level node. Subclasses can
        /// narrow this.
        /// </summary>
        internal virtual bool CanCreateRootNodeForElement(Element element)
        {
            return true;
        }

        /// <summary>
        /// By default a child node is allowed exactly when IsElementVisible accepts the element.
        /// This hook is also used to filter content in referenceContent and entityContent.
        /// </summary>
        internal virtual bool CanCreateChildNodeForElement(ModelTreeNode parentNode, Element element)
        {
            return IsElementVisible(element);
        }

        public virtual bool IsElementVisible(Element element)
        {
            // The checks run in order, and the first failing one hides the element. Missing or
            // deleted elements, and elements with no parent, are never shown.
            if (null == element || element.isDeleted())
            {
                return false;
            }
            Element parent = TreeUtils.GetParent(element);
            if (null == parent)
            {
                return false;
            }

            // Nothing below a link is shown.
            if (LinkHelper.IsLink(parent))
            {
                return false;
            }

            // With ShowLinks off, links themselves and association-class link aspects are hidden
            // as well.
            if (!Tree.ShowLinks)
            {
                if (LinkHelper.IsLink(element) || "AssociationClassLinkAspect" == element.getUniqueName().getMetaclass())
                {
                    return false;
                }
            }

            Entity entity = ModelSearchHelper.GetEntity(element);
            if (null == entity)
            {
                return false;
            }
            MetaInfo mi = MetaInfoUtils.GetMetaInfo(entity);
            // Elements whose entity has no meta info, or whose meta info is marked internal, are
            // hidden.
            if (null == mi || mi.IsInternal)
            {
                return false;
            }
            // Entities sitting directly under a ReferenceCollection are hidden. There, only the
            // references to them can appear.
            if (parent is ReferenceCollection && element is Entity)
            {
                return false;
            }

            // Plain references, as opposed to reference collections, appear only while the view
            // shows diagram content.
            if (element is Reference && !(element is ReferenceCollection) && !Tree.ShowDiagramContent)
            {
                return false;
            }

            // A Constraint is shown only when its entity's parent has the meta type mt:Project,
            // mt:design:Namespace or mt:Namespace. Any other owner hides it.
            if ("Constraint" == element.getMetaInfo().TheMetaclass)
            {
                String parentMetaType = ((Element)((Element)entity).getParent()).getMetaInfo().TheMetaType;
                if (("mt:Project" != parentMetaType) && ("mt:design:Namespace" != parentMetaType) && ("mt:Namespace" != parentMetaType))
                {
                    return false;
                }
            }

            // In object mode, a reference collection that carries a $defaultDiagram property is
            // hidden.
            if (ModelViewType.ObjectMode == Tree.ViewType && entity is ReferenceCollection && ((PropertyMap)entity).hasProperty("$defaultDiagram"))
            {
                return false;
            }

            // In model view, an element whose parent is a Package or Project is shown only if its
            // metaclass is one of the six listed. For example, a Class under a Package stays,
            // while any other metaclass under a Package is hidden. Elements under other parents
            // pass.
            if (ModelViewType.ModelView == Tree.ViewType && !(entity is ReferenceCollection))
            {
                String elPath = parent.getUniqueName().getMetaclass();
                switch (mi.TheMetaclass)
                {
                    case "Class":
                    case "Interface":
                    case "AssociationClass":
                    case "Package":
                    case "Class20":
                    case "Interface20":
                        break;
                    default:
                        if (elPath == "Package" || elPath == "Project")
                        {
                            return false;
                        }
                        break;
                }

            }

            // The last gate applies to reference collections only. They are shown when the license
            // manager allows the class named by their $registrationClass property.
            return entity != null && (!(entity is ReferenceCollection) || LicenseManagerAccess.LicenseManager.IsDiagramAllowed(((PropertyMap)entity).getPropertyValue("$registrationClass")));
        }

        public virtual String GetNodeText(IModelTreeNode node)
        {
            String nodeText = null;
            Entity entity = node.ModelElementAsEntity;
            if (null != entity)
            {
                // The label is the entity's $name property. The result is null when the node has
                // no entity.
                nodeText = ((PropertyMap)entity).getPropertyValue("$name");
            }
            return nodeText;
        }

        public virtual IResourceData GetNodeImageData(IModelTreeNode node)
        {
            IResourceData resData = null;
            Element element = node.ModelElement;
            if (null != element)
            {
                // The base icon comes from the "GreenSmall" image resource for the element. The
                // result stays null if there is no element or no resource.
                resData = ResourcesAccess.ResManager.GetImageResourceData("GreenSmall", node.ModelElement);
                if (null != resData)
                {
                    // A reference whose parent is a ReferenceCollection and which carries
                    // $imported gets its icon wrapped with a shortcut overlay.
                    if (element is Reference && (element as Reference).getParentReference() is ReferenceCollection
                        && ((PropertyMap)element).hasProperty("$imported"))
                    {
                        resData = new ShortcutImageData(resData);
                    }
                }
            }
            return resData;
        }

        public void BuildTree()
        {
            // Everything is reset together. The view's nodes and the id table are cleared, so no
            // stale id keeps pointing at a node that has been discarded.
            Tree.Nodes.Clear();
            myNodes.Clear();
            Tree.MarkForResort(null);
            foreach (ModelTreeNode node in GetRootElementNodes())
            {
                addNode(Tree.Nodes, node);
            }
        }


        internal void ExploreNode(ModelTreeNode node, bool bExpand)
        {
            if (null == node || null == node.ModelElement)
            {
                return;
            }

            // The enumerator is filled only when content exists. Explored is set only in that
            // case, so a node with null content can be explored again later.
            CompositeEnumerator content = new CompositeEnumerator();

            Enumeration enumeration = getNodeContent(node);
            if (null != enumeration)
            {
                content.AddEnumerator(new IEnumeratorAdapter(enumeration));
                // Clearing removes the placeholder and any older children. addNode then overwrites
                // the myNodes entries for ids that come back.
                node.Nodes.Clear();
                content.Reset();
                while (content.MoveNext())
                {
                    Element cElement = content.Current as Element;
                    // Deleted elements are skipped again here, because content may change between
                    // the placeholder check and exploration.
                    if (!cElement.isDeleted())
                    {
                        ModelTreeNode cElNode = CreateModelTreeNode(cElement);
                        addNode(node.Nodes, cElNode);
                        Tree.MarkForResort(node);
                    }
                }
                node.Explored = true;
            }
            // Expanding does not depend on exploring: a node whose content was null is still
            // expanded when asked.
            if (bExpand)
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Returning true makes addNode give the node a placeholder without counting its content.
        /// The Model element always skips counting. Operation and Operation20 are always counted.
        /// Any other element skips counting when its meta info declares child nodes: with
        /// ChildNodes.Length 2 it skips, with 0 it counts.
        /// </summary>
        protected virtual bool IsContentCountingSkipped(Element element)
        {
            MetaInfo metaInfo = element.getMetaInfo();
            if (@"Model" == metaInfo.TheMetaclass)
            {
                return true;
            }
            if (@"Operation" == metaInfo.TheMetaclass || @"Operation20" == metaInfo.TheMetaclass)
            {
                return false;
            }
            return 0 < metaInfo.ChildNodes.Length;
        }


        internal void addNode(System.Windows.Forms.TreeNodeCollection nodes, ModelTreeNode childNode)
        {
            // The node is registered before anything else, replacing any earlier node stored under
            // the same id.
            myNodes[childNode.ElementId] = childNode;
            nodes.Add(childNode);
            var skipChildrenCountCheck = false;
            var hasContent = false;
            if (IsContentCountingSkipped(childNode.ModelElement))
            {
                skipChildrenCountCheck = true;
            }
            else
            {
                // Counting content calls getNodeContent, which for a reference collection also
                // runs the progress indicator and filters every reference for visibility.
                Enumeration childrenCountEnum = getNodeContent(childNode);
                hasContent = (null != childrenCountEnum) ? childrenCountEnum.getCount() > 0 : false;
            }
            if (skipChildrenCountCheck || hasContent)
            {
                // must add a dummy node to make sure the lazy loading happens only when needed (IncludeChild provider call 
                // fires only from the children of a model tree node)
                var dummyNode = new System.Windows.Forms.TreeNode(ResourcesAccess.ResManager.CoreResourceProvider().GetString("ModelTree.Loading"));
                // The placeholder uses image index 1 both when selected and when not.
                dummyNode.SelectedImageIndex = 1;
                dummyNode.ImageIndex = 1;
                childNode.Nodes.Add(dummyNode);
            }
        }

        /// <summary>
        /// The new node is not registered here. Callers must pass it through addNode for GetNode to
        /// find it.
        /// </summary>
        internal ModelTreeNode CreateModelTreeNode(Element element)
        {
            return new ModelTreeNode(element, Tree, this);
        }


        /// <summary>
        /// Returns -1 when the element has no parent.
        /// </summary>
        private int getParentId(Element child)
        {
            Element parentElement = TreeUtils.GetParent(child);
            if (null != parentElement)
            {
                return parentElement.getUniqueName().getID();
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 when the id does not resolve to a live element, and also when the element has
        /// no parent.
        /// </summary>
        private int getParentId(int elementId)
        {
            int parentElementId = -1;
            Element element = ModelAccess.getInstance().findElement(elementId);
            if (null != element && !element.isDeleted())
            {
                parentElementId = getParentId(element);
            }
            return parentElementId;
        }

        protected internal ElementTreeView Tree
        {
            get
            {
                return myTree;
            }
            set
            {
                myTree = value;
            }
        }

        /// <summary>
        /// Empty hook, called after a top-level node has been removed.
        /// </summary>
        protected virtual void afterRootElementRemoved(int elementId)
        {
        }

        /// <summary>
        /// Empty hook, called after AddNode has placed a new top-level node.
        /// </summary>
        protected virtual void afterRootElementAdded(int elementId)
        {
        }


        protected virtual Enumeration getNodeContent(IModelTreeNode node)
        {
            Enumeration enumeration = null;
            Element element = node.ModelElement;
            ModelTreeNode modelTreeNode = node as ModelTreeNode;
            // When children are hidden, an empty entity enumeration is returned. Its count of 0
            // means addNode adds no placeholder, unless counting is skipped.
            if (showElementChildren(element))
            {
                // ReferenceCollection is tested first, so it takes the collection path rather than
                // the plain Reference path.
                if (element is ReferenceCollection)
                {
                    ReferenceCollection rc = element as ReferenceCollection;
                    enumeration = referenceCollectionContent(rc, modelTreeNode);
                }
                else if (element is Reference)
                {
                    Reference reference = element as Reference;
                    enumeration = referenceContent(reference, modelTreeNode);
                }
                else if (element is Entity)
                {
                    Entity entity = element as Entity;
                    enumeration = entityContent(entity, modelTreeNode);
                }
            }
            else
            {
                enumeration = EnumerationConverter.CreateEntityEnumeration(new ArrayList());
            }
            return enumeration;
        }

        private bool showElementChildren(Element element)
        {
            // Links never show children. Plain references show them only while the view shows
            // diagram content. Other entities always show them.
            bool showChildren = false;
            if (!LinkHelper.IsLink(element))
            {
                if (element is Reference && !(element is ReferenceCollection))
                {
                    showChildren = Tree.ShowDiagramContent;
                }
                else if (element is Entity)
                {
                    showChildren = true;
                }
            }
            return showChildren;
        }

        private Enumeration referenceContent(Reference aRef, ModelTreeNode node)
        {
            Enumeration result;
            ArrayList list = new ArrayList();
            // Only references that are not deleted and that pass CanCreateChildNodeForElement are
            // kept, in the order the model enumerates them.
            ReferenceEnumeration rEnum = aRef.references();
            while (rEnum.hasMoreElements())
            {
                Reference r = rEnum.next();
                if (!r.isDeleted() && CanCreateChildNodeForElement(node, r))
                {
                    list.Add(r);
                }
            }
            result = EnumerationConverter.CreateReferenceEnumeration(list);
            return result;
        }

        private Enumeration entityContent(Entity entity, ModelTreeNode node)
        {
            Enumeration result;
            ArrayList list = new ArrayList();
            // Same filter as referenceContent, applied to the entity's child entities.
            EntityEnumeration eEnum = entity.children();
            while (eEnum.hasMoreElements())
            {
                Entity child = eEnum.next();
                if (!child.isDeleted() && CanCreateChildNodeForElement(node, child))
                {
                    list.Add(child);
                }
            }
            result = EnumerationConverter.CreateEntityEnumeration(list);
            return result;
        }

        private Enumeration referenceCollectionContent(ReferenceCollection rc, ModelTreeNode node)
        {
            IIdeProgress indicator = null;
            try
            {
                // Step state is reset so the first referenceUpdated call recomputes its increment.
                currentProgress = 0;
                refsInitDelta = 0;
                // The indicator is set to START_PROGRESS_VALUE, then END_PROGRESS_VALUE, then
                // stopped in finally, and the helper drops its reference. Indicator errors are
                // traced and swallowed, so the content below is still produced.
                indicator = ProgressHelper.Instance.CreateIndicator(rc);
                indicator.SetProgress(START_PROGRESS_VALUE, null);
                indicator.SetProgress(END_PROGRESS_VALUE, null);
            }
            catch (Exception ex)
            {
                DebugMonitor.TraceException(this, ex);
            }
            finally
            {
                if (null != indicator)
                {
                    indicator.Stop();
                    ProgressHelper.Instance.DisposeIndicator();
                }
            }

            return referenceContent(rc, node);
        }

        private void referenceUpdated(Reference refernce, int refCount)
        {
            if (refsInitDelta == 0)
            {
                // The step spreads the span from 50 to 1000 over refCount calls. For example,
                // refCount 10 gives 95 per call, so progress goes 145, 240 and so on, reaching
                // 1000 on the tenth call.
                refsInitDelta = (double)(END_PROGRESS_VALUE - START_PROGRESS_VALUE) / (double)refCount;
                currentProgress = START_PROGRESS_VALUE;
            }
            currentProgress += refsInitDelta;
            IIdeProgress indicator = ProgressHelper.Instance.Progress;
            if (null != indicator)
            {
                try
                {
                    // Convert.ToInt32 rounds the fractional progress to the nearest integer. When
                    // no indicator exists, only the counters advance.
                    indicator.SetProgress(Convert.ToInt32(currentProgress), null);
                }
                catch (Exception ex)
                {
                    DebugMonitor.TraceException(this, ex);
                    DebugMonitor.Trace(this, currentProgress.ToString(), "Current Progress");
                }
            }
        }


        /// <summary>
        /// END_PROGRESS_VALUE is also passed as the indicator's maximum in CreateIndicator.
        /// </summary>
        private static int START_PROGRESS_VALUE = 50;
        private static int END_PROGRESS_VALUE = 1000;


        private ElementTreeView myTree;
        /// <summary>
        /// Element id mapped to its ModelTreeNode, filled by addNode and emptied by BuildTree or
        /// RemoveNode.
        /// </summary>
        private Hashtable myNodes = new Hashtable();
        /// <summary>
        /// Ids from which BuildTree creates the top-level nodes.
        /// </summary>
        private Hashset myRoots = new Hashset();

        /// <summary>
        /// A shortcut image data.
        /// </summary>
        private class ShortcutImageData
            : IResourceData
        {
            private IResourceData myData;
            private System.Drawing.Bitmap myBitmap;


            internal ShortcutImageData(IResourceData data)
            {
                myData = data;
            }


            public System.Drawing.Bitmap BitmapResource
            {
                get
                {
                    // The overlaid bitmap is created on first access and reused afterwards.
                    if (myBitmap == null)
                    {
                        System.Drawing.Bitmap bitmap = myData.BitmapResource;
                        myBitmap = ShortcutImageUtil.createShortcut(bitmap);
                    }
                    return myBitmap;
                }
            }

            public string StringResource
            {
                get
                {
                    return myData.StringResource;
                }
            }

            public string ResourceId
            {
                get
                {
                    // must append anything to differentiate the shortcut image from the plain one so that it can be cached properly
                    return myData.ResourceId + "_Shortcut";
                }
            }
        }

        /// <summary>
        /// A helper class to handle the creation of progress indicators.
        /// </summary>
        private class ProgressHelper
        {

            internal IIdeProgress CreateIndicator(ReferenceCollection rc)
            {
                // Starts an indicator whose maximum is END_PROGRESS_VALUE. Its caption joins the
                // "explore_node" resource text with the quoted relative diagram name of the
                // collection.
                myProgress = IdeCoreAccess.IdeProgressIndicator.Start(false, END_PROGRESS_VALUE, ResourcesAccess.ResManager.CoreResourceProvider().GetString("explore_node") + "  \"" + ProjectUtils.GetRelativeDiagramName(rc) + "\"  {3}%", 0, true);
                return myProgress;
            }

            internal IIdeProgress Progress
            {
                get
                {
                    return myProgress;
                }
            }

            internal void DisposeIndicator()
            {
                myProgress = null;
            }

            internal static ProgressHelper Instance
            {
                get
                {
                    // Created on first access and, being static, shared by every ElementTreeModel.
                    if (null == ourInstance)
                    {
                        ourInstance = new ProgressHelper();
                    }
                    return ourInstance;
                }
            }

            private ProgressHelper()
            {
            }

            private static ProgressHelper ourInstance = null;

            private IIdeProgress myProgress;
        }


    }
}
