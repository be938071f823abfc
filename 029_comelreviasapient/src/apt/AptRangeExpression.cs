
/*
 * Range expression bounded by a low and a high expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptRangeExpression : AptExpression, AptObject
{

  AptExpression LowExpression { get; }

  AptExpression HighExpression { get; }
}
}
