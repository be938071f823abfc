/*
 * Models the not-equal comparison, producing a boolean domain. propagateValues first tries a
 * symbolic shortcut that yields constant false for two variable operands when the hasSymbolicValue
 * checks succeed. Otherwise it dispatches on the operand domains to the matching doNE and falls
 * back to the default boolean domain. constrain works backward from a constant boolean result. It
 * flips that result into an equality fact and hands each variable operand to
 * EQ_Tuple.constrainForEq, so equality and inequality share one narrowing routine.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using BooleanConstant = com.elrevia.sapient.internals.dataflow.values.BooleanConstant;
    using BooleanDomain = com.elrevia.sapient.internals.dataflow.values.BooleanDomain;

    public class NE_Tuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 20;
            }
        }
        public override string mnemo()
        {
            return "NE";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = updateOperandValue(1);
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resVal;
            // The shortcut needs both operands to be variables and operand 0's ValueType to be
            // neither 10 nor 11. Then either hasSymbolicValue(operand 0, 1) or
            // hasSymbolicValue(operand 1, 0) is enough to make the result constant false without
            // looking at the domains.
            if (operand(0) is com.elrevia.sapient.dataflow.flowgraph.IVar && operand(0).ValueType != 10 && operand(0).ValueType != 11 && operand(1) is com.elrevia.sapient.dataflow.flowgraph.IVar && (hasSymbolicValue(operand(0), 1) || hasSymbolicValue(operand(1), 0)))
            {
                resVal = BooleanConstant.forFalse();
            }
            else
            {
                if (op0v is com.elrevia.sapient.dataflow.values.AptIntegralDomain && op1v is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
                {
                    resVal = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op1v);
                }
                else
                {
                    if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && op1v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                    {
                        resVal = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op1v);
                    }
                    else
                    {
                        if (op0v is com.elrevia.sapient.dataflow.values.AptBooleanDomain && op1v is com.elrevia.sapient.dataflow.values.AptBooleanDomain)
                        {
                            resVal = ((com.elrevia.sapient.dataflow.values.AptBooleanDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptBooleanDomain)op1v);
                        }
                        else
                        {
                            if (op0v is com.elrevia.sapient.dataflow.values.AptPointerDomain && op1v is com.elrevia.sapient.dataflow.values.AptPointerDomain)
                            {
                                resVal = ((com.elrevia.sapient.dataflow.values.AptPointerDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptPointerDomain)op1v);
                            }
                            else
                            {
                                // A nullable value compared to an object domain is handled from
                                // the nullable side. The next branch covers the reverse order by
                                // swapping receiver and argument, which works because not-equal
                                // does not depend on operand order.
                                if (op0v is com.elrevia.sapient.dataflow.values.AptNullableDomain && op1v is com.elrevia.sapient.dataflow.values.AptObjectDomain)
                                {
                                    resVal = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptObjectDomain)op1v);
                                }
                                else
                                {
                                    if (op1v is com.elrevia.sapient.dataflow.values.AptNullableDomain && op0v is com.elrevia.sapient.dataflow.values.AptObjectDomain)
                                    {
                                        resVal = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)op1v).doNE((com.elrevia.sapient.dataflow.values.AptObjectDomain)op0v);
                                    }
                                    else
                                    {
                                        // Object pairs reach this branch only when neither
                                        // nullable-with-object branch above matched.
                                        if (op0v is com.elrevia.sapient.dataflow.values.AptObjectDomain && op1v is com.elrevia.sapient.dataflow.values.AptObjectDomain)
                                        {
                                            resVal = ((com.elrevia.sapient.dataflow.values.AptObjectDomain)op0v).doNE((com.elrevia.sapient.dataflow.values.AptObjectDomain)op1v);
                                        }
                                        else
                                        {
                                            // Any other pairing, such as an integral against a
                                            // boolean domain, gives the default boolean domain.
                                            resVal = BooleanDomain.getDefault();
                                        }
                                    }
                                }
                            }
                        }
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

            // Only a constant true or false result can be turned back into a fact about the
            // operands.
            if (!(val is com.elrevia.sapient.dataflow.values.AptBooleanConstant))
            {
                return;
            }

            // An inequality result becomes an equality fact: NE true means the operands differ, so
            // eqval is false; NE false makes eqval true.
            bool eqval = !((com.elrevia.sapient.dataflow.values.AptBooleanConstant)val).Value;
            com.elrevia.sapient.dataflow.flowgraph.IVal op0 = operand(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = operandValue(0);
            com.elrevia.sapient.dataflow.flowgraph.IVal op1 = operand(1);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = operandValue(1);
            if (op0 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                // Each variable operand is narrowed against the other operand's value, with the
                // roles swapped for the second call; both calls pass true as the second argument.
                EQ_Tuple.constrainForEq(eqval, true, (com.elrevia.sapient.dataflow.flowgraph.IVar)op0, op0v, op1v, coll);
            }

            if (op1 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                EQ_Tuple.constrainForEq(eqval, true, (com.elrevia.sapient.dataflow.flowgraph.IVar)op1, op1v, op0v, coll);
            }
        }

        /// <summary>
        /// Passes 13 to the base constructor, as NotTuple does, instead of the two-argument form
        /// the arithmetic tuples use.
        /// </summary>
        public NE_Tuple(com.elrevia.sapient.dataflow.flowgraph.IVal leftOperand, com.elrevia.sapient.dataflow.flowgraph.IVal rightOperand, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(13, prevTuple, (com.elrevia.sapient.apt.AptObject)associatedObject)
        {
            setupOperands(leftOperand, rightOperand);
        }
    }
}
