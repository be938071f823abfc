
/*
 * Declaration access expression: an access that also exposes a target expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptDeclarationAccessExpression : AptAccessExpression, AptExpression, AptObject
{
  AptExpression Target { get; }
}
}
