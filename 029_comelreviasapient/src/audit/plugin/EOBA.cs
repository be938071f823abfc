/*
 * Flags `==` and `!=` comparisons where either operand is a boolean literal, reporting AuditEOBA.1
 * on the whole comparison.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	public class EOBA : AuditRuleImpl
	{
		public EOBA() : base(EXPRESSION_GRP)
		{
		}
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Kind == AptObject_Fields.EQ_EXPRESSION || expr.Kind == AptObject_Fields.NE_EXPRESSION)
			{
				AptExpression leftOperand = expr.LeftOperand;
				AptExpression rightOperand = expr.RightOperand;
				// Casts are stripped only when both operands carry an implicit cast; if just one
				// side is cast, that side is tested as it stands, so a boolean literal under that
				// single cast is not detected.
				if (leftOperand.Kind == AptObject_Fields.IMPLICIT_CAST_EXPRESSION && rightOperand.Kind == AptObject_Fields.IMPLICIT_CAST_EXPRESSION)
				{
					leftOperand = ((AptCastExpression)leftOperand).Operand;
					rightOperand = ((AptCastExpression)rightOperand).Operand;
				}
				if (leftOperand.Kind == AptObject_Fields.BOOLEAN_LITERAL_EXPRESSION || rightOperand.Kind == AptObject_Fields.BOOLEAN_LITERAL_EXPRESSION)
				{
					base.message(expr, "AuditEOBA.1", null);
				}
			}
		}
	}
}
