using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    /// <summary>
    /// Placeholder step that keeps its place in the flow graph while leaving all tracked values
    /// unchanged.
    /// </summary>
    public class NopTuple:Tuple
    {
        public override int Code
        {
            get
            {
                return 67;
            }
        }

        public NopTuple(ITuple prevTuple, AptObject associatedObject)
            : base(prevTuple, associatedObject)
        {
        }

        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null before iterating
        /// the targets.
        /// </summary>
        public override ITuple[] targets()
        {
            // no targets
            return null;
        }

        /// <summary>
        /// Any targetNumber, including out-of-range values, yields null; there is no range check.
        /// </summary>
        public override ITuple getTarget(int targetNumber)
        {
            // no targets
            return null;
        }

        public override IVar result()
        {
            // tuple has no result
            return null;
        }

        public override AptValueDomain resultValue()
        {
            // tuple has no result
            return null;
        }

        public override bool isTarget()
        {
            // tuple cannot be in any targets list
            return false;
        }

        public override bool transfersControl()
        {
            // tuple does not transfer control to any another tuple
            return false;
        }

        public override String mnemo()
        {
            // simple string representation for NOP
            return "NOP";
        }

        public override void propagateValues()
        {
            // no need to change any domain
        }
    }
}
