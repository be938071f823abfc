/*
 * Models an ASG tuple that copies its single operand's value into the result. On constraining, it
 * passes a known value back to the operand if that operand is a Var. The flags hold POST_INC or
 * POST_DEC, which adjust the value in constrain, and the ASSIGN_TO_ZERO bit, which propagateValues
 * recomputes on every update.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	using AptBooleanConstant			= com.elrevia.sapient.dataflow.values.AptBooleanConstant;
	using AptExpression					= com.elrevia.sapient.apt.AptExpression;
	using AptFloatingPointDomain		= com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
	using AptIntegralDomain				= com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptNullableDomain				= com.elrevia.sapient.dataflow.values.AptNullableDomain;
	using AptObjectDomain				= com.elrevia.sapient.dataflow.values.AptObjectDomain;
	using AptValueDomain				= com.elrevia.sapient.dataflow.values.AptValueDomain;
	using ConstraintCollection			= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
	using IBasicBlock					= com.elrevia.sapient.dataflow.flowgraph.IBasicBlock;
	using ITempVariable					= com.elrevia.sapient.dataflow.flowgraph.ITempVariable;
	using ITuple						= com.elrevia.sapient.dataflow.flowgraph.ITuple;
	using IVal							= com.elrevia.sapient.dataflow.flowgraph.IVal;
	using IVar							= com.elrevia.sapient.dataflow.flowgraph.IVar;


	/// <summary>
	/// Assignment Tuple <BR />
	/// Generates an assignment to a result variable.  Copies values from an operand to a result variable.
	/// </summary>
	public class AssignmentTuple : ExprTuple
	{
		/// <summary>
		/// Bit values for flags. constrain compares flags for equality with POST_INC and POST_DEC,
		/// so when any other bit such as ASSIGN_TO_ZERO is also set, the step adjustment is
		/// skipped.
		/// </summary>
		public const int POST_INC         = 1;
		public const int POST_DEC         = 2;
		public const int ASSIGN_TO_ZERO   = 4;

		private int flags;

		public override int Code
		{
			get
			{
				return (31);
			}
		}

		public int Flags
		{
			get
			{
				return flags;
			}
		}

		public override String mnemo()
		{
			return ("ASG");
		}

		public override void propagateValues()
		{
			AptValueDomain operand = updateOperandValue(0);
			if (voidValues())
			{
				return;
			}
			AptValueDomain result = operand;
			// ASSIGN_TO_ZERO is cleared and then set again only when the result held before this
			// update is an object domain reporting Null. Other bits keep their values.
			flags &= ~ASSIGN_TO_ZERO;
			// This is read before setResultValue, so it reflects the previous result and not the
			// operand just copied.
			AptValueDomain currentValue = getResultValue();
			if (currentValue is AptObjectDomain)
			{
				AptObjectDomain object1 = (AptObjectDomain)currentValue;
				if (object1.Null)
				{
					flags |= ASSIGN_TO_ZERO;
				}
			}
			setResultValue(result);
		}

		public override void constrain(AptValueDomain valueArg, ConstraintCollection coll)
		{
			if (!(goodResult()))
			{
				return;
			}

			IVal result = operand(0);
			AptValueDomain operand0Val = valueArg;

			// Only Var operands are narrowed; any other operand is left alone.
			if (result is Var)
			{
				Var tvar = (Var)result;
				int varKind = tvar.VariableKind;

				// Check for constant increment or decrement
				if (varKind == 2 || varKind == 3)
				{
					if (flags == POST_INC)
					{
						if (operand0Val is AptIntegralDomain)
						{
							operand0Val = ((AptIntegralDomain)operand0Val).doINC();
						}
						else if (operand0Val is AptFloatingPointDomain)
						{
							operand0Val = ((AptFloatingPointDomain)operand0Val).doINC();
						}
					}
					else if (flags == POST_DEC)
					{
						if (operand0Val is AptIntegralDomain)
						{
							operand0Val = ((AptIntegralDomain)operand0Val).doDEC();
						}
						else if (operand0Val is AptFloatingPointDomain)
						{
							operand0Val = ((AptFloatingPointDomain)operand0Val).doDEC();
						}
					}

				}
				ExprTuple.constrainOperand(tvar, operand0Val, coll);
			}  //end of if testing for a variable
		} //end of method constrain

		public AssignmentTuple(IVar leftOperand, IVal rightOperand, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperand(rightOperand);
			// Only this constructor assigns ResultVar, from the left operand; the others do not
			// set it here.
			ResultVar = leftOperand;
			flags = 0;
		}

		public AssignmentTuple(IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperand(operandVal);
			flags = 0;
		}

		public AssignmentTuple(int resultType, IVal operandVal, ITuple prevTuple, AptExpression associatedObject)
		: base(resultType, prevTuple, associatedObject)
		{
			setupOperand(operandVal);
			flags = 0;
		}

		public AssignmentTuple(IVal operandVal, int specialFlags, ITuple prevTuple, AptExpression associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperand(operandVal);
			// This is the only constructor that takes flags from the caller, such as POST_INC or
			// POST_DEC; the others start at zero.
			flags = specialFlags;
		}

	} //end of class AssignmentTuple
}
