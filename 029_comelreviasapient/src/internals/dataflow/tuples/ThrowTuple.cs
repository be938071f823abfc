/*
 * Models a throw: propagateValues only refreshes the thrown value, and markReachableBlocks marks
 * the block of the single target given to the constructor.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class ThrowTuple:ControlTuple
	{
		
		public override int Code
		{
			get
			{
				return 45;
			}
			
		}
		
		public override System.String mnemo()
		{
			return "THROW";
		}
		
		public override void  propagateValues()
		{
			updateOperandValue(0);
		}
		
		public override void  markReachableBlocks()
		{
			// No fall-through block is marked, and with a null target nothing becomes reachable
			// from here.
			ITuple target = getTarget(0);
			if (target != null)
				target.basicBlock().setAsReachable();
		}

        public ThrowTuple(IVal exVal, ITuple targetTuple, ITuple prevTuple, AptObject associatedObject) : base(prevTuple, associatedObject)
		{
			setupOperand(exVal);
			target = new ITuple[1];
			target[0] = targetTuple;
		}
	}
}
