/*
 * A single-operand tuple that only keeps its operand's value current. It has no targets and no
 * result variable or value, is never a target, and does not transfer control.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    public class RequireTuple : Tuple
    {
        public override int Code
        {
            get
            {
                return 61;
            }
        }

        /// <summary>
        /// The operand is set up at index 0, the index propagateValues refreshes.
        /// </summary>
        public RequireTuple(com.elrevia.sapient.dataflow.flowgraph.IVal operandVal, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptObject associatedObject) : base(prevTuple, associatedObject)
        {
            setupOperand(operandVal);
        }

        public override com.elrevia.sapient.dataflow.flowgraph.ITuple[] targets()
        {
            return null;
        }

        public override com.elrevia.sapient.dataflow.flowgraph.ITuple getTarget(int targetNumber)
        {
            return null;
        }

        public override com.elrevia.sapient.dataflow.flowgraph.IVar result()
        {
            return null;
        }

        public override com.elrevia.sapient.dataflow.values.AptValueDomain resultValue()
        {
            return null;
        }

        public override bool isTarget()
        {
            return false;
        }

        public override bool transfersControl()
        {
            return false;
        }

        public override string mnemo()
        {
            return "REQUIRE";
        }

        public override void propagateValues()
        {
            // The one operand is refreshed, and nothing else is computed or recorded.
            updateOperandValue(0);
        }
    }
}
