/*
 * Models exponentiation. Both operands are refreshed, and only a floating-point pair is evaluated
 * with doPOW. Any other pair gives the default domain for the backend type and TypeReference.
 * constrain learns nothing about the operands.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;

    public class PowTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 64;
            }
        }
        public override string mnemo()
        {
            return "Pow";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = updateOperandValue(1);
            // Returns before any result is set when voidValues reports true.
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resv;
            // Only floating-point operand pairs are computed; any other pair gives the default
            // domain of the result type, as the base alone tells nothing of the power.
            if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && op1v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                resv = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v).doPOW((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op1v);
            }
            else
            {
                // For example, an integral base and exponent land here and get no computed range.
                resv = com.elrevia.sapient.internals.dataflow.values.ValueDomain.getDefault(backEndType(), TypeReference);
            }

            setResultValue(resv);
        }

        /// <summary>
        /// Left empty, so a known power never narrows its base or exponent.
        /// </summary>
        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
        }

        public PowTuple(com.elrevia.sapient.dataflow.flowgraph.IVal leftOperand, com.elrevia.sapient.dataflow.flowgraph.IVal rightOperand, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            // Operand 0 becomes the receiver of doPOW and operand 1 its argument.
            setupOperands(leftOperand, rightOperand);
        }
    }
}
