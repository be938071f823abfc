using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{
	public class EOBA : AuditRuleImpl
	{
		public EOBA() : base(2)
		{
		}
		/// <summary>
		/// Only kinds 134 and 135 are checked. When both operands are casts, the cast operands are
		/// examined, so a cast does not hide a kind-208 operand.
		/// </summary>
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Kind == 134 || expr.Kind == 135)
			{
				AptExpression leftOperand = expr.LeftOperand;
				AptExpression rightOperand = expr.RightOperand;
				if (leftOperand.Kind == 145 && rightOperand.Kind == 145)
				{
					leftOperand = ((AptCastExpression)leftOperand).Operand;
					rightOperand = ((AptCastExpression)rightOperand).Operand;
				}
				if (leftOperand.Kind == 208 || rightOperand.Kind == 208)
				{
					base.message(expr, "AuditEOBA.1", null);
				}
			}
		}
	}
}
