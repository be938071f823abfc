using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit OSNBU - operators short-circuit
// not be used
//
//************************************************************
public class OSNBU : AuditRuleImpl
{

//************************************************************
//
// public constructor
//
//************************************************************
public OSNBU() : base(EXPRESSION_GRP) {}

//************************************************************
//
// Visit conditional expression
//
// param AptConditionalExpression expr - expression to analyze
//
//************************************************************
public override void visitConditionalExpression(AptConditionalExpression expr)
{
  // Every conditional expression is reported, with no further condition on its form.
  message(expr, "AuditOSNBU.1", null);
}
}
}
