using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
using AptType = com.elrevia.sapient.apt.AptType;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	/// <summary>
	/// Data-flow step for an arithmetic right shift. Operand 0 is the value shifted and operand 1
	/// the shift count.
	/// </summary>
	public class ShiftRightTuple:ExprTuple
	{
		
		public override int Code
		{
			get
			{
				return 7;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "SR";
		}
		
		public override void  propagateValues()
		{
			/* operand 0: the object being shifted */
			AptValueDomain op0 = updateOperandValue(0);
			
			/* operand 1: the ammount by which to shift */
			AptValueDomain op1 = updateOperandValue(1);
			
			if (voidValues())
				return ;
			
			AptValueDomain result;
			if ((op0 is AptIntegralDomain) && (op1 is AptIntegralDomain))
			{
				result = ((AptIntegralDomain) op0).doShiftRight((AptIntegralDomain) op1);
			}
			else if ((op0 is AptNullableDomain) && (op1 is AptNullableDomain))
			{
				result = ((AptNullableDomain) op0).doShiftRight((AptNullableDomain) op1);
			}
			else
			{
				// For any other mix of domains the shifted operand's domain is passed through
				// unchanged.
				result = op0;
			}
			setResultValue(result);
		}
		
		/// <summary>
		/// If the result is non-void and assuming operand(0) and operand(1) have
		/// values such that the whole expression may take the given value then,
		/// the appropriate new value for operand(0) will be put in to a
		/// ConstraintCollection.
		/// </summary>
		public override void  constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (!goodResult())
			{
				return ;
			}
			
			IVal val0 = operand(0);
			AptValueDomain op0 = operandValue(0);
			AptValueDomain op1 = operandValue(1);
			
			if (val0 is IVar)
			{
				constrain1(val,(IVar) val0, op0, op1, coll);
			}
		}
		
		private static void  constrain1(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			if (val is AptIntegralDomain)
			{
				if (op1v.Constant)
				{
					AptIntegralDomain res = (AptIntegralDomain) val;
					AptIntegralDomain op0vi = (AptIntegralDomain) op0v;
					long val1 = ((AptIntegralDomain) op1v).LowValue;
					// A negative constant count has no inverse here, so operand 0 is left
					// unconstrained.
					if (val1 < 0)
						return ;
					
					// Inverts the shift by shifting the result left and filling the low bits that
					// were shifted out. For example, with k = 2 and a result range of 3..5 the
					// operand range is 12..23, since 5<<2 | 3 = 23.
					if (((res.LowValue << (int)val1) >> (int)val1) != res.LowValue || ((res.HighValue << (int)val1) >> (int)val1) != res.HighValue)
						return ;
					AptIntegralDomain resOp = IntegralDomain.build(res.ValueType, (res.LowValue << (int)val1), ((res.HighValue << (int)val1 | ((1L << (int)val1) - 1))), (res.ZeroBitMask << (int)val1), (res.OnesBitMask << (int)val1), 2);
					
					constrainOperand(op0, resOp.intersect(op0vi), coll);
				}
			}
		}

        public ShiftRightTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject) : base(prevTuple, associatedObject)
		{
			/*
			* operand(0) - left operand
			* operand(1) - right operand
			*/
			setupOperands(leftOperand, rightOperand);
		}
	}
}
