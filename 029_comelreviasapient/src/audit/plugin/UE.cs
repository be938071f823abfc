/*
 * Reports == and != comparisons where either side's declared type is a string and neither side
 * passes Util.isNull, attaching the replaceEQExpressionByEquals autofix.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class UE:AuditRuleImpl
	{
		public UE():base(EXPRESSION_GRP)
		{
		}
		
		public override void  visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Kind != AptExpression_Fields.EQ && expr.Kind != AptExpression_Fields.NE)
			{
				return ;
			}
			if (Util.isNull(expr.LeftOperand) || Util.isNull(expr.RightOperand))
			{
				return ;
			}
			AptType lt = expr.LeftOperand.DeclaredType;
			AptType rt = expr.RightOperand.DeclaredType;
			if ((lt == null || !(lt.IsString)) && (rt == null || !(rt.IsString)))
			{
				return ;
			}
			IAuditMessage mesg = message(expr, "AuditUE.1");
			if (mesg != null)
			{
                RefactoringAutofixFactory.replaceEQExpressionByEquals(mesg, getAutoFixName(mesg), expr);
			}
		}
	}
}
