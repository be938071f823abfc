/*
 * Models a bitwise or logical OR in the dataflow graph. propagateValues combines the two operand
 * domains into a result domain, choosing integral, boolean or nullable arithmetic by the kinds of
 * the operand domains. constrain works backwards from a known result to narrow each operand that
 * is a variable. The private constrain is called once for each variable operand, with the roles of
 * the two operands swapped.
 */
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
			// Both operand values are refreshed before the void check, so they are updated even
			// when no result is produced.
			AptValueDomain operand0 = updateOperandValue(0);
			AptValueDomain operand1 = updateOperandValue(1);
			if (voidValues())
			{
				return;
			}
			AptValueDomain newResult;
			// When both operands are variables and the symbolic check succeeds, the result is
			// taken as operand 0's value without any arithmetic.
			if (operand(0) is IVar && operand(1) is IVar && (hasSymbolicValue(operand(0), 1) || hasSymbolicValue(operand(1), 0)))
			{
				newResult = operandValue(0);
			}
			else if (operand0 is AptIntegralDomain && operand1 is AptIntegralDomain)
			{
				newResult = ((AptIntegralDomain)operand0).doBOR((AptIntegralDomain)operand1);
			}
			else if (operand0 is AptBooleanDomain && operand1 is AptBooleanDomain)
			{
				newResult = ((AptBooleanDomain)operand0).doOR((AptBooleanDomain)operand1);
			}
			else if (operand0 is AptNullableDomain && operand1 is AptNullableDomain)
			{
				AptValueDomain operand0Val = ((AptNullableDomain)operand0).ValDomain;
				AptValueDomain operand1Val = ((AptNullableDomain)operand1).ValDomain;
				// Nullable operands are ORed bitwise only when both inner domains are integral;
				// any other inner type goes through the logical doOR.
				if (operand0Val is AptIntegralDomain && operand1Val is AptIntegralDomain)
				{
					newResult = ((AptNullableDomain)operand0).doBOR((AptNullableDomain)operand1);
				}
				else
				{
					newResult = ((AptNullableDomain)operand0).doOR((AptNullableDomain)operand1);
				}
			}
			else
			{
				// If the two domains are of different kinds, the result is operand 0's value
				// unchanged.
				newResult = operand0;
			}
			setResultValue(newResult);
		}

		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (goodResult())
			{
				IVal operand0 = operand(0);
				AptValueDomain op0v = operandValue(0);
				IVal operand1 = operand(1);
				AptValueDomain op1v = operandValue(1);
				// Each variable operand is narrowed against the other operand's value; constant
				// operands are left alone.
				if (operand0 is IVar)
				{
					constrain(val, (IVar)operand0, op0v, op1v, coll);
				}
				if (operand1 is IVar)
				{
					constrain(val, (IVar)operand1, op1v, op0v, coll);
				}
			}
		}

		private static void constrain(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			// Cases 1 to 8 cast all three domains to integral, case 13 treats them as boolean
			// constants and case 21 as nullable constants; cases 9 to 12 and unlisted types add no
			// constraint.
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
				AptIntegralDomain resultDomain = (AptIntegralDomain)val;
				AptIntegralDomain op0Domain = (AptIntegralDomain)op0v;
				AptIntegralDomain otherDomain = (AptIntegralDomain)op1v;
				// Integral narrowing happens only when the other operand holds a single value.
				if (otherDomain.LowValue == otherDomain.HighValue)
				{
					long constantValue = otherDomain.LowValue;
					// Bits that the constant supplies need not come from op0, so they are cleared
					// from the result's lower bound and ones mask, while the result's zero bits
					// stay zero in op0. For example, result low 12 and constant 4 give op0Low = 12
					// & ~4 = 8, and ones mask 0b1110 with constant 0b0110 leaves 0b1000.
					long op0Low = resultDomain.LowValue & ~(constantValue & op0Domain.maxTypeValue());
					long highValue = resultDomain.HighValue;
					long onesBitMask = resultDomain.OnesBitMask & ~constantValue;
					long zeroBitMask = resultDomain.ZeroBitMask;
					AptIntegralDomain narrowed = IntegralDomain.build(op0.ValueType, op0Low, highValue, zeroBitMask, onesBitMask, 2);
					// Intersecting with op0's current domain means the narrowing never widens what
					// is already known.
					constrainOperand(op0, narrowed.intersect(op0Domain), coll);
				}
				break;
			}
			case 13:
				if (val.Constant)
				{
					// A false result forces op0 to false, and a constant false on the other side
					// means op0 must equal the result; in all other cases nothing is learned.
					if (!((AptBooleanConstant)val).Value || (op1v.Constant && !((AptBooleanConstant)op1v).Value))
					{
						constrainOperand(op0, val, coll);
					}
				}
				break;
			case 21:
				if (val.Constant)
				{
					AptValueDomain resultVal = ((NullableConstant)val).ValDomain;
					// A non-constant other operand is treated as true, which stops it from
					// enabling any narrowing.
					AptValueDomain op1Val = op1v.Constant ? ((NullableConstant)op1v).ValDomain : BooleanConstant.forTrue();
					// op0 is set to the result when the result's inner value is false, the other's
					// inner value is false, or the other's inner value is null while the result's
					// is not.
					if (!((!(resultVal is BooleanConstant) || ((BooleanConstant)resultVal).Value) && (!(op1Val is BooleanConstant) || ((BooleanConstant)op1Val).Value) && (op1Val != null || resultVal == null)))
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
