/*
 * A control tuple with several possible targets. It computes no values; it only marks the basic
 * block of every non-null target reachable, then lets the base class do its own marking.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    public class PGotoTuple : ControlTuple
    {
        public override int Code
        {
            get
            {
                return 47;
            }
        }
        public override string mnemo()
        {
            return "PGOTO";
        }

        public override void propagateValues()
        {
        }

        public override void markReachableBlocks()
        {
            if (targets() != null)
            {
                for (int i = 0; i < targets().Length; ++i)
                {
                    com.elrevia.sapient.dataflow.flowgraph.ITuple tuple = getTarget(i);
                    // Null entries in the target array are skipped.
                    if (tuple != null)
                    {
                        tuple.basicBlock().setAsReachable();
                    }
                }
            }
            base.markReachableBlocks();
        }

        public PGotoTuple(com.elrevia.sapient.dataflow.flowgraph.ITuple[] targetTuples, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptObject assocObject) : base(prevTuple, assocObject)
        {
            // The given array is stored without checks; null entries are allowed, since the
            // marking loop skips them.
            target = targetTuples;
        }
    }
}
