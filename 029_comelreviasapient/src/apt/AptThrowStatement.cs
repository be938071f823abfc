
/*
 * Throw statement carrying the thrown expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptThrowStatement : AptStatement, AptObject
{

  AptExpression Expression { get; }
}
}
