/*
 * Base for tuples that transfer control: it has no result variable or value, reports itself as not
 * a target, and exposes a target array that subclasses fill.
 */
using System;
using System.Text;

namespace com.elrevia.sapient.internals.dataflow.tuples {
	using System.Linq;	 
	using com.elrevia.sapient.apt;		
	using com.elrevia.sapient.dataflow.flowgraph;
	using com.elrevia.sapient.dataflow.values;

public abstract class ControlTuple : Tuple{
	/// <summary>
	/// May be null, in which case printBrief omits the Targets line.
	/// </summary>
	protected internal ITuple[] target;

	public override bool transfersControl(){
		return true;
	}

	public override bool isTarget(){
		return false;
	}

	public override ITuple[] targets()
	{
		return target;
	}

	public override ITuple getTarget(int targetNumber){
		// An index outside the array throws, and so does a null array.
		return target[targetNumber];
	}

	public override IVar result(){
		return null;
	}

	public override AptValueDomain resultValue(){
		return null;
	}

	public override String printBrief(){
		StringBuilder sb = new StringBuilder();
		sb.Append(base.printBrief());
		if(target !=null){
			sb.Append("Targets: ");
			for (int i = 0; i < target.Length; i++){
				if (i != 0)
					sb.Append(", ");
				if(target[i] != null)
					sb.Append(target[i].getTupleId());
				else
					sb.Append("########### NULL TARGET " + i + "!!!!\n");
			}
			sb.Append("\n");
		}
		return sb.ToString();
	}

	protected internal ControlTuple(ITuple prevTuple, AptObject associatedObject): 
		base(prevTuple, associatedObject){}
}
}
