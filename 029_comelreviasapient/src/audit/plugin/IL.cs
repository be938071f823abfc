/*
 * Reports each loop that the model marks as a forever loop under AuditIL.1; no other loop property
 * is examined.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin {
public class IL : AuditRuleImpl {
    public IL() : base(STATEMENT_GRP | DATAFLOW_REQ) {
    }

    public override void visitLoopStatement(AptLoopStatement loop) {
        if (loop.ForeverLoop) {
            message(loop, "AuditIL.1", (object) null);
        }
    }
}
}
