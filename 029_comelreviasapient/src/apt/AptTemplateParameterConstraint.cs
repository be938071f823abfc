
/*
 * Constraint on a type parameter, naming the declaration it references.
 */
namespace com.elrevia.sapient.apt
{
public interface AptTemplateParameterConstraint
{
  AptDeclaration ReferencedDeclaration { get; }
}
}
