
/*
 * Property access combining variable access and method call, and exposing the property used.
 */
namespace com.elrevia.sapient.apt
{
public interface AptPropertyAccessExpression : AptVariableAccessExpression, AptMethodCallExpression, AptAccessExpression, AptExpression, AptObject
{
  AptProperty Property { get; }
}
}
