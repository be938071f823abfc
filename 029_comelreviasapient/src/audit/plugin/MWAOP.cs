/*
 * Flags binary expressions that combine an operator with an operand from another operator group
 * without parentheses, and offers an autofix that brackets the operands. visitBinaryExpression
 * strips one cast from each operand and asks five predicates in turn, one for each group the outer
 * operator can belong to: arithmetic, shift, bit, comparison and logical. Each predicate tests the
 * outer expression with parent set to true, so its own parentheses are ignored. It tests the
 * operands with parent false, so an operand already in parentheses never counts as a mix.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using static com.elrevia.sapient.apt.AptRuleKinds;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
    public class MWAOP : AuditRuleImpl
    {
        public MWAOP() : base(EXPRESSION_GRP)
        {
        }

        /// <summary>
        /// True if we have "[1 << 2] + 3"
        /// </summary>
        private static bool mixArithmetic(AptBinaryExpression ex, AptExpression left, AptExpression right)
        {
            if (!isArithmeticOp(ex, true))
            {
                return false;
            }
            // operands without shift or bit operations do not need checking
            if (!isShiftOp(left, false) && !isShiftOp(right, false) && !isBitOp(left, false) && !isBitOp(right, false))
            {
                return false;
            }
            // Reached only when at least one unparenthesized operand is a shift or bit operation,
            // for example a plus whose left operand is a bare and-expression.
            return true;
        }

        /// <summary>
        /// True if we have "[1 + 2] << 3"
        /// </summary>
        private static bool mixShift(AptBinaryExpression ex, AptExpression left, AptExpression right)
        {
            if (!isShiftOp(ex, true))
            {
                return false;
            }
            // The outer kind is kept so that a nested operator of the same group but a different
            // kind can be told from a repeated one. A left shift under a right shift is flagged,
            // while a left shift under a left shift is not.
            int type = ex.Kind;
            // case 1: arithmetic and bit operands always mix
            if (isArithmeticOp(left, false) || isArithmeticOp(right, false) || isBitOp(left, false) || isBitOp(right, false))
            {
                return true;
            }
            // case 2: operand overlap each other
            return isShiftOp(left, false) && left.Kind != type || isShiftOp(right, false) && right.Kind != type;
        }

        /// <summary>
        /// True if we have "[1 | 2] < 3"
        /// </summary>
        private static bool mixCmp(AptBinaryExpression ex, AptExpression left, AptExpression right)
        {
            if (!isCmpOp(ex, true))
            {
                return false;
            }
            // As with shifts, a less-than whose operand is a bare EB_EQUAL_Y comparison differs in
            // kind and is flagged, while an equality nested in an equality is not.
            int type = ex.Kind;
            // case 1: bit and logical operands always mix
            if (isBitOp(left, false) || isBitOp(right, false) || isLogicalOp(left, false) || isLogicalOp(right, false))
            {
                return true;
            }
            // case 2: operand overlap each other
            return isCmpOp(left, false) && left.Kind != type || isCmpOp(right, false) && right.Kind != type;
        }

        /// <summary>
        /// True if we have "[3 << 1] | 2"
        /// </summary>
        private static bool mixBit(AptBinaryExpression ex, AptExpression left, AptExpression right)
        {
            if (!isBitOp(ex, true))
            {
                return false;
            }
            // An and-operation under an or-operation differs in kind and is flagged, while an or
            // nested in an or is not.
            int type = ex.Kind;
            // case 1: comparison and shift operands always mix
            if (isCmpOp(left, false) || isCmpOp(right, false) || isShiftOp(left, false) || isShiftOp(right, false))
            {
                return true;
            }
            // case 2: operand overlap each other
            return isBitOp(left, false) && left.Kind != type || isBitOp(right, false) && right.Kind != type;
        }


        /// <summary>
        /// True if we have "true || (1 & 2)"
        /// </summary>
        private static bool mixLogical(AptBinaryExpression ex, AptExpression left, AptExpression right)
        {
            if (!isLogicalOp(ex, true))
            {
                return false;
            }
            // without a boolean comparison or a left bit operand only a right bit operand mixes
            if ((!isCmpOp(left, false) || !isBoolenCmp(left)) && (!isCmpOp(right, false) || !isBoolenCmp(right)) && !isBitOp(left, false))
            {
                return isBitOp(right, false);
            }
            // Reached when either operand is a bare bit operation or an unparenthesized equality
            // test with a boolean side, as in a == true || b. Nested logical operators and
            // relational tests such as a < b are never flagged by this predicate.
            return true;
        }

        /// <summary>
        /// Goes on only for EB_EQUAL_Y on a binary expression or for EB_NOT_EQUAL. It strips one
        /// cast from each side and reports whether either side has a boolean type, so x == 3 gives
        /// false and flag == true gives true.
        /// </summary>
        private static bool isBoolenCmp(AptExpression expr)
        {
            if ((!(expr is AptBinaryExpression) || expr.Kind != EB_EQUAL_Y) && expr.Kind != EB_NOT_EQUAL)
            {
                return false;
            }
            AptExpression left = skipCast(((AptBinaryExpression)expr).LeftOperand);
            AptExpression right = skipCast(((AptBinaryExpression)expr).RightOperand);
            return left.Type.BooleanType || right.Type.BooleanType;
        }

        /// <summary>
        /// Each predicate needs the outer kind to be in its own group, so at most one of the five
        /// can be true; the chain stops at the first true one.
        /// </summary>
        public override void visitBinaryExpression(AptBinaryExpression ex)
        {
            AptExpression left = skipCast(ex.LeftOperand);
            AptExpression right = skipCast(ex.RightOperand);
            if (!mixArithmetic(ex, left, right) && !mixShift(ex, left, right) && !mixBit(ex, left, right) && !mixCmp(ex, left, right) && !mixLogical(ex, left, right))
            {
                return;
            }
            // When message returns null, the method ends here and no autofix is attached.
            IAuditMessage m = message(ex, "AuditMWAOP");
            if (m == null)
            {
                return;
            }
            // Every operand that is a binary expression after cast stripping is bracketed,
            // whichever one caused the match. Literal or name operands get none, and for a cast
            // operand the parentheses go around the expression under the cast.
            SafeArrayList brackets = new SafeArrayList();
            if (left is AptBinaryExpression)
            {
                brackets.add(left);
            }
            if (right is AptBinaryExpression)
            {
                brackets.add(right);
            }
            RefactoringAutofixFactory.addParentheses(m, getAutoFixName(m), (AptExpression[])brackets.toArray(new AptExpression[brackets.size()]));
        }

        /// <summary>
        /// Removes exactly one cast level, so a cast of a cast yields the inner cast expression,
        /// which no predicate treats as an operator.
        /// </summary>
        private static AptExpression skipCast(AptExpression ex)
        {
            if (ex.Kind == EB_CAST)
            {
                ex = ((AptCastExpression)ex).Operand;
            }
            return ex;
        }

        /// <summary>
        /// When parent is false, an expression with any parentheses counts as no operator at all;
        /// when it is true, only the kind is checked. The four helpers below follow the same
        /// pattern. EB_MINUSMINUS_N is listed but returns false, like any unlisted kind.
        /// </summary>
        private static bool isArithmeticOp(AptExpression expr, bool parent)
        {
            if (expr.getNumberOfParentheses() != 0 && !parent)
            {
                return false;
            }
            switch (expr.Kind)
            {
                case EB_PLUS:
                case EB_MINUS:
                case EB_TIMES:
                case EB_DIVIDE:
                case EB_REMAINDER:
                case EB_PLUSPLUS_Y:
                case EB_MINUSMINUS_Y:
                    return true;
                case EB_MINUSMINUS_N:
                default:
                    return false;
            }
        }

        private static bool isShiftOp(AptExpression expr, bool parent)
        {
            if (expr.getNumberOfParentheses() != 0 && !parent)
            {
                return false;
            }
            switch (expr.Kind)
            {
                case EB_LSHIFT:
                case EB_RSHIFT:
                case EB_RSHIFTEX:
                    return true;
                default:
                    return false;
            }
        }

        private static bool isBitOp(AptExpression expr, bool parent)
        {
            if (expr.getNumberOfParentheses() != 0 && !parent)
            {
                return false;
            }
            switch (expr.Kind)
            {
                case EB_AND:
                case EB_XOR:
                case EB_OR:
                    return true;
                default:
                    return false;
            }
        }

        private static bool isCmpOp(AptExpression expr, bool parent)
        {
            if (expr.getNumberOfParentheses() != 0 && !parent)
            {
                return false;
            }
            switch (expr.Kind)
            {
                case EB_GT:
                case EB_GE:
                case EB_LT:
                case EB_LE:
                case EB_EQUAL_Y:
                case EB_NOT_EQUAL:
                    return true;
                default:
                    return false;
            }
        }

        private static bool isLogicalOp(AptExpression expr, bool parent)
        {
            if (expr.getNumberOfParentheses() != 0 && !parent)
            {
                return false;
            }
            switch (expr.Kind)
            {
                case EB_LOG_AND:
                case EB_LOG_OR:
                    return true;
                default:
                    return false;
            }
        }
    }
}
