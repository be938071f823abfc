
/*
 * Unary expression with its single operand.
 */
namespace com.elrevia.sapient.apt
{
public interface AptUnaryExpression : AptExpression, AptObject
{
  AptExpression Operand { get; }
}
}
