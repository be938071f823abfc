/*
 * Reports return statements whose returned expression is wrapped in parentheses and attaches an
 * autofix that removes them. Binary and conditional expressions are skipped.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.core.misc.audit;


namespace com.elrevia.sapient.audit.plugin {
public class URSP:AuditRuleImpl
{


public URSP():base(STATEMENT_GRP) {
}


public override
void visitReturnStatement(AptReturnStatement stmt)
{
  AptExpression ret = stmt.ReturnExpression;
  if(ret == null || ret is AptBinaryExpression ||
     ret.Kind == AptObject_Fields.CONDITIONAL_EXPRESSION)
	return;

  // An implicit cast is unwrapped so that its operand's parentheses are the ones counted.
  if(ret.Kind == AptObject_Fields.IMPLICIT_CAST_EXPRESSION) {
	ret = ((AptCastExpression)ret).Operand;
  }

  if(ret.getNumberOfParentheses() <= 0)
    return;


  // No autofix is attached when message returns null.
  IAuditMessage fix =
  message(ret,"AuditURSP.1",null);
      if (fix != null)
	  RefactoringAutofixFactory.removeParentheses(fix,
                            getAutoFixName(fix), ret);
}

}
}
