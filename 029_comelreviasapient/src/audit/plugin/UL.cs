/*
 * Reports int, long, float and double literals whose text has a lowercase l right after a digit or
 * dot, attaching an autofix for the literal.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UL:AuditRuleImpl
	{
		public UL():base(EXPRESSION_GRP)
		{
		}
		
		public override void  visitLiteralExpression(AptLiteralExpression expr)
		{
			if (expr.Kind != AptExpression_Fields.LITERAL_LONG && expr.Kind != AptExpression_Fields.LITERAL_INT && expr.Kind != AptExpression_Fields.LITERAL_DOUBLE && expr.Kind != AptExpression_Fields.LITERAL_FLOAT)
			{
				return ;
			}
			System.String text = expr.Text;
			int lsInd = text.LastIndexOf("l");
            // A missing l, or one at index 0, leaves no preceding character to test. In "10l" the
            // l is at 2 after '0', so it is reported; "10L" never is.
            if (lsInd <= 0)
            {
                return;
            }
			char c = text[lsInd - 1];
			if (!System.Char.IsDigit(c) && c != '.')
			{
				return ;
			}
			IAuditMessage mesg = message(expr, "AuditUL.1");
			if (mesg != null)
			{
				RefactoringAutofixFactory.fixLongLiteralExpression(mesg, getAutoFixName(mesg), expr);
			}
		}
	}
}
