
/*
 * Constructor invocation as a method call, flagged as either a super call or a this call.
 */
namespace com.elrevia.sapient.apt
{
public interface AptConstructorInvocationExpression : AptMethodCallExpression, AptAccessExpression, AptExpression, AptObject
{

  bool SuperCall { get; }
  bool ThisCall { get; }
}
}
