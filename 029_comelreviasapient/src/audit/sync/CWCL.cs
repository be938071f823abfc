/*
 * Flags calls to Java Object.wait or Monitor.Wait whose enclosing statements include an if
 * statement but no loop; the check climbs from the call through every parent.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.audit.impl;

    public class CWCL : AuditRuleImpl
    {
        public CWCL()
            : base(EXPRESSION_GRP)
        {
        }

        public override void visitMethodCallExpression(AptMethodCallExpression call)
        {
            AptMethod method = call.Method;
            if (method == null)
                return;
            string methodName = method.QualifiedName;
            if ("java.lang.Object.wait".Equals(methodName) || "System.Threading.Monitor.Wait".Equals(methodName))
            {
                AptObject enclosing = call;
                bool conditional = false;
                // Any loop ancestor ends the check silently, even with an if in between, so `while
                // (c) { if (d) wait(); }` passes and `if (!ready) wait();` is reported; a bare
                // wait under neither is not reported.
                while ((enclosing = enclosing.getParent()) != null)
                {
                    if (enclosing is AptLoopStatement)
                        return;
                    if (enclosing is AptIfStatement)
                        conditional = true;
                }
                if (conditional)
                    message(call, "AuditCWCL.1", null);
            }
        }
    }
}
