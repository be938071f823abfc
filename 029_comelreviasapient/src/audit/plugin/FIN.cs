/*
 * Reports reachable unary and non-assignment binary expressions whose floating-point dataflow
 * domain may hold NaN (AuditFIN.1) or an infinity of either sign (AuditFIN.2).
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	public class FIN : AuditRuleImpl
	{
		public FIN() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		public override void visitUnaryExpression(AptUnaryExpression expr)
		{
			this.checkExpression(expr);
		}
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Kind == AptObject_Fields.ASSIGNMENT_EXPRESSION)
			{
				return;
			}
			this.checkExpression(expr);
		}
		private void checkExpression(AptExpression expr)
		{
			if (expr.Reachable)
			{
				AptFloatingPointDomain floatingPointDomain = FIN.getFloatingPointDomain(expr);
				if (floatingPointDomain != null)
				{
					// NaN takes priority, and the early return means an expression gets at most
					// one of the two messages.
					if (floatingPointDomain.containsNaN())
					{
						base.message(expr, "AuditFIN.1", null);
						return;
					}
					if (floatingPointDomain.containsPositiveInfinity() || floatingPointDomain.containsNegativeInfinity())
					{
						base.message(expr, "AuditFIN.2", null);
					}
				}
			}
		}
		/// <summary>
		/// Nullable domains go through `nullableAsFloatingPoint`, all others through
		/// `asFloatingPoint`; `checkExpression` ignores a null result.
		/// </summary>
		private static AptFloatingPointDomain getFloatingPointDomain(AptExpression expr)
		{
			AptValueDomain domain = expr.Domain;
			if (domain is AptNullableDomain)
			{
				return ((AptNullableDomain)domain).nullableAsFloatingPoint();
			}
			return domain.asFloatingPoint();
		}
	}
}
