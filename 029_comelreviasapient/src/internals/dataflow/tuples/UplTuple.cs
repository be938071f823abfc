using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
using AptType = com.elrevia.sapient.apt.AptType;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	/// <summary>
	/// Pass-through step. The result domain equals operand 0's domain.
	/// </summary>
	public class UplTuple:ExprTuple
	{
		public override int Code
		{
			get
			{
				return 21;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "UPL";
		}


        public UplTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
        }
		
		public override void  propagateValues()
		{
			/* operand 0: the operand */
			AptValueDomain op0 = updateOperandValue(0);
			
			if (voidValues())
				return ;
			
			AptValueDomain result;
			result = op0;
			setResultValue(result);
		}
		
		/// <summary>
		/// If the result is non-void and assuming operand(0) has a value such
		/// that the whole expression may take the given value then, the
		/// appropriate new value for operand(0) will be put in to a
		/// ConstraintCollection.
		/// </summary>
		public override void  constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (!goodResult())
			{
				return ;
			}
			
			IVal op0 = operand(0);
			
			if (op0 is IVar)
			{
				// Because the result equals the operand, the branch value applies unchanged to
				// operand 0.
				constrainOperand((IVar) op0, val, coll);
			}
		}
	}
}
