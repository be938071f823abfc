/*
 * Holds constraint values keyed by variable index in two parallel arrays, with at most one entry
 * per variable. push drops pairs that ExprTuple.isBadAssignment flags, logging them when debug is
 * on, joins a repeated variable into its existing entry, and otherwise appends. getIndex and
 * getConstraint read entry i for i below Size.
 */
namespace com.elrevia.sapient.internals.dataflow.flowgraph{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.tuples;
	using com.elrevia.sapient.internals.dataflow.values;
	using com.elrevia.sapient.util;

	public class ConstraintCollection{
		private int[] indices;
		private AptValueDomain[] values;
		private int size;

		public int Size { 
			get { return size; }
		}

		/// <summary>
		/// Finding an existing entry is a linear scan over the first size entries.
		/// </summary>
		public void push(IVar var, AptValueDomain val){
			AptValueDomain d = val;
			if (ExprTuple.isBadAssignment(var, d)){
				if (ErrorLog.debug) {
					var d1 = val.getSymbolicValue();
					var lang = d1 == null?0:d1.Language;
					var x = new System.Text.StringBuilder("Bad constraint:\n");
					x.Append("===== Var [ " + var.ValueType +"]\n");
					x.Append(((Var)var).printBrief());
					x.Append("===== Val [" + d.printBrief(lang) + "]\n");
					x.Append(d.printBrief(lang));
					ErrorLog.log(1,x.ToString());
				}
				return;
		    }
			int varIdx = ((Var)var).VarIndex;
			if (indices != null){
				for (int i = 0; i < size; i++){
					if (indices[i] == varIdx){
						values[i] = values[i].join(val);
						return;
					}
				}
				// The arrays start with one slot and grow by five when full, giving capacities 1,
				// 6, 11 and so on; only the first size entries are copied.
				if (size == indices.Length){
					int[] newIndices = new int[indices.Length + 5];
					AptValueDomain[] newValues = new AptValueDomain[indices.Length + 5];
					System.Array.Copy((System.Array)indices, 0, (System.Array)newIndices, 0, size);
					System.Array.Copy((System.Array)values, 0, (System.Array)newValues, 0, size);
					indices = newIndices;
					values = newValues;
				}
			}
			else{
				indices = new int[1];
				values = new AptValueDomain[1];
			}
			indices[size] = varIdx;
			values[size] = val;
			size++;
		}

		public ConstraintCollection(){
			indices = null;
			values = null;
			size = 0;
		}

		public int getIndex(int i){
			return indices[i];
		}

		public AptValueDomain getConstraint(int i){
			return values[i];
		}
	}
}
