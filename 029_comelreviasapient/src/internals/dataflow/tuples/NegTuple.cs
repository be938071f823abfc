/*
 * Models arithmetic negation of one operand. propagateValues takes doNEG from an integral,
 * floating-point or nullable domain and otherwise passes the operand's value through unchanged.
 * constrain inverts the step. It negates the required result to get the operand's value, then
 * intersects that with the operand's current domain when the operand is a variable of the same
 * domain kind.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;

    public class NegTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 22;
            }
        }
        public override string mnemo()
        {
            return "NEG";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            // Only the single operand is refreshed; the early return leaves the result unset.
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resVal;
            //negation of integral value or floating point value.
            if (op0v is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                resVal = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v).doNEG();
            }
            else
            {
                if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    resVal = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v).doNEG();
                }
                else
                {
                    if (op0v is com.elrevia.sapient.dataflow.values.AptNullableDomain)
                    {
                        resVal = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v).doNEG();
                    }
                    else
                    {
                        // Any other domain kind passes through, so the result equals the operand's
                        // value.
                        resVal = op0v;
                    }
                }
            }

            setResultValue(resVal);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            if (!goodResult())
            {
                return;
            }

            com.elrevia.sapient.dataflow.flowgraph.IVal op0 = operand(0);
            // Constants and other non-variable operands receive no constraint.
            if (op0 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                com.elrevia.sapient.dataflow.values.AptValueDomain op0v = operandValue(0);
                //negation of integral value or floating point value.
                if (val is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    // Negation undoes itself: if the result must be [-5, -2], the operand must be
                    // [2, 5].
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain newVal = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)val).doNEG();
                    // An integral result is applied only when the operand's own value is integral
                    // too; otherwise the negated value is dropped.
                    if (op0v is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                    {
                        com.elrevia.sapient.dataflow.values.AptIntegralDomain op0v1 = (com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v;
                        // For example, an operand currently in [0, 3] and a negated result of [2,
                        // 5] intersect to [2, 3].
                        constrainOperand((com.elrevia.sapient.dataflow.flowgraph.IVar)op0, newVal.intersect(op0v1), coll);
                    }
                }
                else
                {
                    if (val is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                    {
                        // Floating-point results follow the same negate-and-intersect rule.
                        com.elrevia.sapient.dataflow.values.AptFloatingPointDomain newVal = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)val).doNEG();
                        // The floating case checks the operand's domain before casting, as the
                        // integral case does.
                        if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                        {
                            com.elrevia.sapient.dataflow.values.AptFloatingPointDomain op0v1 = (com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v;
                            constrainOperand((com.elrevia.sapient.dataflow.flowgraph.IVar)op0, newVal.intersect(op0v1), coll);
                        }
                    }
                }
            }
        }

        public NegTuple(com.elrevia.sapient.dataflow.flowgraph.IVal operandVal, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            // Unary tuple: the single operand is set up at index 0.
            setupOperand(operandVal);
        }
    }
}
