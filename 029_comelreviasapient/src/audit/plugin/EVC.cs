/*
 * Reports reachable instanceof, binary and compound-assignment expressions that dataflow shows
 * always evaluate to one nonzero constant, even though the expression is not itself a compile-time
 * constant.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	public class EVC : AuditRuleImpl
	{
		public EVC() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		public override void visitInstanceofExpression(AptInstanceofExpression expr)
		{
			this.checkExpressionValue(expr);
		}
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			this.checkExpressionValue(expr);
		}
		public override void visitAssignmentExpression(AptAssignmentExpression expr)
		{
			// Plain `=` is skipped, so only compound assignment kinds reach the check.
			if (expr.Kind == AptObject_Fields.ASSIGNMENT_EXPRESSION)
			{
				return;
			}
			this.checkExpressionValue(expr);
		}
		private void checkExpressionValue(AptExpression expr)
		{
			if (expr.Reachable)
			{
				AptValueDomain domain = expr.Domain;
				// The `!expr.Constant` test keeps expressions that are constant at compile time
				// from being reported.
				if (domain != null && !Util.isZero(domain) && domain.Constant && !expr.Constant)
				{
					base.message(expr, "AuditEVC.1", null);
				}
			}
		}
	}
}
