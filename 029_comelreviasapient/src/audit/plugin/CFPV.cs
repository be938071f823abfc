/*
 * Reports == and != comparisons in which either operand is a float or a double, including a
 * nullable type whose first template parameter is float or double.
 */
namespace com.elrevia.sapient.audit.plugin {
    using TypeKind = com.elrevia.sapient.apt.AptType_Fields;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core.plugin.audit;

    public class CFPV : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public CFPV() :
                base(EXPRESSION_GRP) // expressions
        {
        }

        public override void visitBinaryExpression(AptBinaryExpression expr) {
            if (expr.Kind==NodeKind.EQUAL || expr.Kind==NodeKind.NOT_EQUAL) {
                if (CFPV.isFloatType(expr.LeftOperand) || CFPV.isFloatType(expr.RightOperand))
                    this.message(expr, "AuditCFPV.1", null);
            }
        }

        private static bool isFloatType(AptExpression expr) {
            AptType type = expr.Type;
            if (CFPV.isFloatType(type))
                return true;
            // A nullable type is checked through its first template parameter, one level deep.
            if (type.isNullable()) {
                type = (AptType)type.getTemplateParameters()[0];
                return CFPV.isFloatType(type);
            }
            return false;
        }

        private static bool isFloatType(AptType type) {
            return type.Kind==TypeKind.FLOAT || type.Kind==TypeKind.DOUBLE;
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
