/*
 * Models an ASSUME tuple with one operand and no result, value or targets. When constraints are
 * computed, it records a true value for the operand in the basic block of the following tuple. It
 * reports transfersControl as true and isTarget as false.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	using AptExpression					= com.elrevia.sapient.apt.AptExpression;
	using AptObject						= com.elrevia.sapient.apt.AptObject;
	using AptValueDomain				= com.elrevia.sapient.dataflow.values.AptValueDomain;
	using ConstraintCollection			= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;
	using ConstraintTable				= com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintTable;
	using IBasicBlock					= com.elrevia.sapient.dataflow.flowgraph.IBasicBlock;
	using ITempVariable					= com.elrevia.sapient.dataflow.flowgraph.ITempVariable;
	using ITuple						= com.elrevia.sapient.dataflow.flowgraph.ITuple;
	using IVal							= com.elrevia.sapient.dataflow.flowgraph.IVal;
	using IVar							= com.elrevia.sapient.dataflow.flowgraph.IVar;

	public class AssumeTuple : Tuple
	{
		public override int Code
		{
			get
			{
				return (60);
			}
		}

		/*
		 * ============================================================
		 * Constructors
		 * ============================================================
		 */
		public AssumeTuple(IVal operandVal, ITuple prevTuple, AptObject associatedObject)
		: base(prevTuple, associatedObject)
		{
			setupOperand(operandVal);
		}

		/*
		 * ============================================================
		 * Methods
		 * ============================================================
		 */
		public override ITuple[] targets()
		{
			return null;
		}

		public override ITuple getTarget(int targetNumber)
		{
			return null;
		}

		public override IVar result()
		{
			return null;
		}

		public override AptValueDomain resultValue()
		{
			return null;
		}

		public override bool isTarget()
		{
			return false;
		}

		public override bool transfersControl()
		{
			return true;
		}

		public override String mnemo()
		{
			return ("ASSUME");
		}

		public override void propagateValues()
		{
			// Only the operand value is refreshed; there is no result to set.
			updateOperandValue(0);
		} // End of method propagateValues		

		public override void computeConstraints(ConstraintTable table)
		{
			ITuple next = Next;

			// With no following tuple there is no block to attach a constraint to.
			if (next == null)
			{
				return;
			}

			// The block taken is the following tuple's block, not the one holding this tuple.
			IBasicBlock block = Next.basicBlock();

			IVal operand0 = operand(0);

			// Only do assume for operand tuple of variable might need to extend to cover registers
			// That hold the result of an operation.at this moment
			if (operand0.ValueKind == 1)
			{
				IVar var = (IVar)operand0;

				int varKind = var.VariableKind;
				// A kind 1 variable is cast to ITempVariable. The tuple that produced it is then
				// asked what its operands must be for it to yield true, and those constraints are
				// added to the table for the block.
				if (varKind == 1)
				{
					ITempVariable tempVar = (ITempVariable)var;

					ExprTuple tempTuple = (ExprTuple)tempVar.sourceTuple();

					ConstraintCollection tupleCollection = new ConstraintCollection();

					tempTuple.constrain(BooleanConstant.forTrue(), tupleCollection);

					table.include(block, tupleCollection);
				}
				else if (varKind == 2 || varKind == 3)
				{
					int varIndex = ((Var)var).VarIndex;
					table.include(block, varIndex, BooleanConstant.forTrue());
				}
			}
		} // End of method computeConstraints		
	} // End of class AssumeTuple
}
