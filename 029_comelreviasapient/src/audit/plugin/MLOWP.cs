/*
 * Reports a logical and/or expression whose direct operand is an unparenthesized logical
 * expression of the other kind, and attaches an autofix that parenthesizes those operands. Boolean
 * & and | count as logical alongside && and ||.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Finds logical "or" and logical "and" expressions that are not
	/// parenthesized in order to avoid problems stemming from the precedence of
	/// these two operators. 
	/// </summary>
    public class MLOWP : AuditRuleImpl
    {
        public MLOWP() : base(EXPRESSION_GRP)
        {
        }

        public override void visitBinaryExpression(AptBinaryExpression expr)
        {
            if (!isLogicalOp(expr))
            {
                return; // no problems
            }

            int kind = expr.Kind;
            // rhs is the left operand and lhs the right one, each with at most one enclosing cast
            // removed.
            AptExpression rhs = skipCast(expr.LeftOperand);
            AptExpression lhs = skipCast(expr.RightOperand);

            // getKind yields the operand's own kind only for an unparenthesized logical operand,
            // else the parent's kind. In a && b || c the left operand gives AND against OR and is
            // reported; a || b || c is not.
            int leftOp = getKind(kind, rhs);
            int rightOp = getKind(kind, lhs);

            if (leftOp == kind && rightOp == kind)
            {
                return; // no violation
            }

            // there is a problem, report
            var msg = message(expr, "AuditMLOWP.1");
            if (msg != null)
            {
                // Only operands whose kind differs are wrapped, so in a && b || c the fix touches
                // a && b alone.
                SafeArrayList parens = new SafeArrayList();
                if (leftOp != kind)
                {
                    parens.add(rhs);
                }
                if (rightOp != kind)
                {
                    parens.add(lhs);
                }
                RefactoringAutofixFactory.addParentheses(msg, getAutoFixName(msg), (AptExpression[])parens.toArray(new AptExpression[parens.size()]));
            }
        }

        /// <summary>
        /// Strips one cast level only; a cast nested inside another is not seen as a logical
        /// operand.
        /// </summary>
        private static AptExpression skipCast(AptExpression ex)
        {
            if (ex.Kind == AstConstants.KIND_CAST_EXPRESSION)
            {
                ex = ((AptCastExpression)ex).Operand;
            }
            return ex;
        }

        private static bool isLogicalOp(AptExpression expr)
        {
            switch (expr.Kind)
            {
                case AstConstants.KIND_LOGICAL_AND:
                case AstConstants.KIND_LOGICAL_OR:
                    {
                        return true;
                    }

                case AstConstants.KIND_BITWISE_OR:
                case AstConstants.KIND_BITWISE_AND:
                    {
                        // Bitwise & and | count only when the expression's type is boolean.
                        return expr.Type.BooleanType;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        private static int getKind(int cop, AptExpression operand)
        {
            if (operand.getNumberOfParentheses() == 0 && isLogicalOp(operand))
            {
                return ((AptBinaryExpression)operand).Kind;
            }
            return cop;
        }
    }
}
