
/*
 * Range type with long low and high bounds plus a bound expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptRangeType : AptType, AptObject
{
  long LowBound { get; }
  long HighBound { get; }

  AptExpression BoundExpression { get; }
}
}
