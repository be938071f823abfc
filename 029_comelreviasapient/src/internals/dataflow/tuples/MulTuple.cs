/*
 * Models multiplication for the dataflow pass. propagateValues refreshes both operands. For
 * matching integral, floating-point, array-object or nullable pairs, it takes the left domain's
 * doMUL result; any other pair passes the left operand's value through. constrain reverses the
 * product. For each operand that is a variable, the private helper divides the known result by the
 * other operand when that one is a constant. It then intersects the quotient with the operand's
 * current value and records it.
 */
namespace com.elrevia.sapient.internals.dataflow.tuples
{
    using IntegralDomain = com.elrevia.sapient.internals.dataflow.values.IntegralDomain;

    public class MulTuple : ExprTuple
    {
        public override int Code
        {
            get
            {
                return 1;
            }
        }
        public override string mnemo()
        {
            return "MUL";
        }

        public override void propagateValues()
        {
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = updateOperandValue(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = updateOperandValue(1);
            // Operands are refreshed first; on the early return no result is set.
            if (voidValues())
            {
                return;
            }
            com.elrevia.sapient.dataflow.values.AptValueDomain resVal;
            if (op0v is com.elrevia.sapient.dataflow.values.AptIntegralDomain && op1v is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                resVal = ((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v).doMUL((com.elrevia.sapient.dataflow.values.AptIntegralDomain)op1v);
            }
            else
            {
                if (op0v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain && op1v is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
                {
                    resVal = ((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v).doMUL((com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op1v);
                }
                else
                {
                    if (op0v is com.elrevia.sapient.dataflow.values.AptArrayObjectDomain && op1v is com.elrevia.sapient.dataflow.values.AptArrayObjectDomain)
                    {
                        resVal = ((com.elrevia.sapient.dataflow.values.AptArrayObjectDomain)op0v).doMUL((com.elrevia.sapient.dataflow.values.AptArrayObjectDomain)op1v);
                    }
                    else
                    {
                        if (op0v is com.elrevia.sapient.dataflow.values.AptNullableDomain && op1v is com.elrevia.sapient.dataflow.values.AptNullableDomain)
                        {
                            resVal = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v).doMUL((com.elrevia.sapient.dataflow.values.AptNullableDomain)op1v);
                        }
                        else
                        {
                            // Unlike the remainder tuple, a mismatched pair keeps the left
                            // operand's domain as the result instead of a bad domain.
                            resVal = op0v;
                        }
                    }
                }
            }

            setResultValue(resVal);
        }

        public override void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            // Narrowing runs only when goodResult accepts the current result.
            if (!goodResult())
            {
                return;
            }

            //We know that z = x*y => x = z/y and y = z/x.
            com.elrevia.sapient.dataflow.flowgraph.IVal op0 = operand(0);
            com.elrevia.sapient.dataflow.values.AptValueDomain op0v = operandValue(0);
            com.elrevia.sapient.dataflow.flowgraph.IVal op1 = operand(1);
            com.elrevia.sapient.dataflow.values.AptValueDomain op1v = operandValue(1);
            if (op0 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                constrain(val, (com.elrevia.sapient.dataflow.flowgraph.IVar)op0, op0v, op1v, coll);
            }

            if (op1 is com.elrevia.sapient.dataflow.flowgraph.IVar)
            {
                // The same helper serves the right operand with the roles swapped, so inside it
                // op0 is the operand being narrowed and op1v is the other operand's value.
                constrain(val, (com.elrevia.sapient.dataflow.flowgraph.IVar)op1, op1v, op0v, coll);
            }
        }

        /// <summary>
        /// Narrows one factor of z = x*y, given the required product val and the other factor's
        /// value. Only a constant other factor is used. For example, a product in [6, 12] with a
        /// constant 3 divides to [2, 4].
        /// </summary>
        private static void constrain(com.elrevia.sapient.dataflow.values.AptValueDomain val, com.elrevia.sapient.dataflow.flowgraph.IVar op0, com.elrevia.sapient.dataflow.values.AptValueDomain op0v, com.elrevia.sapient.dataflow.values.AptValueDomain op1v, com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection coll)
        {
            if (val is com.elrevia.sapient.dataflow.values.AptIntegralDomain)
            {
                //We know that z = x*y. And we have in hand z and y. So we find out...
                if (op1v.Constant)
                {
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain res = (com.elrevia.sapient.dataflow.values.AptIntegralDomain)val;
                    // The casts take the operand values to be of the same domain kind as the
                    // result.
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain op0v1 = (com.elrevia.sapient.dataflow.values.AptIntegralDomain)op0v;
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain op1v1 = (com.elrevia.sapient.dataflow.values.AptIntegralDomain)op1v;
                    com.elrevia.sapient.dataflow.values.AptIntegralDomain newOp0v = res.doDIV(op1v1);
                    // Intersecting keeps what was already known: if the operand was [3, 10] and
                    // the quotient is [2, 4], the constraint becomes [3, 4].
                    constrainOperand(op0, newOp0v.intersect(op0v1), coll);
                }
            }
            else if (val is com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)
            {
                if (op1v.Constant)
                {
                    com.elrevia.sapient.dataflow.values.AptFloatingPointDomain res = (com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)val;
                    com.elrevia.sapient.dataflow.values.AptFloatingPointDomain op0v1 = (com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op0v;
                    com.elrevia.sapient.dataflow.values.AptFloatingPointDomain op1v1 = (com.elrevia.sapient.dataflow.values.AptFloatingPointDomain)op1v;
                    // Floating-point results follow the same divide-and-intersect step as integral
                    // ones.
                    com.elrevia.sapient.dataflow.values.AptFloatingPointDomain newOp0v = res.doDIV(op1v1);
                    constrainOperand(op0, newOp0v.intersect(op0v1), coll);
                }
            }
            else
            {
                if (val is com.elrevia.sapient.dataflow.values.AptNullableDomain)
                {
                    if (op1v.Constant)
                    {
                        com.elrevia.sapient.dataflow.values.AptNullableDomain res = (com.elrevia.sapient.dataflow.values.AptNullableDomain)val;
                        com.elrevia.sapient.dataflow.values.AptNullableDomain op0v1 = (com.elrevia.sapient.dataflow.values.AptNullableDomain)op0v;
                        com.elrevia.sapient.dataflow.values.AptNullableDomain op1v1 = (com.elrevia.sapient.dataflow.values.AptNullableDomain)op1v;
                        // For nullable values, doDIV is held as the general AptValueDomain type
                        // before intersecting.
                        com.elrevia.sapient.dataflow.values.AptValueDomain newOp0v = res.doDIV(op1v1);
                        constrainOperand(op0, newOp0v.intersect(op0v1), coll);
                    }
                }
            }
        }

        public MulTuple(com.elrevia.sapient.dataflow.flowgraph.IVal leftOperand, com.elrevia.sapient.dataflow.flowgraph.IVal rightOperand, com.elrevia.sapient.dataflow.flowgraph.ITuple prevTuple, com.elrevia.sapient.apt.AptExpression associatedObject) : base(prevTuple, associatedObject)
        {
            // Operand 0 is the left factor and operand 1 the right.
            setupOperands(leftOperand, rightOperand);
        }
    }
}
