
/*
 * Generic type parameter with its constraints, object and struct flags, and derivation checks
 * against classes or other parameters.
 */
namespace com.elrevia.sapient.apt
{
public interface AptTemplateParameter : AptDeclaration, AptObject
{

  AptTemplateParameterConstraint[] Constraints { get; }
  bool Object { get; }
  bool Struct { get; }

  bool isDerivedFrom(AptClass cls);

  bool isDerivedFrom(AptTemplateParameter type);
}
}
