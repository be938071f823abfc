/*
 * Reports calls whose resolved method has the qualified name java.lang.System.getenv or
 * java.lang.Runtime.exec, each with its own message. Calls with no resolved method are skipped,
 * and both names are compared by exact, case-sensitive string equality.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;



namespace com.elrevia.sapient.audit.plugin {

	public class NPC : AuditRuleImpl {

		public NPC() : base(EXPRESSION_GRP) {
		}
		
		public override void visitMethodCallExpression(AptMethodCallExpression expr) {
			AptMethod method = expr.Method;
			if (method != null) {
				if (isSystemGetenv(method)) {
					message(expr, "AuditNPC.1");
				}
				if (isRuntimeExec(method)) {
				    message(expr, "AuditNPC.2");
                }
			}
		}

		private static bool isSystemGetenv(AptMethod method) {
			return "java.lang.System.getenv".Equals(method.QualifiedName);
		}

		/// <summary>
		/// Matches Runtime.exec, a process launch.
		/// </summary>
		private static bool isRuntimeExec(AptMethod method) {
		    return "java.lang.Runtime.exec".Equals(method.QualifiedName);			
		}
	}
}
