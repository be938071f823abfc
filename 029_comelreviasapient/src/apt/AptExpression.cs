
/*
 * Common contract for expression nodes: three type views (Type, DeclaredType, RuntimeType), a
 * value domain from the dataflow layer, resolved references, operands and usage flags.
 */
namespace com.elrevia.sapient.apt
{
public interface AptExpression : AptObject
{

  AptType Type
  { get; }

  AptType DeclaredType
  { get; }

  AptType RuntimeType
  { get; }

  AptExpression ExpressionBeforeCast
  { get; }

  com.elrevia.sapient.dataflow.values.AptValueDomain Domain
  { get; }

  AptDeclaration ReferencedDeclaration
  { get; }

  AptVariable ReferencedVariable
  { get; }

  AptExpression[] Operands
  { get; }
  bool Constant { get; }
  bool Used { get; }
  bool Checked { get; }
  bool PassedByRef { get; }
  bool LValue { get; }
  int AutoDereference { get; }
  AptComment CommentAfter { get; }

  bool hasSideEffect();

  bool overflow();

  /// <summary>
  /// Returns a plain object selected by System.Type, so callers must cast it to the domain type
  /// they asked for.
  /// </summary>
  object getAuditSpecificDomain(System.Type cls);

  int getNumberOfParentheses();
}
}
