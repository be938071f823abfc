/*
 * Reports conditional expressions whose test is a binary expression written without parentheses,
 * and attaches an autofix that wraps the test in parentheses. For example, a > b ? a : b is
 * reported, while (a > b) ? a : b is not. Tests that are not binary expressions, such as a method
 * call or a negation, are never reported.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit PCO - parentheses in
// conditional expressions.
//
//************************************************************
	public class PCO : AuditRuleImpl
	{
//************************************************************
//
// public constructor
//
//************************************************************
public PCO() : base(EXPRESSION_GRP) {}

//************************************************************
//
// Visit conditional expression
//
// param AptConditionalExpression expr - expression
// to analyze
//
//************************************************************
public override void visitConditionalExpression(
  AptConditionalExpression expr)
{
  AptExpression testExpr = expr.TestExpression;
  if (testExpr is AptBinaryExpression &&
    testExpr.getNumberOfParentheses() == 0)
   {
    IAuditMessage message = base.message(expr, "AuditPCO.1", null);
    if (message != null)
    {
      RefactoringAutofixFactory.addParentheses(message,
        getAutoFixName(message), new AptExpression[] {testExpr});
      }
  }
}
}
} 
