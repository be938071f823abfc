
/*
 * Describes an access expression: the expression it goes through and the declaration it resolves
 * to.
 */
namespace com.elrevia.sapient.apt
{
public interface AptAccessExpression : AptExpression, AptObject
{

  AptExpression Reference { get; }

  AptDeclaration ReferencedDeclaration { get; }
}
}
