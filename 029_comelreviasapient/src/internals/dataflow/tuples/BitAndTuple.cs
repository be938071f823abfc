/*
 * Models a BAND tuple. propagateValues ANDs two operand domains, bitwise for integral values and
 * logically for boolean or wrapped non-integral values, and falls back to the left operand's value
 * otherwise. constrain narrows variable operands from a known result. Integral narrowing needs the
 * other operand to hold a single value, and boolean narrowing applies only to a constant result
 * when that result or the other operand is true.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	using AptBooleanDomain				= com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptExpression					= com.elrevia.sapient.apt.AptExpression;
	using AptIntegralDomain				= com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptNullableDomain				= com.elrevia.sapient.dataflow.values.AptNullableDomain;
	using AptValueDomain				= com.elrevia.sapient.dataflow.values.AptValueDomain;
	using ConstraintCollection			= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
	using ITuple						= com.elrevia.sapient.dataflow.flowgraph.ITuple;
	using IVal							= com.elrevia.sapient.dataflow.flowgraph.IVal;
	using IVar							= com.elrevia.sapient.dataflow.flowgraph.IVar;

	public class BitAndTuple : ExprTuple
	{
		public override int Code
		{
			get
			{
				return (12);
			}
		}

		public override String mnemo()
		{
			return ("BAND");
		}

		public override void propagateValues()
		{
			AptValueDomain operand0 = updateOperandValue(0);
			AptValueDomain operand1 = updateOperandValue(1);

			if (voidValues())
			{
				return;
			}

			AptValueDomain result;

			// When both operands are variables and hasSymbolicValue holds for operand 0 with 1 or
			// for operand 1 with 0, the result is operand 0's value and no arithmetic is done.
			if (operand(0) is IVar && operand(1) is IVar &&
				(hasSymbolicValue(operand(0), 1)
				|| hasSymbolicValue(operand(1), 0)))
			{
				result = operandValue(0);
			}
			else if (operand0 is AptIntegralDomain && operand1 is AptIntegralDomain)
			{
				result = ((AptIntegralDomain)operand0).doBAND((AptIntegralDomain)operand1);
			}
			else if (operand0 is AptBooleanDomain && operand1 is AptBooleanDomain)
			{
				result = ((AptBooleanDomain)operand0).doAND((AptBooleanDomain)operand1);
			}
			else if (operand0 is AptNullableDomain && operand1 is AptNullableDomain)
			{
				// For nullable pairs the wrapped values decide: two integral wrapped values use
				// doBAND, anything else uses doAND.
				AptValueDomain operand0Val = ((AptNullableDomain)operand0).ValDomain;
				AptValueDomain operand1Val = ((AptNullableDomain)operand1).ValDomain;
				if ((operand0Val is AptIntegralDomain) && (operand1Val is AptIntegralDomain))
				{
					result = ((AptNullableDomain)operand0).doBAND((AptNullableDomain)operand1);
				}
				else
				{
					result = ((AptNullableDomain)operand0).doAND((AptNullableDomain)operand1);
				}
			}
			else
			{
				// Unmatched pairs pass the left operand's value through instead of producing
				// BadDomain.
				result = operand0;
			}
			setResultValue(result);
		}

		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			if (!(goodResult()))
			{
				return;
			}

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
		} // End of method constrain

		private static void constrain(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			// The variable's value type selects the rule; types not listed get no constraint.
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
						// Both operand values must share a value type before they are cast as
						// integral.
						if (op1v.ValueType != op0v.ValueType)
						{
							break;
						}
						AptIntegralDomain result = (AptIntegralDomain)val;
						AptIntegralDomain of = (AptIntegralDomain)op0v;
						AptIntegralDomain with = (AptIntegralDomain)op1v;
						// For a single value c, bits set in c must match the result, while bits
						// clear in c are free. So each result bound is OR-ed with the type's
						// minimum or maximum restricted to those clear bits, the zero mask keeps
						// only zeros inside c, and the result's ones mask is passed as it is. For
						// example, with c = 0x0F, a result of 0x05 and a type ranging 0 to 255,
						// the bounds become 0x05 to 0xF5.
						if (with.LowValue == with.HighValue)
						{
							long bitVal = with.LowValue;
							long lowVal = (result.LowValue | (~bitVal & of.minTypeValue()));
							long highVal = (result.HighValue | (~bitVal & of.maxTypeValue()));
							long onesMask = (result.OnesBitMask);
							long zeroMask = (result.ZeroBitMask & bitVal);
							AptIntegralDomain newVal = IntegralDomain.build(op0.ValueType, lowVal, highVal, zeroMask, onesMask, 2);
							ExprTuple.constrainOperand(op0, newVal.intersect(of), coll);
						}
						break;
					}
				case 13:
					{
						if (val.Constant)
						{
							// A constant true result forces the operand to true. A constant false
							// result with a constant true other operand forces the operand to
							// false.
							if (((AptBooleanConstant)val).Value || (op1v.Constant && ((AptBooleanConstant)op1v).Value))
							{
								// To get a constant value (i.e., TRUE),
								// the operand must also be the constant value

								ExprTuple.constrainOperand(op0, val, coll);
							}
						}
						break;
					}
				case 21:
					{
						if (val.Constant)
						{
							// The same rule applies to nullable constants, reading the wrapped
							// boolean; a non-constant other operand counts as unknown.
							AptValueDomain opVal = ((NullableConstant)val).ValDomain;
							AptValueDomain op1Val = op1v.Constant ? ((NullableConstant)op1v).ValDomain : null;
							if ((opVal is BooleanConstant && ((BooleanConstant)opVal).Value)
								|| (op1Val is BooleanConstant && ((BooleanConstant)op1Val).Value))
							{
								// To get a constant value (i.e., TRUE),
								// the operand must also be the constant value

								ExprTuple.constrainOperand(op0, val, coll);
							}
						}
						break;
					}
				default:
					{
						break;
					}
			} // End of switch on type of operand
		} // End of method constrain

		/// <summary>
		/// Operands are stored left then right, so each variable operand is narrowed against the
		/// other's value.
		/// </summary>
		public BitAndTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperands(leftOperand, rightOperand);
		}
	} // End of class BitAndTuple
}
