using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class BitOrTuple : ExprTuple
	{
		public override int Code => 13;

		public override string mnemo()
		{
			return "BOR";
		}

		public override void propagateValues()
		{
			AptValueDomain aptValueDomain = updateOperandValue(0);
			AptValueDomain aptValueDomain2 = updateOperandValue(1);
			if (voidValues())
			{
				return;
			}
			AptValueDomain newResult;
			// When both operands are variables already known to hold each other's value, x | x is
			// x, so the result is the first operand's value.
			if (operand(0) is IVar && operand(1) is IVar && (hasSymbolicValue(operand(0), 1) || hasSymbolicValue(operand(1), 0)))
			{
				newResult = operandValue(0);
			}
			else if (aptValueDomain is AptIntegralDomain && aptValueDomain2 is AptIntegralDomain)
			{
				newResult = ((AptIntegralDomain)aptValueDomain).doBOR((AptIntegralDomain)aptValueDomain2);
			}
			else if (aptValueDomain is AptBooleanDomain && aptValueDomain2 is AptBooleanDomain)
			{
				newResult = ((AptBooleanDomain)aptValueDomain).doOR((AptBooleanDomain)aptValueDomain2);
			}
			else if (aptValueDomain is AptNullableDomain && aptValueDomain2 is AptNullableDomain)
			{
				AptValueDomain valDomain = ((AptNullableDomain)aptValueDomain).ValDomain;
				AptValueDomain valDomain2 = ((AptNullableDomain)aptValueDomain2).ValDomain;
				if (valDomain is AptIntegralDomain && valDomain2 is AptIntegralDomain)
				{
					newResult = ((AptNullableDomain)aptValueDomain).doBOR((AptNullableDomain)aptValueDomain2);
				}
				else
				{
					newResult = ((AptNullableDomain)aptValueDomain).doOR((AptNullableDomain)aptValueDomain2);
				}
			}
			else
			{
				// Mixed or unsupported domains fall back to the first operand's value unchanged.
				newResult = aptValueDomain;
			}
			setResultValue(newResult);
		}

		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (goodResult())
			{
				IVal iVal = operand(0);
				AptValueDomain aptValueDomain = operandValue(0);
				IVal iVal2 = operand(1);
				AptValueDomain aptValueDomain2 = operandValue(1);
				if (iVal is IVar)
				{
					constrain(val, (IVar)iVal, aptValueDomain, aptValueDomain2, coll);
				}
				if (iVal2 is IVar)
				{
					constrain(val, (IVar)iVal2, aptValueDomain2, aptValueDomain, coll);
				}
			}
		}

		/// <summary>
		/// Narrows op0 from the known result val, given the other operand's value op1v.
		/// </summary>
		private static void constrain(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			switch (op0.ValueType)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			{
				AptIntegralDomain aptIntegralDomain = (AptIntegralDomain)val;
				AptIntegralDomain aptIntegralDomain2 = (AptIntegralDomain)op0v;
				AptIntegralDomain aptIntegralDomain3 = (AptIntegralDomain)op1v;
				// Only a single-valued other operand lets bits be narrowed; a range gives nothing
				// here.
				if (aptIntegralDomain3.LowValue == aptIntegralDomain3.HighValue)
				{
					long lowValue = aptIntegralDomain3.LowValue;
					// Bits set in the constant may have come from it alone, so they are cleared
					// from the result's low bound. Example: result low 0b1110, constant 0b0110
					// gives op0 low 0b1000.
					long lowValue2 = aptIntegralDomain.LowValue & ~(lowValue & aptIntegralDomain2.maxTypeValue());
					long highValue = aptIntegralDomain.HighValue;
					// Bits known to be one in the result are only forced in op0 where the constant
					// lacks them.
					long onesBitMask = aptIntegralDomain.OnesBitMask & ~lowValue;
					long zeroBitMask = aptIntegralDomain.ZeroBitMask;
					AptIntegralDomain val2 = IntegralDomain.build(op0.ValueType, lowValue2, highValue, zeroBitMask, onesBitMask, 2);
					// Intersecting with op0's current value keeps narrowing monotone.
					constrainOperand(op0, val2.intersect(aptIntegralDomain2), coll);
				}
				break;
			}
			case 13:
				if (val.Constant)
				{
					// A false OR means both operands are false; a true OR with a known false other
					// operand means op0 is true. Either way op0 takes the result's value.
					if (!((AptBooleanConstant)val).Value || (op1v.Constant && !((AptBooleanConstant)op1v).Value))
					{
						constrainOperand(op0, val, coll);
					}
				}
				break;
			case 21:
				if (val.Constant)
				{
					AptValueDomain valDomain = ((NullableConstant)val).ValDomain;
					AptValueDomain valDomain2 = op1v.Constant ? ((NullableConstant)op1v).ValDomain : BooleanConstant.forTrue();
					// Narrowing is done unless both inner values are true or non-constant and the
					// other operand is not a null-less value beside a null result.
					if (!((!(valDomain is BooleanConstant) || ((BooleanConstant)valDomain).Value) && (!(valDomain2 is BooleanConstant) || ((BooleanConstant)valDomain2).Value) && (valDomain2 != null || valDomain == null)))
					{
						constrainOperand(op0, val, coll);
					}
				}
				break;
			case 9:
			case 10:
			case 11:
			case 12:
				break;
			}
		}

		public BitOrTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject)
			: base(prevTuple, associatedObject)
		{
			setupOperands(leftOperand, rightOperand);
		}
	}
}
