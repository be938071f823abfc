/*
 * Keeps a tree of element ids as a hash table from node id to TreeNode, each node holding its
 * parent id, the id of the edge binding it to that parent, and its child ids. Nodes must be added
 * parent first, because addNode registers a child only with a parent already in the table. The
 * root id is a separate setting that addNode never changes, and removing the subtree that contains
 * the root clears it. Subtree removal collects descendants depth first, deletes them from the
 * table and returns their ids.
 */
using System.Collections;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
namespace com.tormera.modules.impl.nlayout.graph.structure.impl.tree
{

    public class TopologyStructure:com.tormera.modules.nlayout.graph.structure.TreeStructure
    {
        virtual public GraphElementId RootId
        {
            get
            {
                return myRootId;
            }
            
            set
            {
                myRootId = value;
            }
            
        }
        virtual public bool Empty
        {
            get
            {
                // Counts nodes only, so a tree with nodes but no root id set is not Empty.
                return myStructure.Count == 0;
            }
            
        }

        private Hashtable myStructure = new Hashtable();
        // map of GraphElementIds...TreeNodes
        private GraphElementId myRootId;

        public TopologyStructure()
        {
        }

        public virtual void addNode(GraphElementId nodeId, GraphElementId parentNodeId, GraphElementId bindEdgeId)
        {
            TreeNode node = new TreeNode(nodeId, parentNodeId, bindEdgeId);
            // An existing node with this id is replaced by a fresh one with no children; re-adding
            // under the same parent lists the id there twice, since addChild does not check for
            // duplicates.
            myStructure[nodeId] = node;
            if (parentNodeId != null) {
                TreeNode parent = (TreeNode) myStructure[parentNodeId];
                // A parent not yet in the table is skipped, so the child is never listed under it.
                if (parent != null)
                    parent.addChild(nodeId);
            }
        }

        public virtual GraphElementId getParentId(GraphElementId nodeId)
        {
            if (nodeId == null)
                return null;
            TreeNode node = (TreeNode) myStructure[nodeId];
            if (node == null)
                return null;
            return node.ParentId;
        }

        public virtual IEnumerator getChildrenIds(GraphElementId nodeId)
        {
            TreeNode node = (TreeNode) myStructure[nodeId];
            if (node == null)
            // there is no information about node in the structure
                return null;
            // An unknown node gives null, not an empty enumerator.
            return node.ChildrenIds;
        }

        public virtual GraphElementId getBindEdgeId(GraphElementId childId)
        {
            TreeNode child = (TreeNode) myStructure[childId];
            if (child == null)
                return null;
            return child.BindEdgeId;
        }

        /// <summary> remove the sub tree that nodeId belong to.</summary>
        /// <returns>    A new IList containing removed GraphElementIds in the order - parents first.
        /// </returns>
        public virtual IList removeSubtreeWithNode(GraphElementId removedNodeId)
        {
            IList removedSuccessors = new ArrayList();
            TreeNode removed = (TreeNode) myStructure[removedNodeId];
            if (removed == null)
                return removedSuccessors;
            // Descendants are removed first; the node is then unhooked from its parent and
            // deleted, and its own id is appended last, after all its descendants.
            removedSuccessors = removeSubtree(removedNodeId);
            TreeNode parent = removed.ParentId == null ? null : (TreeNode) myStructure[removed.ParentId];
            if (parent != null) {
                parent.removeChild(removedNodeId);
            }
            else // This node was a root of subtree(= whole tree)
                if (removedNodeId.Equals(myRootId))
                    myRootId = null;
            myStructure.Remove(removedNodeId);
            // remove subTree's root node
            removedSuccessors.Add(removedNodeId);
            return removedSuccessors;
        }

        /// <summary> remove the sub tree rooted on removedNodeId.</summary>
        /// <returns>   A new IList containing removed GraphElementIds in the order - parents first.
        /// </returns>
        public virtual IList removeSubtree(GraphElementId removedNodeId)
        {
            ArrayList successors = new ArrayList();
            // Only the descendants are removed: the node itself stays in the table and keeps its
            // child ids.
            pickUpSuccessors(successors, (TreeNode) myStructure[removedNodeId]);
            IEnumerator iter = successors.GetEnumerator();
            while (iter.MoveNext()) {
                myStructure.Remove(iter.Current);
            }
            return successors;
        }

        private void pickUpSuccessors(ArrayList successors, TreeNode parent)
        {
            if (parent == null)
                return;
            // Depth first and pre-order: each child id is recorded before its own children. For
            // node R with children A and C, where A has child B, the list is A, B, C.
            IEnumerator childIdIter = parent.ChildrenIds;
            object childId = null;
            while (childIdIter.MoveNext()) {
                childId = childIdIter.Current;
                if (childId != null) {
                    successors.Add(childId);
                    // A child id missing from the table is still recorded but has no children to
                    // follow.
                    pickUpSuccessors(successors, (TreeNode) myStructure[childId]);
                }
            }
        }

        public virtual bool isLeaf(GraphElementId nodeId)
        {
            TreeNode node = (TreeNode) myStructure[nodeId];
            if (node == null)
            // there is no information about node in the structure
                return true;
            return node.Leaf;
        }

        public virtual bool isRoot(GraphElementId nodeId)
        {
            // Compares with RootId, which is set only through its property.
            return nodeId.Equals(myRootId);
        }

        public override string ToString()
        {
            return "size of tree structure = " + myStructure.Count;
        }
    }
}
