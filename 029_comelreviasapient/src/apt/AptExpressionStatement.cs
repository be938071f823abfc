
/*
 * Statement wrapping a single expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptExpressionStatement : AptStatement, AptObject
{

  AptExpression Expression { get; }
}
}
