/*
 * Represents a label in a dataflow tuple sequence: it produces no result or value, has no targets
 * and never transfers control itself. It counts as a target only while the inherited Used flag is
 * set. During reachability marking it passes reachability on to the block of the following tuple.
 * It also keeps an optional redirection to another label and an optional name.
 */
using System;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
	public class LabelTuple:Tuple
	{
		public override int Code
		{
			get
			{
				return 40;
			}
			
		}
		override public bool isTarget()
		{
			return Used;
		}
		override public bool transfersControl()
		{
			return false;
		}
		override public ITuple[] targets()
		{
			return null;
		}
		override public ITuple getTarget(int targetNumber)
		{
			return null;
		}
		override public IVar result()
		{
			return null;
		}
		override public AptValueDomain resultValue()
		{
			return null;
		}
		override public System.String mnemo()
		{
			return "LABEL";
		}
		public LabelTuple getRedirection()
		{
			return redirection;
		}
		public void  setRedirection(LabelTuple t)
		{
			redirection = t;
		}
		/// <summary>
		/// A label computes nothing, so there are no values to pass on.
		/// </summary>
		override public void  propagateValues()
		{
		}
		override public void  markReachableBlocks()
		{
			// Reachability flows straight through to the next tuple's basic block; a label with no
			// Next marks nothing.
			ITuple tt = Next;
			if (tt != null)
				tt.basicBlock().setAsReachable();
		}
		/// <summary> Makes a new label tuple</summary>
		public LabelTuple(ITuple prevTuple, AptObject associatedObject):base(prevTuple, associatedObject)
		{
		}
		
		public LabelTuple(ITuple prevTuple, AptObject associatedObject, string name):base(prevTuple, associatedObject)
		{
            myName = name;
		}

        public override string ToString()
        {
            // With name L the text becomes "L " followed by the base text.
            if (myName == null)
                return base.ToString();
            else
                return myName + ' ' + base.ToString();
        }
		
		/// <summary>
		/// Stays null until setRedirection is called.
		/// </summary>
		private LabelTuple redirection;
        private string myName;
	}
}
