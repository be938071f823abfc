
/*
 * Method call: the called method, a target expression and the argument expressions.
 */
namespace com.elrevia.sapient.apt
{
public interface AptMethodCallExpression : AptAccessExpression, AptExpression, AptObject
{

  AptMethod Method { get; }

  AptExpression Target { get; }

  bool isDirectInitCall();

  AptExpression[] getArguments();
}
}
