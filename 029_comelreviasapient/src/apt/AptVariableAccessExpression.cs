
/*
 * Variable access naming the variable and whether it is a self variable.
 */
namespace com.elrevia.sapient.apt
{
public interface AptVariableAccessExpression : AptAccessExpression, AptExpression, AptObject
{

  AptVariable Variable { get; }
  bool SelfVariable { get; }
}
}
