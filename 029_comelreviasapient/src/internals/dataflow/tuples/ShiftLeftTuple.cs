using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
using AptType = com.elrevia.sapient.apt.AptType;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	/// <summary>
	/// Data-flow step for a left shift. Operand 0 is the value shifted and operand 1 the shift
	/// count; the result domain comes from the operand domains.
	/// </summary>
	public class ShiftLeftTuple:ExprTuple
	{
		
		public override int Code
		{
			get
			{
				return 6;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "SL";
		}
		
		public override void  propagateValues()
		{
			/* operand 0: the object being shifted */
			AptValueDomain op0 = updateOperandValue(0);
			
			/* operand 1: the ammount by which to shift */
			AptValueDomain op1 = updateOperandValue(1);
			
			// Once the operand values are void there is nothing to compute, so the result is left
			// unset.
			if (voidValues())
				return ;
			
			AptValueDomain result;
			if ((op0 is AptIntegralDomain) && (op1 is AptIntegralDomain))
			{
				result = ((AptIntegralDomain) op0).doShiftLeft((AptIntegralDomain) op1);
			}
			else if ((op0 is AptNullableDomain) && (op1 is AptNullableDomain))
			{
				result = ((AptNullableDomain) op0).doShiftLeft((AptNullableDomain) op1);
			}
			else
			{
				// For any other mix of domains the shifted operand's domain is passed through
				// unchanged, with no shift applied.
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
					// Undoes the shift on the bit masks only: a bit known in the result at
					// position n+k was bit n of operand 0. For example, with k = 2 a result
					// ones-mask of 0b1100 gives an operand mask of 0b11. The range keeps operand
					// 0's own bounds, because a left shift can drop high bits.
					AptIntegralDomain resOp = IntegralDomain.build(res.ValueType, op0vi.LowValue, op0vi.HighValue, SupportClass.URShift(res.ZeroBitMask, val1), SupportClass.URShift(res.OnesBitMask, val1), 2);
					
					// Intersecting with the operand's current domain means the branch can only
					// narrow operand 0, never widen it.
					constrainOperand(op0, resOp.intersect(op0vi), coll);
				}
			}
		}

        public ShiftLeftTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject) : base(prevTuple, associatedObject)
		{
			/*
			* operand(0) - left operand
			* operand(1) - right operand
			*/
			setupOperands(leftOperand, rightOperand);
		}
	}
}
