using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary>
	/// Checks if there are explicit calls to the "finalize" methods.
	/// </summary>
	public class ECF : AuditRuleImpl
	{
		/// <summary>Contructor.</summary>
		public ECF() : base(AuditRuleConstraint.PERSISTENT_SCOPE)
		{
		}
		
		/// <summary>The Etask call this to report a method call execution.</summary>
		public override void  visitMethodCallExpression(AptMethodCallExpression expr)
		{
			AptMethod method = expr.Method;
			if (isFinalizeMethod(method))
			{
				if (!callSuperFinalizeFromFinalize(expr))
				{
					message(expr, "AuditECF.1");
				}
			}
		}
		
		private static bool callSuperFinalizeFromFinalize(AptMethodCallExpression expr)
		{
			AptExpression objExpr = expr.Target;
			// Kind 142 as call target inside a finalize method is the allowed super.finalize()
			// chain; any other call to finalize is reported.
			return objExpr != null && objExpr.Kind == AptObject_Fields.SUPER_EXPRESSION && isFinalizeMethod(expr.DeclaringMethod);
		}
		
		private static bool isFinalizeMethod(AptMethod method)
		{
			return method != null && "finalize".Equals(method.Name);
		}
	}
}
