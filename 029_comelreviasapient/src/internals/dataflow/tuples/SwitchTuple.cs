/*
 * Models a switch, with operand 0 as the switch value and target 0 as the default or end label.
 * Each case added by pushCase appends a label and its case value at the same index.
 * computeConstraints tells each case block that the switch variable holds that case's value.
 * markReachableBlocks marks the default block and every case block whose value can match the
 * switch value.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class SwitchTuple:ControlTuple
	{
		/// <summary>
		/// Only the DefaultLabel setter sets this; the constructor starts it false.
		/// </summary>
		private bool hasDefaultLabel;
		
		public LabelTuple DefaultLabel
		{
			set
			{
				// Overwrites the end label passed to the constructor.
				target[0] = value;
				hasDefaultLabel = true;
			}
			
		}
		public override int Code
		{
			get
			{
				return 42;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "SWITCH";
		}
		
		public override void  propagateValues()
		{
			for (int i = 0; i < myOperands.Length; i++)
			{
				updateOperandValue(i);
			}
		}
		
		public override void  computeConstraints(ConstraintTable table)
		{
			IVal op = operand(0);
			
			if (op.ValueKind == 1)
			{
				IVar var = (IVar) op;
				int varKind = var.VariableKind;
				int tableCount = operands().Length;
				
				if (varKind == 1)
				{
					// A temporary variable is constrained through the expression tuple that
					// produced it, so the case value is pushed back onto that expression's
					// operands.
					ExprTuple exprTuple = (ExprTuple) ((ITempVariable) var).sourceTuple();
					for (int i = 1; i < tableCount; i++)
					{
						// Cases that jump to the default target are skipped, since that block is
						// also reached by other values and must not be narrowed to one case value.
						if (getTarget(i) == getTarget(0))
							continue;
						
						ConstraintCollection interCollection = new ConstraintCollection();
						exprTuple.constrain(operandValue(i), interCollection);
						table.include(getTarget(i).basicBlock(), interCollection);
					}
				}
				else if (varKind == 2 || varKind == 3)
				{
					int varIndex = ((Var) var).VarIndex;
					for (int i = 1; i < tableCount; i++)
					{
						if (getTarget(i) == getTarget(0))
							continue;
						
						// Named variables (kinds 2 and 3) get the case value recorded directly by
						// index for the case block.
						table.include(getTarget(i).basicBlock(), varIndex, operandValue(i));
					}
				}
			}
		}
		
		public void  pushCase(LabelTuple label, IVal expr)
		{
			// Both arrays grow by one and are copied, keeping target i paired with operand i.
			int size = target.Length;
			ITuple[] newTargs = new ITuple[size + 1];
			IVal[] newOpds = new IVal[size + 1];
			for (int i = 0; i < size; i++)
			{
				newTargs[i] = target[i];
				newOpds[i] = myOperands[i];
			}
			newTargs[size] = label;
			newOpds[size] = expr;
			target = newTargs;
			myOperands = newOpds;
		}
		
		public ITuple defaultLabel()
		{
			return target[0];
		}
		
		public bool hasDefault()
		{
			return hasDefaultLabel;
		}
		
		public override void markReachableBlocks()
		{
			if (getTarget(0).basicBlock() == null)
			{
				if (ErrorLog.debug)
					ErrorLog.log(1, "getTarget(0).basicBlock() is null\n" + printBrief());
				return ;
			}
			
			getTarget(0).basicBlock().setAsReachable();
			AptValueDomain opVd = operandValue(0);
			if (opVd is AptIntegralDomain)
			{
				AptIntegralDomain swOp = (AptIntegralDomain) opVd;
				for (int i = 1; i < targets().Length; i++)
				{
					opVd = operandValue(i);
					if (getTarget(i).basicBlock() != null)
					{
						if (opVd is AptIntegralDomain)
						{
							AptIntegralDomain lbOp = (AptIntegralDomain) opVd;
							// && binds tighter than ||, so an empty switch domain marks every case
							// block. Otherwise a case is reachable when the ranges overlap and no
							// bit is known one on one side and zero on the other. A switch range
							// 0..3 against case 5 gives 3 >= 5 false, so that block is not marked.
							if ((swOp.LowValue <= lbOp.HighValue && swOp.HighValue >= lbOp.LowValue) && (((swOp.OnesBitMask & lbOp.ZeroBitMask) == 0) && ((lbOp.OnesBitMask & swOp.ZeroBitMask) == 0)) || swOp.isEmpty())
							{
								getTarget(i).basicBlock().setAsReachable();
							}
						}
						else
						{
							getTarget(i).basicBlock().setAsReachable();
						}
					}
					else
						ErrorLog.log(1, "getTarget(0).basicBlock() is null\n" + printBrief());
				}
			}
			else
			{
				/* switch value is unknown, every block is executable.
				* New: switch value is unknown, only label blocks are executable. */
				for (int i = 1; i < targets().Length; i++)
				{
					// With a non-integral switch value every case block is marked; a case without
					// a block is skipped.
					if (getTarget(i).basicBlock() != null)
						getTarget(i).basicBlock().setAsReachable();
				}
			}
		}

        public SwitchTuple(IVal expr, ITuple end, ITuple prevTuple, AptObject associatedObject) : base(prevTuple, associatedObject)
		{
			setupOperand(expr);
			target = new ITuple[1];
			target[0] = end;
			hasDefaultLabel = false;
		}
	}
}
