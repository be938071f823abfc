
/*
 * Array element access: one base expression and an array of index expressions, so several indices
 * fit.
 */
namespace com.elrevia.sapient.apt
{
public interface AptArrayAccessExpression : AptAccessExpression, AptExpression, AptObject
{

  AptExpression Base { get; }

  AptExpression[] Index { get; }
}
}
