namespace com.elrevia.sapient.internals.dataflow.flowgraph{
	using System.Collections;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;

	/// <summary>
	/// Values the last tuple of a block forces on variables along the edge to each successor
	/// block. A variable constrained twice on one edge gets the join of both values.
	/// </summary>
	public class ConstraintTable{
		private Hashtable edges = new Hashtable();

		public void clear(){
			edges.Clear();
		}

		public void include(IBasicBlock block, int varIndex, AptValueDomain val){
			Hashtable vars = (Hashtable)edges[block];
			if (vars == null){
				vars = new Hashtable();
				edges[block] = vars;
			}
			AptValueDomain old = (AptValueDomain)vars[varIndex];
			vars[varIndex] = old == null ? val : old.join(val);
		}

		public void include(IBasicBlock block, ConstraintCollection coll){
			for (int i = 0; i < coll.Size; i++)
				include(block, coll.getIndex(i), coll.getConstraint(i));
		}

		/// <summary>
		/// The constraint on the variable along the edge to block, or null if there is none.
		/// </summary>
		public AptValueDomain find(IBasicBlock block, int varIndex){
			Hashtable vars = (Hashtable)edges[block];
			return vars == null ? null : (AptValueDomain)vars[varIndex];
		}
	}
}
