namespace com.elrevia.sapient.audit.plugin {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core.plugin.audit;

    /// <summary>
    /// Reports calls from a constructor to an abstract method declared in the constructor's own
    /// class.
    /// </summary>
    public class CAMC : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public CAMC() :
                base(EXPRESSION_GRP) // expressions
        {
        }

        public override void visitMethodCallExpression(AptMethodCallExpression call) {
            // retrieve the callee method
            AptExpression target = call.Target;
            // Calls through another object are skipped; only unqualified, this and super calls
            // count.
            if (target!=null && !(target is AptSelfExpression))
                return; // only unqualified calls or calls on "this" or "super" are checked
            AptMethod method = call.DeclaringMethod;
            if (method==null || !method.Constructor)
                return; // only inside constructors
            AptMethod callee = call.Method;
            if (callee==null || !callee.Abstract)
                return; // not abstract callee
            if (callee.DeclaringClass!=method.DeclaringClass)
                return; // different classes
            this.message(call, "AuditCAMC.1", new object[] { callee});
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
