
/*
 * Return statement carrying the returned expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptReturnStatement : AptStatement, AptObject
{

  AptExpression ReturnExpression { get; }
}
}
