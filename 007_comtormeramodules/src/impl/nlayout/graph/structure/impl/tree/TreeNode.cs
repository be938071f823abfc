/*
 * Holds one tree node's own id, parent id and binding edge id, fixed at construction, and a
 * mutable list of child ids that drives Leaf and ChildrenIds.
 */
using System.Collections;
using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
namespace com.tormera.modules.impl.nlayout.graph.structure.impl.tree
{
    public class TreeNode
    {
        virtual public GraphElementId Id
        {
            get
            {
                return myId;
            }
            
        }
        virtual public GraphElementId ParentId
        {
            get
            {
                return myParentId;
            }
            
        }
        virtual public GraphElementId BindEdgeId
        {
            get
            {
                return myBindEdgeId;
            }
            
        }
        virtual public IEnumerator ChildrenIds
        {
            get
            {
                // Each call gives a new enumerator over the live list, so changing the children
                // while one is in use invalidates it.
                return myChildrenIds.GetEnumerator();
            }
            
        }
        virtual public bool Leaf
        {
            get
            {
                // True until the first addChild, and again once every child has been removed.
                return myChildrenIds.Count == 0;
            }
            
        }

        private GraphElementId myId, myParentId, myBindEdgeId;
        private ArrayList myChildrenIds = new ArrayList();

        public TreeNode(GraphElementId id, GraphElementId parentId, GraphElementId bindEdgeId)
        {
            myId = id;
            myParentId = parentId;
            myBindEdgeId = bindEdgeId;
        }

        public virtual void addChild(GraphElementId childId)
        {
            // No duplicate check; removeChild drops only the first matching entry.
            myChildrenIds.Add(childId);
        }

        public virtual void removeChild(GraphElementId childId)
        {
            myChildrenIds.Remove(childId);
        }
    }
}
