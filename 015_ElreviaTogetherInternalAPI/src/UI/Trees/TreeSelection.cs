/*
 * Tracks which model element ids are selected in an ElementTreeView and mirrors that set onto the
 * view's selected nodes. Calls that take ids update mySelected, find or reveal the matching node
 * through selectNode, assign the view's SelectedNodes, and then raise FireSelectionChanged with
 * the current ids. SetSelection(ICollection) goes the other way and rebuilds the id set from tree
 * nodes. selectNode finds nodes that are not loaded yet by walking the element's parent path from
 * the top, exploring each node on the way.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
    internal class TreeSelection : IModelTreeSelection
    {
        public TreeSelection(ElementTreeView tree)
        {
            myTree = tree;
        }

        /// <summary>
        /// Query list of id's of all selected elements.
        /// </summary>
        /// <returns>Collection of element id's.</returns>
        public IIdCollection SelectedElementIds
        {
            get
            {
                // A new IdCollection over mySelected is built on every read.
                return new IdCollection(mySelected);
            }
        }

        /// <summary>
        /// Query the number of currently selected elements.
        /// </summary>
        /// <returns>Number of currently selected elements.</returns>
        public int SelectedCount
        {
            get
            {
                return mySelected.Count;
            }
        }

        /// <summary>
        /// Check whether an element is actually selected.
        /// </summary>
        /// <param name="elementId">id of element to check.</param>
        /// <returns>True if element is selected, false if not selected.</returns>
        public bool IsSelected(int elementId)
        {
            return mySelected.Contains(elementId);
        }

        /// <summary>
        /// Clear current selection.
        /// </summary>
        public void ClearSelection()
        {
            // Both the id set and the view's node selection are emptied, and listeners receive an
            // empty id collection.
            mySelected.Clear();
            myTree.SelectedNodes = new ArrayList();
            myTree.FireSelectionChanged(new IdCollection(mySelected));
        }


        /// <summary>
        /// Add element to existing selection.
        /// </summary>
        /// <param name="elementId">Id of element to add to existing selection.</param>
        public void AddSelection(int elementId)
        {
            // The id is recorded before the node is looked up. selectNode may explore ancestors to
            // load it.
            mySelected.Add(elementId);
            TreeNode node = selectNode(elementId, false);
            // A new list copies the view's current nodes and appends the new one, so earlier nodes
            // stay selected.
            ArrayList list = new ArrayList(myTree.SelectedNodes);
            list.Add(node);
            Tree.SelectedNodes = list;
            Tree.FireSelectionChanged(new IdCollection(mySelected));

        }


        /// <summary>
        /// Remove element from existing selection.
        /// </summary>
        /// <param name="elementId">id of element to remove.</param>
        public void RemoveSelection(int elementId)
        {
            // The id is dropped and the event fires even when no node exists for it. Only the
            // view's node list depends on finding the node.
            mySelected.Remove(elementId);
            TreeNode node = Tree.TreeModel.GetNode(elementId) as TreeNode;
            if (null != node)
            {
                ArrayList list = new ArrayList(myTree.SelectedNodes);
                list.Remove(node);
                Tree.SelectedNodes = list;
            }
            Tree.FireSelectionChanged(new IdCollection(mySelected));
        }


        /// <summary>
        /// Make element only selected element.
        /// </summary>
        /// <param name="elementId">id of element to be made selected.</param>
        public void SetSelection(int elementId)
        {
            // If no node can be found, the selection stays empty, SelectedNodes is left as it was,
            // and no event is raised.
            mySelected.Clear();
            ModelTreeNode node = selectNode(elementId, false);
            if (null != node)
            {
                mySelected.Add(node.ElementId);
                ArrayList list = new ArrayList();
                list.Add(node);
                Tree.SelectedNodes = list;
                Tree.FireSelectionChanged(new IdCollection(mySelected));
            }
        }

        /// <summary>
        /// Add all 'toSelectList' elements to the current selection.
        /// </summary>
        /// <param name="toSelectList">List of element to be added to current selection.</param>
        public void AddSelection(IIdCollection toSelectList)
        {
            // The view's node selection is set to the nodes for these ids only, while mySelected
            // keeps any ids it already held.
            ArrayList nodeList = new ArrayList();
            IIdEnumerator e = toSelectList.IdEnumerator;
            while (e.MoveNext())
            {
                int id = e.CurrentId;
                mySelected.Add(id);
                TreeNode node = selectNode(id, false);
                nodeList.Add(node);
            }
            Tree.SelectedNodes = nodeList;
            Tree.FireSelectionChanged(new IdCollection(mySelected));
        }

        private IList getElementPath(int id)
        {
            ArrayList list = new ArrayList();
            // The result is an empty list when the id does not resolve to an element.
            Element element = ModelAccess.getInstance().findElement(id);
            ModelSearchHelper.GetEntity(element);

            bool isLibraryElement = false;
            // For a reference, library membership is judged by the entity that owns its reference
            // collection. Otherwise the element itself is judged.
            if (element is Reference)
            {
                Entity parEntity =
                    ((Reference)element).getReferenceCollection().getParent();
                isLibraryElement = LibraryUtils.IsLibraryElement(parEntity);
            }
            else
            {
                isLibraryElement = LibraryUtils.IsLibraryElement(element);
            }

            if (null != element)
            {
                // Ancestors are inserted at the front, so the list runs from the top down. For an
                // element C in package P directly under the Model, the result is [P, C]. For a
                // library element, the walk does not stop at the Model, so the Model and anything
                // above it are included.
                for (Element piv = element; null != piv && (isLibraryElement || !(piv is Elrevia.Together.OpenAPI3.Model.Elements.Model)); piv = TreeUtils.GetParent(piv))
                {
                    list.Insert(0, (piv.getUniqueName().getID()));
                }
            }
            return list;
        }

        /// <summary>
        /// Find node matching element and select it.
        /// </summary>
        private ModelTreeNode selectNode(int id, bool bExpanded)
        {
            // With no nodes in the view there is nothing to search, so null is returned.
            if (Tree.Nodes.Count == 0)
            {
                return null;
            }

            ModelTreeNode node = Tree.ElementTreeModel.GetNode(id) as ModelTreeNode;
            if (null == node)
            {
                IList path = getElementPath(id);
                if (path.Count < 1)
                {
                    return null;
                }
                int i = 0;
                // Step one finds the first path id that is a top-level node, with i keeping its
                // index. For path [P, C] with P at the top, i ends at 0.
                for (i = 0; i < path.Count; ++i)
                {
                    foreach (TreeNode child in Tree.Nodes)
                    {
                        ModelTreeNode treeChild = child as ModelTreeNode;
                        if (null != treeChild && treeChild.ElementId == (int)path[i])
                        {
                            node = treeChild;
                            break;
                        }
                    }
                    if (null != node)
                    {
                        break;
                    }
                }
                if (null == node)
                {
                    return null;
                }

                bool foundChildInModel = false;
                // Step two descends from i + 1, exploring and expanding each unexplored node
                // before matching the next id. If an id is not found, the walk stops and the
                // deepest node reached is returned instead of null.
                for (int j = i + 1; j < path.Count; ++j)
                {
                    if (!node.Explored)
                    {
                        Tree.ElementTreeModel.ExploreNode(node, true);
                    }
                    foundChildInModel = false;
                    foreach (TreeNode child in node.Nodes)
                    {
                        ModelTreeNode modelChild = child as ModelTreeNode;
                        if (null != modelChild && modelChild.ElementId == (int)path[j])
                        {
                            foundChildInModel = true;
                            node = modelChild;
                            break;
                        }
                    }
                    if (!foundChildInModel)
                    {
                        break;
                    }
                }
            }
            // Every call in this class passes false, so only the resort and scrolling below run.
            if (bExpanded)
            {
                if (!node.Explored)
                {
                    Tree.ElementTreeModel.ExploreNode(node, true);
                }
                else
                {
                    node.Expand();
                }
            }
            // Resort runs before EnsureVisible, so nodes added by exploring are ordered before the
            // view scrolls.
            Tree.Resort();
            try
            {
                // Failures while scrolling the node into view are traced, and the node is still
                // returned.
                node.EnsureVisible();
            }
            catch (Exception ex)
            {
                DebugMonitor.TraceException(this, ex);
            }
            return node;
        }


        /// <summary>
        /// Make the list of element the current selection.
        /// </summary>
        /// <param name="treeNodes">list of tree nodes to be made the current selection.</param>
        internal void SetSelection(ICollection treeNodes)
        {
            // Only ModelTreeNodes of kind RegularNode contribute ids. Only the id set changes
            // here, and the view's SelectedNodes is not assigned.
            mySelected.Clear();
            System.Collections.IEnumerator enumerator = treeNodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ModelTreeNode treeNode = enumerator.Current as ModelTreeNode;
                if (null != treeNode)
                {
                    if (NodeKind.RegularNode == treeNode.Kind)
                    {
                        mySelected.Add(treeNode.ElementId);
                    }
                }
            }
            Tree.FireSelectionChanged(new IdCollection(mySelected));
        }


        protected ElementTreeView Tree
        {
            get
            {
                return myTree;
            }
        }

        private ElementTreeView myTree;

        /// <summary>
        /// Set of selected element ids, so adding the same id twice keeps one entry.
        /// </summary>
        private Hashset mySelected = new Hashset();
    }
}
