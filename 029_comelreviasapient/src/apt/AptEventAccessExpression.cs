
/*
 * Event access combining variable access and method call, and exposing the event it reaches.
 */
namespace com.elrevia.sapient.apt
{
public interface AptEventAccessExpression : AptVariableAccessExpression, AptMethodCallExpression, AptAccessExpression, AptExpression, AptObject
{
  AptEvent Event { get; }
}
}
