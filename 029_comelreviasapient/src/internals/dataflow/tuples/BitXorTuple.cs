/*
 * Models a bitwise or logical XOR in the dataflow graph. propagateValues picks integral, boolean
 * or nullable XOR by the operand domain kinds. constrain recovers an exact operand from an exact
 * result and an exact other operand. Each variable operand is handled in turn, with the other
 * operand as its partner.
 */
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class BitXorTuple : ExprTuple
	{
		public override int Code => 14;

		public override string mnemo()
		{
			return "BXOR";
		}

		public override void propagateValues()
		{
			// Operands are refreshed before the void check, so they are updated even when no
			// result is produced.
			AptValueDomain operand0 = updateOperandValue(0);
			AptValueDomain operand1 = updateOperandValue(1);
			if (voidValues())
			{
				return;
			}
			AptValueDomain newResult;
			// After a successful symbolic check between two variables, the result is an exact
			// zero. For two nullable operands it is wrapped in an object domain that carries
			// operand 0's mask and compile-time type; otherwise it is a plain integral zero of
			// operand 0's type.
			if (operand(0) is IVar && operand(1) is IVar && (hasSymbolicValue(operand(0), 1) || hasSymbolicValue(operand(1), 0)))
			{
				if (operand0 is AptNullableDomain && operand1 is AptNullableDomain)
				{
					newResult = ObjectDomain.build(((AptNullableDomain)operand0).getMask(), ((AptNullableDomain)operand0).CompileTimeType, (AptValueDomain)IntegralDomain.build(((AptNullableDomain)operand0).ValDomain.ValueType, 0L, 0L, 0L, 0L, 0));
				}
				else
				{
					newResult = IntegralDomain.build(operand0.ValueType, 0L, 0L, 0L, 0L, 0);
				}
			}
			else if (operand0 is AptIntegralDomain && operand1 is AptIntegralDomain)
			{
				newResult = ((AptIntegralDomain)operand0).doBXOR((AptIntegralDomain)operand1);
			}
			else if (operand0 is AptBooleanDomain && operand1 is AptBooleanDomain)
			{
				newResult = ((AptBooleanDomain)operand0).doXOR((AptBooleanDomain)operand1);
			}
			else if (operand0 is AptNullableDomain && operand1 is AptNullableDomain)
			{
				AptValueDomain operand0Val = ((AptNullableDomain)operand0).ValDomain;
				AptValueDomain operand1Val = ((AptNullableDomain)operand1).ValDomain;
				// Bitwise XOR applies only when both inner domains are integral; any other inner
				// pair uses the logical doXOR.
				if (operand0Val is AptIntegralDomain && operand1Val is AptIntegralDomain)
				{
					newResult = ((AptNullableDomain)operand0).doBXOR((AptNullableDomain)operand1);
				}
				else
				{
					newResult = ((AptNullableDomain)operand0).doXOR((AptNullableDomain)operand1);
				}
			}
			else
			{
				// Domains of different kinds pass operand 0's value through unchanged.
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
			// A missing domain on either side or in the result ends narrowing early.
			if (op0v == null || op1v == null || val == null)
			{
				return;
			}
			// Unlike OR, only integral cases 1 to 8 and boolean case 13 narrow; every other value
			// type adds nothing.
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
				// XOR is its own inverse, so exact values on both sides pin op0: other 5 and
				// result 3 give op0 = 5 ^ 3 = 6.
				if (otherDomain.LowValue == otherDomain.HighValue && resultDomain.LowValue == resultDomain.HighValue)
				{
					long op0Value = otherDomain.LowValue ^ resultDomain.LowValue;
					// With zero mask ~v and ones mask v, every bit of op0 is marked as known.
					AptIntegralDomain exactOp0 = IntegralDomain.build(op0.ValueType, op0Value, op0Value, ~op0Value, op0Value, 2);
					constrainOperand(op0, exactOp0.intersect(op0Domain), coll);
				}
				break;
			}
			case 13:
				if (val.Constant)
				{
					bool resultValue = ((AptBooleanConstant)val).Value;
					if (op1v.Constant)
					{
						// With both booleans constant, op0 = result ^ other; for example, result
						// true and other false give op0 true.
						bool op0Value = resultValue ^ ((AptBooleanConstant)op1v).Value;
						constrainOperand(op0, BooleanConstant.forValue(op0Value), coll);
					}
				}
				break;
			}
		}

		public BitXorTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject)
			: base(prevTuple, associatedObject)
		{
			setupOperands(leftOperand, rightOperand);
		}
	}
}
