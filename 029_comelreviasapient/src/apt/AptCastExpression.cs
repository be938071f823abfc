
/*
 * Cast node built on the unary form, with a flag for whether the cast is implicit.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCastExpression : AptUnaryExpression, AptExpression, AptObject
{
  bool ImplicitCast { get; }
}
}
