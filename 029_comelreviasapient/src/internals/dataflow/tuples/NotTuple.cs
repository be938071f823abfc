/*
 * Models logical negation. propagateValues takes doNOT from a boolean or nullable operand and
 * falls back to the default boolean domain. constrain turns a constant result into the opposite
 * constant for a variable operand.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using BooleanConstant = com.elrevia.sapient.internals.dataflow.values.BooleanConstant;
    using BooleanDomain = com.elrevia.sapient.internals.dataflow.values.BooleanDomain;

    public class NotTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 24;
            }
        }
        public override string mnemo()
        {
            return "NOT";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resv;
            if (op0v is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
            {
                resv = ((com.elrevia.sapient.dataflow.values.AptBooleanDomain)op0v).doNOT();
            }
            else
            {
                if (op0v is com.elrevia.sapient.dataflow.values.AptNullableDomain)
                {
                    resv=((com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v).doNOT();
                }
                else
                {
                // Any other operand kind, such as an integral, gives the default boolean domain
                // instead of passing the operand through.
                resv = BooleanDomain.getDefault();
                }
            }
            setResultValue(resv);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            if (!goodResult())
            {
                return;
            }

            // Only a constant result says which value the operand must have.
            if (!(val is com.elrevia.sapient.dataflow.values.AptBooleanConstant))
            {
                return;
            }

            com.elrevia.sapient.dataflow.flowgraph.IVal op0 = operand(0);
            if (op0 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                bool value = ((com.elrevia.sapient.dataflow.values.AptBooleanConstant)val).Value;
                // A NOT result of true forces the operand to false, and false forces it to true.
                // The constant is passed as is, without intersecting it with the operand's current
                // value.
                constrainOperand((com.elrevia.sapient.dataflow.flowgraph.IVar)op0, BooleanConstant.forValue(!value), coll);
            }
        }

        /// <summary>
        /// Passes 13 to the base constructor, as NE_Tuple does.
        /// </summary>
        public NotTuple(com.elrevia.sapient.dataflow.flowgraph.IVal operandVal, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(13, prevTuple, (com.elrevia.sapient.apt.AptObject)associatedObject)
        {
            setupOperand(operandVal);
        }
    }
}
