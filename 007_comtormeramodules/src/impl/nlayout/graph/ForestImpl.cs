/*
 * Holds a set of trees in a SortedList keyed by the Id of each tree's entry vertex, so there is at
 * most one tree per entry vertex. Both EntryVerticesIds and ToString walk the trees in key order.
 */
using System.Collections;
using System.Text;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Title: ForestImpl.
	/// Description Implementation of {@link Forest Forest} interface.
	/// </summary>
    public class ForestImpl : Forest
    {
        public virtual IEnumerator EntryVerticesIds
        {
            // Keys come out in the SortedList's sort order, not in insertion order.
            get { return myTrees.Keys.GetEnumerator(); }
        }
        #region Standard attributes
        private SortedList myTrees = new SortedList();
        #endregion


        #region Management
		public ForestImpl()
		{
		}
		#endregion Management


		#region Effective
		public virtual void addTree(Tree tree)
		{
			// If a tree with the same entry vertex Id is already stored, it is replaced. Keys must
			// be non-null and comparable for the SortedList to accept them.
			myTrees[tree.EntryVertex.Id] = tree;
		}

		public virtual Tree getTree(GraphElementId entryVertexId)
		{
			// Returns null when no tree has this entry vertex Id.
			return (Tree) myTrees[entryVertexId];
		}
		#endregion Effective

		#region Debug
		public override string ToString()
		{
			StringBuilder result = new StringBuilder("Forest = [trees:\n");
			IEnumerator enumerator = myTrees.Keys.GetEnumerator();
			while(enumerator.MoveNext())
			{
				result.Append(myTrees[enumerator.Current].ToString());
				result.Append("\n");
			}
			result.Append("]\n");
            return result.ToString();
        }
        #endregion Debug
    }
}
