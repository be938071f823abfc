/*
 * Models the remainder of two operands for the dataflow pass. propagateValues refreshes both
 * operand values. When both come from the same integral, floating-point or nullable domain, it
 * asks the left domain for its doMOD result; a mismatched pair gives the shared BadDomain
 * instance. constrain works backward from a known result. It narrows only the left operand, only
 * when that operand is a variable, and only for an integral result with a constant power-of-two
 * divisor, where makeIntegralConstraint builds the narrowed domain.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;

    public class ModTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 3;
            }
        }

        public override string mnemo()
        {
            return "MOD";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = updateOperandValue(1);
            // Both operands are refreshed before this check, so even on the early return, which
            // sets no result, the operand values are up to date.
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resVal;
            if (op0v is com.elrevia.sapient.dataflow.values.AptIntegralDomain && op1v is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                resVal = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v).doMOD((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op1v);
            }
            else
            {
                if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && op1v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    resVal = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v).doMOD((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op1v);
                }
                else if (op0v is com.elrevia.sapient.dataflow.values.AptNullableDomain && op1v is com.elrevia.sapient.dataflow.values.AptNullableDomain)
                {
                    resVal = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v).doMOD((com.elrevia.sapient.dataflow.values.AptNullableDomain)op1v);
                }
                else
                {
                    // Operands of different kinds, or of a kind not listed above, give the
                    // BadDomain singleton rather than either operand's value.
                    resVal = com.elrevia.sapient.internals.dataflow.values.BadDomain.getInstance();
                }
            }

            setResultValue(resVal);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            // No narrowing is tried unless goodResult accepts the current result.
            if (!goodResult())
            {
                return;
            }

            com.elrevia.sapient.dataflow.flowgraph.IVal op0 = operand(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = operandValue(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = operandValue(1);
            // The divisor is never narrowed; only a variable dividend can receive a constraint.
            if (op0 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                constrain1(val, (com.elrevia.sapient.dataflow.flowgraph.IVar)op0, op0v, op1v, coll);
            }
        }

        private static void constrain1(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.dataflow.flowgraph.IVar op0, com.elrevia.sapient.dataflow.values.AptValueDomain op0v, com.elrevia.sapient.dataflow.values.AptValueDomain op1v, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            if (val is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                // Both the divisor and the required result must be single constants; otherwise
                // nothing is learned.
                if (op1v.Constant && val.Constant)
                {
                    com.elrevia.sapient.dataflow.values.AptValueDomain newOp1v = makeIntegralConstraint((com.elrevia.sapient.dataflow.values.AptIntegralDomain)val, (com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v, (com.elrevia.sapient.dataflow.values.AptIntegralDomain)op1v);
                    // A null return means the divisor failed the power-of-two test. The built
                    // domain is intersected with the dividend's current value, so what was already
                    // known about it is kept.
                    if (newOp1v != null)
                    {
                        constrainOperand(op0, newOp1v.intersect(op0v), coll);
                    }
                }
            }
            else
            {
                if (val is com.elrevia.sapient.internals.dataflow.values.NullableDomain)
                {
                }
            }
        }

        private static com.elrevia.sapient.dataflow.values.AptValueDomain makeIntegralConstraint(com.elrevia.sapient.dataflow.values.AptIntegralDomain res, com.elrevia.sapient.dataflow.values.AptIntegralDomain op0, com.elrevia.sapient.dataflow.values.AptIntegralDomain op1)
        {
            long op1val = op1.LowValue;
            // Power-of-two test: 8 & 7 is 0, so 8 passes, while 6 & 5 is 4, so 6 fails.
            if ((op1val & (op1val - 1L)) == 0L)
            {
                // Only the bits below the divisor m, selected by m - 1, are taken from the
                // result's bit masks and OR-ed into the dividend's masks, while the dividend's low
                // and high bounds are kept. With m = 8 and a result ones mask of 5,
                // res.OnesBitMask & 7 is 5, so the dividend gains bits 0 and 2 in its ones mask.
                return IntegralDomain.build(res.ValueType, op0.LowValue, op0.HighValue, op0.ZeroBitMask | ((~res.ZeroBitMask) & (op1val - 1L)), op0.OnesBitMask | (res.OnesBitMask & (op1val - 1L)), 2);
            }
            else
            {
                return null;
            }
        }

        public ModTuple(com.elrevia.sapient.dataflow.flowgraph.IVal leftOperand, com.elrevia.sapient.dataflow.flowgraph.IVal rightOperand, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            setupOperands(leftOperand, rightOperand);
        }
    }
}
