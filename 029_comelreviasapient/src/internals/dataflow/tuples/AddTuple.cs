/*
 * Models an ADD expression in the flow graph. propagateValues picks an addition from the kinds of
 * the two operand domains and stores the result, and constrain works backwards from a known result
 * to narrow whichever operands are variables. Pairs the code cannot combine yield the BadDomain
 * instance. constrain reads the operand values that propagation left behind, so it only narrows
 * after those values are in place.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	using AptArrayObjectDomain			= com.elrevia.sapient.dataflow.values.AptArrayObjectDomain;
	using AptBooleanDomain				= com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptExpression					= com.elrevia.sapient.apt.AptExpression;
	using AptFloatingPointDomain		= com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
	using AptIntegralDomain				= com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptNullableDomain				= com.elrevia.sapient.dataflow.values.AptNullableDomain;
	using AptObjectDomain				= com.elrevia.sapient.dataflow.values.AptObjectDomain;
	using AptPointerDomain				= com.elrevia.sapient.dataflow.values.AptPointerDomain;
	using AptValueDomain				= com.elrevia.sapient.dataflow.values.AptValueDomain;
	using ConstraintCollection			= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
	using IBasicBlock					= com.elrevia.sapient.dataflow.flowgraph.IBasicBlock;
	using ITuple						= com.elrevia.sapient.dataflow.flowgraph.ITuple;
	using IVal							= com.elrevia.sapient.dataflow.flowgraph.IVal;
	using IVar							= com.elrevia.sapient.dataflow.flowgraph.IVar;
	using ObjectConstant				= com.elrevia.sapient.internals.dataflow.values.ObjectConstant;

	public class AddTuple : ExprTuple
	{
		public override int Code
		{
			get
			{
				return (4);
			}
		}

		/*
		 * ============================================================
		 * Methods
		 * ============================================================
		 */
		public override String mnemo()
		{
			return ("ADD");
		}

		public override void propagateValues()
		{
			// Both operands are refreshed before voidValues is checked; on that early return
			// setResultValue is not called, so the previously stored result stays as it was.
			AptValueDomain operand0 = updateOperandValue(0);
			AptValueDomain operand1 = updateOperandValue(1);

			if (voidValues())
			{
				return;
			}

			AptValueDomain result;
			// Same-kind numeric, array and nullable pairs are tested before any object handling,
			// so each of these pairs goes to its own doADD.
			if ((operand0 is AptIntegralDomain) && (operand1 is AptIntegralDomain))
			{
				result = ((AptIntegralDomain)operand0).doADD((AptIntegralDomain)operand1);
			}
			else if ((operand0 is AptFloatingPointDomain) && (operand1 is AptFloatingPointDomain))
			{
				result = ((AptFloatingPointDomain)operand0).doADD((AptFloatingPointDomain)operand1);
			}
			else if ((operand0 is AptArrayObjectDomain) && (operand1 is AptArrayObjectDomain))
			{
				result = ((AptArrayObjectDomain)operand0).doADD((AptArrayObjectDomain)operand1);
			}
			else if ((operand0 is AptPointerDomain) && (operand1 is AptIntegralDomain))
			{
				// Only pointer plus integral in that order matches here; an integral left operand
				// with a pointer right operand is not tested in this branch.
				result = ((AptPointerDomain)operand0).doADD((AptIntegralDomain)operand1);
			}
			else if ((operand0 is AptNullableDomain) && (operand1 is AptNullableDomain))
			{
				result = ((AptNullableDomain)operand0).doADD((AptNullableDomain)operand1);
			}
			else if (operand0 is AptObjectDomain)
			{
				AptObjectDomain ao0 = (AptObjectDomain)operand0;
				// A string on the left takes the right operand as a raw domain whatever its kind,
				// so a non-string right side is still combined by the string's doADD.
				if (ao0.isStringDomain())
				{
					// The Constant flag chooses the cast: a constant string is handled as
					// StringConstant, any other as StringDomain.
					if (ao0.Constant)
					{
						result = ((StringConstant)ao0).doADD(operand1);
					}
					else
					{
						result = ((StringDomain)ao0).doADD(operand1);
					}
				}
				else if (operand1 is AptObjectDomain)
				{
					// both are object domains
					AptObjectDomain ao1 = (AptObjectDomain)operand1;
					if (ao1.isStringDomain())
					{
						if (ao1.Constant)
						{
							// The string is the right operand here, so doADDLeft is called on it
							// with the left operand as its argument, keeping the operands' order.
							result = ((StringConstant)ao1).doADDLeft(operand0);
						}
						else
						{
							result = ((StringDomain)ao1).doADDLeft(operand0);
						}
					}
					else
					{
						result = BadDomain.getInstance();
					}
				}
				else if (operand1 is AptIntegralDomain)
				{
					// ao0 is an object domain, trust that operand1 represents a variable or expression in allocated storage, 
					//  so go ahead and assume it is a pointer. This will get all relative addressing calculations
					AptType feAO0 = ao0.frontEndType();
					// Only a pointer front-end type is accepted; the result keeps the object's
					// mask and passes that type as both type arguments to build. The integral
					// operand's value does not enter the result.
					if (feAO0 != null && feAO0.Pointer)
					{
						result = ObjectDomain.build(ao0.getMask(), feAO0, feAO0);
					}
					else
					{
						result = BadDomain.getInstance();
					}
				}
				else
				{
					// ao0 is an object domain, don't know what to do with operand 1
					result = BadDomain.getInstance();
				}
			}
			else if (operand1 is AptObjectDomain)
			{
				// operand0 is something else and operand 1 is an object domain
				AptObjectDomain ao1 = (AptObjectDomain)operand1;
				// This mirrors the left-object case with the roles swapped: a string on the right,
				// or a pointer-typed object on the right added to an integral left operand.
				if (ao1.isStringDomain())
				{
					if (ao1.Constant)
					{
						result = ((StringConstant)ao1).doADDLeft(operand0);
					}
					else
					{
						result = ((StringDomain)ao1).doADDLeft(operand0);
					}
				}
				else if (operand0 is AptIntegralDomain)
				{
					// ao1 is an object domain, trust that operand0 represents a variable or expression in allocated storage, 
					//  so go ahead and assume it is a pointer. This will get all relative addressing calculations
					AptType feAO1 = ao1.frontEndType();
					if (feAO1 != null && feAO1.Pointer)
					{
						result = ObjectDomain.build(ao1.getMask(), feAO1, feAO1);
					}
					else
					{
						result = BadDomain.getInstance();
					}
				}
				else
				{
					// ao1 is an object domain, don't know what to do with operand 0
					result = BadDomain.getInstance();
				}
			}
			else
			{
				result = BadDomain.getInstance();
			}

			setResultValue(result);
		}

		public override void constrain(AptValueDomain val, ConstraintCollection coll)
		{
			// Nothing is narrowed unless goodResult holds for this tuple.
			if (!(goodResult()))
			{
				return;
			}
			IVal operand0 = operand(0);
			AptValueDomain op0v = operandValue(0);

			IVal operand1 = operand(1);
			AptValueDomain op1v = operandValue(1);

			// Each variable operand is narrowed on its own, with the other operand's value passed
			// as the addend, so one call may constrain both operands.
			if (operand0 is IVar)
			{
				constrain(val, (IVar)operand0, op0v, op1v, coll);
			}
			if (operand1 is IVar)
			{
				constrain(val, (IVar)operand1, op1v, op0v, coll);
			}
		} //end of method constraint

		private static void constrain(AptValueDomain val, IVar op0, AptValueDomain op0v, AptValueDomain op1v, ConstraintCollection coll)
		{
			// A missing value for either operand or for the result stops the narrowing.
			if (op0v == null || op1v == null || val == null) return;

			// The result's domain kind selects the arithmetic. Object, pointer and array results
			// fall through every branch and get no constraint.
			if (val is AptIntegralDomain)
			{
				// Only a constant addend c is used. Since result = x + c, x must lie in result -
				// c, intersected with x's current value. For example, a result in [10,20] with c =
				// 3 gives [7,17], and an earlier range of [0,15] for x narrows that to [7,15].
				if (op1v.Constant)
				{
					AptIntegralDomain result = (AptIntegralDomain)val;
					AptIntegralDomain of = (AptIntegralDomain)op0v;
					AptIntegralDomain with = (AptIntegralDomain)op1v;
					AptIntegralDomain newVal = result.doSUB(with);
					ExprTuple.constrainOperand(op0, newVal.intersect(of), coll);
				}
			}
			else if (val is AptFloatingPointDomain)
			{
				if (op1v.Constant)
				{
					AptFloatingPointDomain result = (AptFloatingPointDomain)val;
					AptFloatingPointDomain of = (AptFloatingPointDomain)op0v;
					AptFloatingPointDomain with = (AptFloatingPointDomain)op1v;
					AptFloatingPointDomain newVal = result.doSUB(with);
					ExprTuple.constrainOperand(op0, newVal.intersect(of), coll);
				}
			}
			else if (val is AptNullableDomain)
			{
				if (op1v.Constant)
				{
					AptNullableDomain result = (AptNullableDomain)val;
					AptNullableDomain of = (AptNullableDomain)op0v;
					AptNullableDomain with = (AptNullableDomain)op1v;
					AptValueDomain newVal = result.doSUB(with);
					ExprTuple.constrainOperand(op0, newVal.intersect(of), coll);
				}
			}
		} //end of method constraint

		/// <summary>
		/// Operands are stored left then right, so operand(0) is the left operand and operand(1)
		/// the right one.
		/// </summary>
		public AddTuple(IVal leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperands(leftOperand, rightOperand);
		}
	} //end of class AddTuple
}
