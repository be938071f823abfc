using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
 

//************************************************************
//
// This class implements audit PCSS - reversed comparison
// statement
//
//************************************************************
public class PCSS : AuditRuleImpl
{
  /// <summary>
  /// Ordinals of the "Side" parameter; mode stays 0 (RIGHT_SIDE) if the parameter is missing.
  /// </summary>
  private const int RIGHT_SIDE = 0;
  private const int LEFT_SIDE = 1;

 private int mode;

//************************************************************
//
// public constructor
//
//************************************************************
public PCSS() : base(EXPRESSION_GRP) {}

//************************************************************
//
// Visit binary expression
//
// param binaryexpression expr - expression to analyze
//
//************************************************************
public override void visitBinaryExpression(AptBinaryExpression expr)
{
  if (isComparation(expr.Kind))
  {
    AptExpression left = expr.LeftOperand;
    AptExpression right = expr.RightOperand;

    // A comparison is reported when the constant is on the side that is not allowed and the other
    // operand is not constant; two constants are not reported.
    if (mode == LEFT_SIDE && invalidReplacing(right, left) ||
      mode == RIGHT_SIDE && invalidReplacing(left, right))
    {
      message(expr, "AuditPCSS.1", null);
    }
  }
}

//************************************************************
//
// Set parameters
//
// param IParameterRegistry registry - parameters registry
//
//************************************************************
public override void setParameters(IParameterRegistry registry)
{
  // Reads from the global Analyzer registry, not from the registry passed in.
  IEnumParameter parameter = (IEnumParameter) Analyzer.ParameterRegistry.
    getParameter("Side", 4);
  if (parameter != null)
  {
    mode = parameter.OrdinalValue;
  }
}

//************************************************************
//
// Check whether the kind is comparation
//
// param int kind - kind of the expression
// returns boolean - flag the function return value
//
//************************************************************
private static bool isComparation(int id)
{
  switch (id)
  {
    case AptObject_Fields.LT_EXPRESSION:
    case AptObject_Fields.GT_EXPRESSION:
    case AptObject_Fields.LE_EXPRESSION:
    case AptObject_Fields.GE_EXPRESSION:
    case AptObject_Fields.EQ_EXPRESSION:
    case AptObject_Fields.NE_EXPRESSION:
      return true;
    default:
      return false;
  }
}

//************************************************************
//
// Check whether the right replacing is invalid
//
// param AptExpression left - left expression
// param AptExpression right - right expression
// returns boolean - flag the function return value
//
//************************************************************
private static bool invalidReplacing(AptExpression left,
  AptExpression right)
{
  return left.Constant && !right.Constant;
}
}
}
