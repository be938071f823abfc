/*
 * Reports reachable expressions whose value is computed but never used and has no side effect.
 * Void and bad-typed expressions are skipped, as are initializers of final variables.
 * `setParameters` reads `ignoreNull`, defaulting to true; when true, unused null or zero values
 * are not reported.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	public class EVNU : AuditRuleImpl
	{
		private bool ignoreNull;
		public EVNU() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		public override void setParameters(IParameterRegistry registry)
		{
			this.ignoreNull = registry.getBooleanValue("ignoreNull", true);
		}
		/// <summary>
		/// Returns true only when the direct parent is a final variable, i.e. the expression is
		/// that variable's initializer.
		/// </summary>
		private bool isFinalInitializer(AptExpression expr)
		{
			AptObject parent = expr.getParent();
			if (parent is AptVariable)
			{
				AptVariable aptVariable = (AptVariable)parent;
				return aptVariable.Final;
			}
			return false;
		}
		public override void visitExpression(AptExpression expr)
		{
			int kind = expr.Type.Kind;
			if (expr.Reachable && !expr.Used && !expr.hasSideEffect() && !this.isFinalInitializer(expr) && kind != AptObject_Fields.VOID_TYPE && kind != AptObject_Fields.BAD_TYPE)
			{
				AptValueDomain domain = expr.Domain;
				// A value that is neither null nor zero is always reported. A null or zero value
				// is reported only when `ignoreNull` is false and the expression is not a
				// variable's initializer.
				if ((!Util.isNull(domain) && !Util.isZero(domain)) || (!this.ignoreNull && !(expr.getParent() is AptVariable) && (Util.isNull(domain) || Util.isZero(domain))))
				{
					base.message(expr, "AuditEVNU.1", null);
				}
			}
		}
	}
}
