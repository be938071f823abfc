
/*
 * Self-reference expression: the referenced class and a base expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptSelfExpression : AptExpression, AptObject
{
  AptClass ReferencedClass { get; }

  AptExpression Base { get; }
}
}
