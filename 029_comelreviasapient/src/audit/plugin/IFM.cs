/*
 * Checks methods named finalize and reports one that takes parameters, one whose body is empty or
 * does not end with a call to super.finalize(), and one whose only statement is that call.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin {
public class IFM : AuditRuleImpl {
    public IFM() : base(DECLARATION_GRP) {
    }

    public override void visitMethod(AptMethod method) {
        if ("finalize".Equals(method.Name)) {
            AptStatement[] stmts = method.getBody().Statements;
            if (method.getParameters().Length > 0) {
                message(method, "AuditIFM.1", method);
            }
            if (stmts.Length == 0) {
                message(method, "AuditIFM.2", method);
                return;
            }
            AptStatement last = stmts[stmts.Length - 1];
            if (last is AptExpressionStatement) {
                AptExpression eexpr = ((AptExpressionStatement) last).Expression;
                if (eexpr is AptMethodCallExpression) {
                    AptMethodCallExpression call = (AptMethodCallExpression) eexpr;
                    AptMethod mcall = call.Method;
                    AptExpression target = call.Target;
                    // An ending super.finalize() call is accepted, but when nothing precedes it
                    // the method is still reported under AuditIFM.3.
                    if (target != null && target.Kind == AptKind.SUPER_KEYWORD_EXPRESSION && 
                        mcall != null && mcall.Name.Equals("finalize")) {
                        if (stmts.Length == 1) {
                            message(method, "AuditIFM.3", method);
                        } 
                        return;
                    }
                }
            }
            // Any other last statement gets the same report as an empty body.
            message(method, "AuditIFM.2", method);
        }
    }
}
}
