
/*
 * Binary expression node exposing its left and right operand expressions.
 */
namespace com.elrevia.sapient.apt
{
public interface AptBinaryExpression : AptExpression, AptObject
{
  AptExpression LeftOperand { get; }

  AptExpression RightOperand { get; }
}
}
