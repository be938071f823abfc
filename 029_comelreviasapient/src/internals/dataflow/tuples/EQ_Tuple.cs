/*
 * Models an equality test in the dataflow graph, producing a Boolean result. propagateValues
 * combines the two operand domains forward, picking a comparison by their domain kinds. constrain
 * works backward: when the test is required to be a known true or false, each variable operand is
 * narrowed against the other operand's domain through constrainForEq. That helper dispatches on
 * the variable's value type to integral, Boolean, nullable or object-constant rules. constrainVar
 * records each narrowing, first passing it on to the tuple that computed a temporary. This class
 * always passes forNE as false.
 */
using static com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.dataflow.tuples
{
    public class EQ_Tuple : ExprTuple
    {
		/// <summary>
		/// The result domain type is fixed as BOOLEAN at construction, whatever the operand types.
		/// </summary>
		public EQ_Tuple(IVal leftOperand, IVal rightOperand, 
            ITuple prevTuple, AptExpression associatedObject)

            : base(BOOLEAN, prevTuple, associatedObject)
        {          
            setupOperands(leftOperand, rightOperand);
        }


		public override int Code
		{
			get
			{
				return 19;
			}
		}

		public override string mnemo()
        {
			return ("EQ");
        }
        
        public override void propagateValues()
        {
            AptValueDomain v1 = updateOperandValue(0);
            AptValueDomain v2 = updateOperandValue(1);

            if (voidValues())
            {
                return;
            }

            AptValueDomain result;
            // Short-circuits to true when both operands are variables, operand 0's value type is
            // neither 10 nor 11, and hasSymbolicValue finds a link between the two in either
            // direction. In that case the domains are not compared at all.
            if ((operand(0) is IVar) && 
                (operand(0).ValueType != 10) &&
                (operand(0).ValueType != 11) && 
                (operand(1) is IVar) &&  
                (hasSymbolicValue(operand(0), 1) ||
                 hasSymbolicValue(operand(1), 0)))
            {
                result = BooleanConstant.forTrue();
            }
            else if (v1 is AptIntegralDomain && v2 is AptIntegralDomain)
            {
                result = ((AptIntegralDomain)v1).doEQ((AptIntegralDomain)v2);
            }
            else if (v1 is AptFloatingPointDomain && 
                     v2 is AptFloatingPointDomain)
            {
                result = ((AptFloatingPointDomain)v1).
                    doEQ((AptFloatingPointDomain)v2);
            }                
            else if (v1 is AptBooleanDomain && 
                     v2 is AptBooleanDomain)
            {
                result = ((AptBooleanDomain)v1).doEQ((AptBooleanDomain)v2);
            }
            else if (v1 is AptNullableDomain && v2 is AptObjectDomain)
            {
                // For a nullable compared with an object domain, the nullable side always makes
                // the comparison, so the next branch swaps the operands to keep it the receiver.
                result = ((AptNullableDomain)v1).
                    doEQ((AptObjectDomain)v2);
            }
            else if (v2 is AptNullableDomain && v1 is AptObjectDomain)
            {
                result = ((AptNullableDomain)v2).
                    doEQ((AptObjectDomain)v1);
            }
            else if (v1 is AptObjectDomain && 
                     v2 is AptObjectDomain)
            {
                result = ((AptObjectDomain)v1).doEQ((AptObjectDomain)v2);
            }
            else if (v1 is AptPointerDomain &&
                     v2 is AptPointerDomain)
            {
                result = ((AptPointerDomain)v1).doEQ((AptPointerDomain)v2);
            }
            else
            {
                // Pairs with no comparison rule, such as integral against floating point, fall
                // back to the default Boolean domain.
                result = BooleanDomain.getDefault();
            }
            
            setResultValue(result);
        }

        public override void constrain(AptValueDomain val, ConstraintCollection coll)
        {
            if (!goodResult())
                return;

            // Only a Boolean constant request can be used; any other requested domain gives
            // nothing to narrow.
            if (!(val is AptBooleanConstant))
                return;

            bool requested = ((AptBooleanConstant)val).Value;

            IVal op0 = operand(0);
            AptValueDomain op0v = operandValue(0);
            IVal op1 = operand(1);
            AptValueDomain op1v = operandValue(1);

            // Each operand that is a variable is narrowed separately, using the other operand's
            // current domain as the comparison value. When both are variables, both get narrowed.
            if (op0 is IVar)
            {
                constrainForEq(requested, false, (IVar)op0, op0v, op1v, coll);
            }

            if (op1 is IVar)
            {
                // A mismatch where only the right operand's domain is Boolean is merely logged
                // when ErrorLog.debug is set; the narrowing below still runs.
                if (!(op0v is AptBooleanDomain) && (op1v is AptBooleanDomain))
                {
                    if (ErrorLog.debug)
                        ErrorLog.log(1, 
                            printBrief() + AptObject + "\n");
                }
                constrainForEq(requested, false, (IVar)op1, op1v, op0v, coll);
            }
        }

        /// <summary>
        /// This routine factors out the commonality between the three
        /// EQ-family of routines. if forNE is true then this is
        /// being used to constrain the variable in a NE operation.
        /// This considerably affects the results that can be asserted,
        /// because a NE with constants tells us much more than an
        /// EQ with the same constants.
        /// </summary>
        internal static void constrainForEq(bool requestedResult,
            bool forNE, IVar op0, AptValueDomain op0v,
            AptValueDomain op1v, ConstraintCollection coll)
        {
            // Only variables of kind 2, 3, 7 or TEMPORARY are narrowed; every other kind returns
            // without pushing anything.
            if (op0.VariableKind == 2 ||
                op0.VariableKind == 3 ||
                op0.VariableKind == 7 ||
                op0.VariableKind == IVar_Fields.TEMPORARY)
            {
                AptValueDomain constraint;
                switch (op0.ValueType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:

                        // For value types 1 through 8, both domains must be integral; otherwise no
                        // constraint is made.
                        if (!(op0v is AptIntegralDomain &&
                              op1v is AptIntegralDomain))
                        {
                            break;
                        }

                        constraint = makeIntegralConstraint(requestedResult,
                             (AptIntegralDomain)op0v, (AptIntegralDomain)op1v);

                        // A null constraint means the comparison yields nothing about the
                        // variable, so nothing is pushed.
                        if (constraint != null)
                        {
                            constrainVar(op0, constraint, coll);
                        }
                        break;

                    // Value types 10, 11 and 20 give no constraint.
                    case 10:
                    case 11:
                        break;

                    case BOOLEAN:
                        if (op1v.ValueType != BOOLEAN)
                        {
                            break;
                        }

                        // A requested true pins the variable to the other side's Boolean value,
                        // and a requested false pins it to the negation. For example, for x ==
                        // true required to be false, x is constrained to false.
                        AptBooleanDomain b1 = (AptBooleanDomain)op1v;
                        if (requestedResult)
                        {
                            constrainVar(op0, b1, coll);
                        }
                        else
                        {
                            constrainVar(op0, b1.doNOT(), coll);
                        }
                        break;

                    case 20:
                        break;

                    case 21:
                        // For the nullable value type, if either side is not a nullable domain,
                        // the object-constant rule is tried instead.
                        if (!(op0v is AptNullableDomain &&
                              op1v is AptNullableDomain))
                        {
                            constrainForObjectConstant(requestedResult, op0, op0v, op1v, coll);
                            break;
                        }

                        AptNullableDomain nullable0 = (AptNullableDomain)op0v;
                        AptNullableDomain nullable1 = (AptNullableDomain)op1v;

                        // When the right side is a constant and both wrapped domains are integral,
                        // the integral rule narrows the left's wrapped value, and the result is
                        // wrapped back as an object domain.
                        if (nullable0.ValDomain is AptIntegralDomain &&
                            nullable1.ValDomain is AptIntegralDomain &&
                            nullable1.Constant)
                        {
                            constraint = makeIntegralConstraint(requestedResult,
                                 (AptIntegralDomain)nullable0.ValDomain,
                                 (AptIntegralDomain)nullable1.ValDomain);

                            if (constraint != null)
                            {
                                // With a requested true and forNE false, the variable takes the
                                // constant's own mask; otherwise the two masks are merged by
                                // buildBinaryMask.
                                int mask = 0;
                                if (requestedResult &&
                                    !forNE)
                                {
                                    mask = nullable1.getMask();
                                }
                                else
                                {
                                    mask = ((NullableDomain)nullable0).buildBinaryMask(nullable1);
                                }

                                ExprTuple.constrainOperand(op0,
                                    ObjectDomain.build(mask, nullable0.CompileTimeType, constraint),
                                    coll);
                            }
                            break;
                        }

                        // Boolean nullables against a constant work the same way: true copies the
                        // constant's mask and value, while false merges the masks and negates the
                        // constant's value. Other nullable combinations push nothing.
                        if (nullable0.ValDomain is AptBooleanDomain &&
                            nullable1.ValDomain is AptBooleanDomain &&
                            nullable1.Constant)
                        {
                            if (requestedResult)
                            {
                                ExprTuple.constrainOperand(op0,
                                    ObjectDomain.build(nullable1.getMask(), nullable0.CompileTimeType, nullable1.ValDomain),
                                    coll);
                            }
                            else
                            {
                                ExprTuple.constrainOperand(op0,
                                    ObjectDomain.build(((NullableDomain)nullable0).buildBinaryMask(nullable1), nullable0.CompileTimeType,
                                        ((AptBooleanDomain)nullable1.ValDomain).doNOT()),
                                    coll);
                            }
                        }

                        break;

                    // Value types 0 and 14 to 16 are compared against object constants only.
                    case 0:
                    case 14:
                    case 15:
                    case 16:
                        constrainForObjectConstant(requestedResult, op0, op0v, op1v, coll);
                        break;

                    default:
                        break;
                }
            }
        }

        private static void constrainForObjectConstant(bool requestedResult,
            IVar op0, AptValueDomain op0v,
            AptValueDomain op1v, ConstraintCollection coll)
        {
            // Nothing is learned unless the right side is an object constant and the left an
            // object domain.
            if (op1v is AptObjectConstant &&
                op0v is AptObjectDomain)
            {
                AptObjectConstant oc = ((AptObjectConstant)op1v);
                AptObjectDomain odm = (AptObjectDomain)op0v;
                if (requestedResult)
                {
                    // Required equality makes the variable exactly the constant.
                    constrainVar(op0, op1v, coll);
                }
                else
                {
                    ObjectDomain odm1;
                    // Now we have a couple of cases. If the op0 
                    // is not null-tolerant, we can return one thing.
                    // If it is we can return another. Depends
                    // on whether the constant value we have
                    // is "null" or not.

                    if (oc.Value == null)
                    {
                        if (op0v is AptNullableDomain)
                        {
                            // op0 is a null-filter. It must
                            // have an impact.
                            odm1 = ObjectDomain.build(
                                8,
                                odm.CompileTimeType,
                                ((AptNullableDomain)odm).ValDomain);
                        }
                        else
                        {
                            // op0 is something else, we can't
                            // get new information from this
                            // constraint, except that the object
                            // is allocated...
                            odm1 = ObjectDomain.build(
                                8,
                                odm.frontEndType(),
                                odm.frontEndType());
                        }
                    }
                    else
                    {
                        // op0 is known not to be this value.
                        odm1 = new ObjectAntiConstant(oc);
                    }

                    constrainVar(op0, odm1, coll);
                }
            }
        }

        /// <summary>
        /// Records dom for the variable. A temporary's constraint is first handed to the tuple that
        /// produced it, through sourceTuple, so the narrowing can continue into that tuple's own
        /// operands. The temporary itself is then pushed onto coll as well.
        /// </summary>
        private static void constrainVar(IVar var, AptValueDomain dom,
            ConstraintCollection coll)
        {
            int kind = var.VariableKind;

            if (kind == IVar_Fields.TEMPORARY)
            {
                ExprTuple et = (ExprTuple)((ITempVariable)var).sourceTuple();
                et.constrain(dom, coll);
            }
            coll.push(var, dom);
        }

        /// <summary>
        /// Builds the narrowed range for idm0 given the other side idm1, or returns null when
        /// nothing can be said.
        /// </summary>
        private static AptValueDomain makeIntegralConstraint(
            bool requestedResult,
            AptIntegralDomain idm0, AptIntegralDomain idm1)
        {
            long low = idm1.LowValue;
            long high = idm1.HighValue;

            // For required equality, the variable is clipped to the other side's range: x in [0,
            // 10] compared with [3, 5] becomes [3, 5].
            if (requestedResult)
            {
                // This is the simple constraint. It has to be within
                // the bounds of the constant.
                return (IntegralDomain.intersectRange(idm0, low, high));
            }

            // The complex case.
            if (low == high)
            {
                // We only do this for constants, because its easier!
                long r0l = idm0.LowValue;
                long r0h = idm0.HighValue;
                // A required inequality with a single constant helps only when the constant sits
                // at an end of the variable's range. For x in [0, 10], x != 10 gives [0, 9], and x
                // != 0 gives [1, 10] through the branch below.
                if (r0h == high)
                {
                    // Make the high one less than the high value (if they
                    // match) or make the low value one greater than the high.
                    return (IntegralDomain.intersectRange(idm0,
                        r0l, r0h - 1));
                }
                else
                {
                    if (r0l == low)
                    {
                        return (IntegralDomain.intersectRange(idm0,
                            r0l + 1, r0h));
                    }
                }
            }

            // Any other case, such as x != 5 for x in [0, 10] or an inequality against a range
            // that is not a constant, yields null, and the caller then pushes no constraint.
            return null;
        }
    }
}
