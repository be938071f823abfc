/*
 * Ends a function by pointing at the exit label. Both constructors store that label as the only
 * target, and one of them also sets up the returned value as operand 0. propagateValues refreshes
 * that operand only when operands exist. markReachableBlocks marks just the exit label's block
 * reachable.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using AptObject = com.elrevia.sapient.apt.AptObject;
    using IVal = com.elrevia.sapient.dataflow.flowgraph.IVal;
    using IVar = com.elrevia.sapient.dataflow.flowgraph.IVar;
    using ITuple = com.elrevia.sapient.dataflow.flowgraph.ITuple;
    using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;
    using ConstraintCollection = com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection;

    public class ReturnTuple : ControlTuple
    {
        public override int Code
        {
            get
            {
                return 43;
            }
        }
        public override string mnemo()
        {
            return "RETURN";
        }

        public override void propagateValues()
        {
            // Guards the form built by the second constructor, which sets up no operand.
            if (myOperands != null)
            {
                updateOperandValue(0);
            }
        }

        public override void markReachableBlocks()
        {
            ITuple targetTuple = getTarget(0);
            if (targetTuple != null)
            {
                // A null exit label leaves every block unmarked here.
                targetTuple.basicBlock().setAsReachable();
            }
        }

        public ReturnTuple(IVal retVal, ITuple prevTuple, AptObject associatedObject, LabelTuple exitLabel) : base(prevTuple, associatedObject)
        {
            setupOperand(retVal);
            target = new ITuple[1];
            target[0] = exitLabel;
        }

        public ReturnTuple(ITuple prevTuple, AptObject associatedObject, LabelTuple exitLabel) : base(prevTuple, associatedObject)
        {
            target = new ITuple[1];
            target[0] = exitLabel;
        }
    }
}
