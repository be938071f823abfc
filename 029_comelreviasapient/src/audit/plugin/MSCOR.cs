/*
 * Reports reachable shift expressions, compound shift assignments included, whose shift count may
 * fall outside 0 to one less than the result type's bit width. The count's range comes from the
 * right operand's data-flow domain. The width is 64 for 64-bit integer types, after unwrapping a
 * nullable type, and 32 otherwise.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
    /// <summary>
	/// Finds shift operators that have possibility to shift left result variable
	/// more than size of this variable type.
	/// </summary>
    public class MSCOR : AuditRuleImpl
    {
        public MSCOR() : base(EXPRESSION_GRP | DATAFLOW_REQ)
        {
        }

        public override void visitBinaryExpression(AptBinaryExpression expr)
        {
            if (!expr.Reachable)
            {
                return; // we trust analysis, but the check is basic anyway
            }

            switch (expr.Kind)
            {
                case AstConstants.KIND_SHIFT_LEFT:
                case AstConstants.KIND_SHIFT_RIGHT:
                case AstConstants.KIND_SHIFT_RIGHT_CS:
                case AstConstants.KIND_SHIFT_LEFT_ASSIGN:
                case AstConstants.KIND_SHIFT_RIGHT_ASSIGN:
                case AstConstants.KIND_SHIFT_RIGHT_CS_ASSIGN:
                    {
                        break;
                    }

                default:
                    {
                        return;
                    }

            }

            AptIntegralDomain shiftCount = getAsIntegral(expr.RightOperand.Domain);
            if (shiftCount != null && !shiftCount.isEmpty())
            {
                int size = isTypeLong(expr.Type) ? 64 : 32;
                long high = shiftCount.HighValue;
                long low = shiftCount.LowValue;
                bool inRange = true;
                // The range is judged only when it overlaps [0, size), is not the whole long range
                // and spans fewer than 255 values; otherwise inRange stays true. For int, a count
                // in [0, 40] is reported since 40 >= 32, while [40, 50] does not overlap and
                // passes.
                if (high >= 0 && low < size && (high != long.MaxValue || low != long.MinValue) && high - low < 255)
                {
                    inRange = high < size && low >= 0;
                }
                if (!inRange)
                {
                    message(expr, "AuditMSCOR.1", expr.Type, size, shiftCount);
                }
            }
        }

        private static AptIntegralDomain getAsIntegral(AptValueDomain domain)
        {
            // Nullable operands are read through nullableAsIntegral, so shifts on nullable values
            // are checked too.
            if (domain is AptNullableDomain)
            {
                return ((AptNullableDomain)domain).nullableAsIntegral();
            }
            return domain.asIntegral();
        }
        private static bool isTypeLong(AptType type)
        {
            if (type.isNullable())
            {
                type = (AptType)type.getTemplateParameters()[0];
            }
            int kind = type.Kind;
            return kind == AstConstants.PRIMITIVE_INT64 || kind == AstConstants.PRIMITIVE_UINT64;
        }
    }
}
