/*
 * Models object creation. All constructor operands are refreshed from last to first, and the
 * enclosing basic block then runs updateValuesForCall. The tuple keeps any result value it already
 * has and builds an object domain for TypeReference only when none is set. constrain is empty.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using BasicBlock = com.elrevia.sapient.internals.dataflow.flowgraph.BasicBlock;
    using ObjectDomain = com.elrevia.sapient.internals.dataflow.values.ObjectDomain;

    public class NewTuple : VarArgsTuple
    {
        public override int Code
        {
            get
            {
                return 29;
            }
        }
        public override string mnemo()
        {
            return "NEW";
        }

        public override void propagateValues()
        {
            int i = nOperands();
            while (--i >= 0)
            {
                updateOperandValue(i);
            }

            ((BasicBlock)basicBlock()).updateValuesForCall();
            com.elrevia.sapient.dataflow.values.AptValueDomain val = resultValue();
            // A result set on an earlier pass is kept instead of being rebuilt.
            if (val == null)
            {
                val = ObjectDomain.build(10, TypeReference, TypeReference);
            }

            setResultValue(val);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
        }

        public NewTuple(com.elrevia.sapient.dataflow.flowgraph.IVal[] operands, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(operands, prevTuple, associatedObject)
        {
        }

        /// <summary>
        /// Variant for an assert statement; it passes 14 to the base constructor, where the
        /// expression form passes no such value.
        /// </summary>
        public NewTuple(com.elrevia.sapient.dataflow.flowgraph.IVal[] operands, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptAssertStatement associatedObject) : base(operands, 14, prevTuple, (com.elrevia.sapient.apt.AptObject)associatedObject)
        {
        }
    }
}
