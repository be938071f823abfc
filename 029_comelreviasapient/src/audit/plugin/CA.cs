/*
 * Reports assignment expressions whose left or right side contains another side effect, such as an
 * increment or a nested assignment. workExpression walks the operand tree to find these. The
 * "Strict" parameter, false by default, decides whether a chain of plain assignments like a = b =
 * 0 is allowed.
 */
namespace com.elrevia.sapient.audit.plugin {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class CA : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        private bool strict;

        public CA() :
                base(EXPRESSION_GRP) // expressions
        {
        }

        public override void setParameters(IParameterRegistry registry) {
            this.strict = registry.getBooleanValue("Strict", false);
        }

        public override void visitAssignmentExpression(AptAssignmentExpression expr) {
            // don't report if nested in another simple assignment (check first-level only)
            for(AptObject parent = expr.getParent();parent!=null && parent is AptExpression;parent = parent.getParent()) {
                if (parent.Kind==NodeKind.ASSIGN)
                    return;
            }
            if (!this.workExpression(expr.LeftOperand) || !this.workExpression(expr.RightOperand)) {
                this.message(expr, "AuditCA.1", null);
            }
        }

        private bool workExpression(AptExpression expr) {
            if (expr==null)
                return true;
            switch (expr.Kind) {
            // Array creations, initializers, anonymous classes and lambdas count as free of side
            // effects and are not searched inside.
            case NodeKind.ARRAY_CREATION:
            case NodeKind.ARRAY_INITIALIZER:
            case NodeKind.ANONYMOUS_CLASS:
            case NodeKind.LAMBDA:
                return true;
            case NodeKind.ASSIGN:
            case NodeKind.ASSIGN_PLUS:
            case NodeKind.ASSIGN_MINUS:
            case NodeKind.ASSIGN_MULTIPLY:
            case NodeKind.ASSIGN_DIVIDE:
            case NodeKind.ASSIGN_REMAINDER:
            case NodeKind.ASSIGN_AND:
            case NodeKind.ASSIGN_OR:
            case NodeKind.ASSIGN_XOR:
            case NodeKind.ASSIGN_SHIFT_LEFT:
            case NodeKind.ASSIGN_SHIFT_RIGHT:
            case NodeKind.ASSIGN_UNSIGNED_SHIFT_RIGHT:
                // Outside strict mode only a plain "=" directly inside another "=" passes, such as
                // the b = 0 in a = b = 0; a compound form like += inside an assignment fails.
                if (this.strict || !CA.isSimpleAssignment(expr) || !CA.isSimpleAssignment(expr.getParent()))
                    return false;
                break;
            case NodeKind.PRE_INCREMENT:
            case NodeKind.PRE_DECREMENT:
            case NodeKind.POST_INCREMENT:
            case NodeKind.POST_DECREMENT:
                return false;
            }
            // Any other node is clean only if all its operands are, checked recursively.
            AptExpression[] operands = expr.Operands;
            for(int i = 0;i<operands.Length;i++) {
                if (!this.workExpression(operands[i]))
                    return false;
            }
            return true;
        }

        private static bool isSimpleAssignment(AptObject ast) {
            return ast.Kind==NodeKind.ASSIGN; // "="
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
