
/*
 * Conditional expression: a test expression choosing between a true and a false expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptConditionalExpression : AptExpression, AptObject
{

  AptExpression TestExpression { get; }

  AptExpression TrueExpression { get; }

  AptExpression FalseExpression { get; }
}
}
