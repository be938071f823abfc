using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.flowgraph;

using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;


namespace com.elrevia.sapient.internals.dataflow.tuples
{
	/// <summary>
	/// Marks entry to or exit from a synchronised region. It has no result and no targets, and
	/// control simply falls through to the next tuple.
	/// </summary>
	public class SyncTuple:Tuple
	{
		private bool mode;
		
		public override int Code
		{
			get
			{
				return 46;
			}
			
		}
		public bool Entry
		{
			get
			{
				return mode;
			}
			
		}
		
		public override bool isTarget()
		{
			return false;
		}
		
		public override bool transfersControl()
		{
			return false;
		}
		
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
		
		
		public override String mnemo()
		{
			return "SYNC";
		}
		
		public override void  propagateValues()
		{
			// On entry the block's values are refreshed as they are for a call, because the shown
			// code makes the same updateValuesForCall call.
			if (mode)
			{
				// Clean up the in scope info.  If not locally sync then
				// either we are a superset of the locally sync'ed vars or we
				// are the essential vars of a callers sync'ed region
				//
				((BasicBlock)basicBlock()).updateValuesForCall();
			}
			updateOperandValue(0);
		}
		
		public override void  markReachableBlocks()
		{
			ITuple next = Next;
			// Only the following tuple's block becomes reachable; when there is no next tuple,
			// nothing is marked.
			if (next != null)
				next.basicBlock().setAsReachable();
		}

        public SyncTuple(IVal syncVal, bool modeVal, ITuple prevTuple, AptObject associatedObject) : base(prevTuple, associatedObject)
		{
			setupOperand(syncVal);
			mode = modeVal;
		}
	}
}
