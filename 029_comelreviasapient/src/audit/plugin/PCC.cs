/*
 * Flags formal parameters that could be declared const. While visiting expressions, it tags a
 * pointer or array parameter with a shared VariableAccess marker whenever code writes through it,
 * increments through it, reassigns it, hands it to a non-const pointer, passes it to a call that
 * is unresolved or takes it as non-const, or calls a non-const or virtual method on it.
 * analyzeVariable later reports formal parameters that carry no marker and attaches a
 * modifier-change autofix. A marker counts only if the expression visits for a method have run
 * before analyzeVariable sees that method's parameters.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using Elrevia.Together.InternalAPI.Util;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit PCC - parameter could be
// constant.
//
//************************************************************
	public class PCC : AuditRuleImpl
	{
		/// <summary>
		/// One shared instance; analyzeVariable looks the data up by the type VariableAccess, so
		/// the marker's identity does not matter.
		/// </summary>
		private static readonly VariableAccess MODIFIED = new VariableAccess();
		
//************************************************************
//
// public constructor
//
//************************************************************
public PCC() : base(EXPRESSION_GRP | DECLARATION_GRP)
{
}

//************************************************************
//
// inner class
//
//************************************************************
private class VariableAccess : AptAuditData {}

//************************************************************
//
// Visit assignment expression
//
// param AptAssignmentExpression expr - expression to analyze
//
//************************************************************
public override void visitAssignmentExpression(
  AptAssignmentExpression expr)
{
  // Covers writes through the parameter, such as p->f = x, p[i] = x and *p = x.
  AptExpression parameter = expr.LeftOperand;
  AptVariable var = getDereferencedParameter(parameter);
  if (var != null)
  {
    var.setAuditData(MODIFIED);
  }
  else
  {
    // Plain reassignment of the parameter itself, as in p = q, also marks p.
    var = parameter.ReferencedVariable;
    if (isIndirectFormalParameter(var))
    {
      var.setAuditData(MODIFIED);
    }

    // Aliasing, as in q = p, marks p unless q's type points to const, since a non-const alias
    // could modify the target.
    AptExpression rightSide = expr.RightOperand;
    var = rightSide.ReferencedVariable;
    if (isIndirectFormalParameter(var) && !isConstantPointerType(parameter.Type))
    {
      var.setAuditData(MODIFIED);
    }
  }
}

//************************************************************
//
// Visit unary expression
//
// param AptUnaryExpression expr - expression to analyze
//
//************************************************************
public override void visitUnaryExpression(AptUnaryExpression expr)
{
  switch (expr.Kind)
  {
    case AptObject_Fields.PRE_INC_EXPRESSION:
    case AptObject_Fields.PRE_DEC_EXPRESSION:
    case AptObject_Fields.POST_INC_EXPRESSION:
    case AptObject_Fields.POST_DEC_EXPRESSION:
      // Only increments through the parameter count: (*p)++ and p[i]++ mark p, but p++ does not,
      // because a bare variable reference falls to the default case and returns null.
      AptVariable var = getDereferencedParameter(expr.Operand);
      if (var != null)
      {
        var.setAuditData(MODIFIED);
      }
      break;
  }
}

//************************************************************
//
// Visit method call expression
//
// param AptMethodCallExpression expr - expression to analyze
//
//************************************************************
public override void visitMethodCallExpression(
  AptMethodCallExpression expr)
{
  AptMethod method = expr.Method;
  AptVariable[] parameters = null;
  AptExpression target = expr.Target;
  AptVariable var;

  if (target != null)
  {
    var = target.ReferencedVariable;
    // An unresolved method is treated as modifying; a const method still marks the parameter when
    // it is virtual.
    if (isIndirectFormalParameter(var) &&
      (method == null || !method.Const || method.Virtual))
    {
      var.setAuditData(MODIFIED);
    }
  }

  if (method != null)
  {
    parameters = method.getParameters();
  }

  AptExpression[] args = expr.getArguments();
  for (int i = 0; i < args.Length; i++)
  {
    AptExpression arg = args[i];
    var = arg.ReferencedVariable;
    // Arguments to an unresolved call are marked. An argument beyond the declared parameter count,
    // as with variadic calls, is not marked because the index check fails.
    if (isIndirectFormalParameter(var) &&
      (parameters == null || i < parameters.Length &&
      !isConstantPointerType(parameters[i].getType())))
    {
      var.setAuditData(MODIFIED);
    }
  }
}

//************************************************************
//
// Check whether the formal parameter type is constant
//
// param AptType type - audit checkable type
// returns boolean - check results
//
//************************************************************
private static bool isConstantPointerType(AptType type)
{
  // Applies to pointer-to-const types such as const char*; a type without an element type yields
  // false.
  return type.ElementType != null && (type.ElementType.isConst());
}

//************************************************************
//
// Gets whether the var is indirect formal parameter
//
// param AptVariable var - variable to check
// returns boolean - flag the function return value
//
//************************************************************
private static bool isIndirectFormalParameter(AptVariable var)
{
  // Only formal parameters of pointer or array type are tracked.
  return var != null && var.FormalParameter && (var.getType().Pointer || var.getType().Array);
}

//************************************************************
//
// Gets whether the var is dereferebcable formal parameter
//
// param AptVariable var - variable to check
// returns boolean - flag the function return value
//
//************************************************************
private static AptVariable getDereferencedParameter(
  AptExpression expr)
{
  AptExpression setExpr = null;

  switch (expr.Kind)
  {
    // A field access counts only when the expression is an AptVariableAccessExpression; its
    // Reference is the object expression being dereferenced.
    case AptObject_Fields.FIELD_ACCESS_EXPRESSION:
      if (expr is AptVariableAccessExpression)
      {
        setExpr = ((AptVariableAccessExpression) expr).Reference;
      }
      break;
    case AptObject_Fields.ARRAY_ACCESS_EXPRESSION:
      setExpr = ((AptArrayAccessExpression) expr).Base;
      break;
    case AptObject_Fields.INDIRECT_EXPRESSION:
      setExpr = ((AptIndirectExpression) expr).Pointer;
      break;
    default:
      return null;
  }

  if (setExpr != null)
  {
    AptVariable var2 = setExpr.ReferencedVariable;
    if (isIndirectFormalParameter(var2))
    {
      return var2;
    }
  }

  return null;
}

//************************************************************
//
// Analyze variable
//
// param AptVariable var - variable to analyze
//
//************************************************************
public override void analyzeVariable(AptVariable var)
{
  if (var.DeclaringMethod == null)
  {
    return;
  }

  // Parameters that are not pointers or arrays never receive the marker, so they pass this test
  // whenever the other conditions hold. Unnamed parameters, virtual, native and bodiless methods,
  // and main methods are all excluded.
  if (var.getAuditData(typeof(VariableAccess)) == null &&
    var.Name != null && var.Name.Length != 0 &&
    (var.Modifiers & AptModifier_Fields.UNNAMED) == 0 &&
    var.FormalParameter && !var.Const && !isConstantPointerType(var.getType()) &&
    !var.DeclaringMethod.Virtual && !var.DeclaringMethod.Native &&
    var.DeclaringMethod.getBody() != null &&
    !Util.isMainMethod(var.DeclaringMethod))
  {
    IAuditMessage message = base.message(var, "AuditPCC.1",
      new object[] {var});
    // The autofix is attached only when a message was actually produced.
    if (message != null)
    {
      RefactoringAutofixFactory.changeModifiers(message,
        getAutoFixName(message), var, 0,
        2048);
    }
  }
}

}
}
