
/*
 * Type test: an expression checked against a type.
 */
namespace com.elrevia.sapient.apt
{
public interface AptInstanceofExpression : AptExpression, AptObject
{

  AptType CheckedType { get; }

  AptExpression Expression { get; }
}
}
