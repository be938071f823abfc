
/*
 * Variable declaration covering locals, parameters, fields and properties, with an initial value,
 * use and set flags, declaration positions, a parameter index and a type.
 */
namespace com.elrevia.sapient.apt
{
public interface AptVariable : AptDeclaration, AptObject
{
  bool LocalVariable { get; }
  bool FormalParameter { get; }
  bool ObjectField { get; }
  bool Property { get; }

  AptExpression InitValue { get; }
  bool ValueUsed { get; }
  bool ValueSet { get; }

  AptPosition DeclarationDocPosition { get; }

  AptPosition DeclarationPosition { get; }
  bool SingleDeclaration { get; }

  AptExpression getInitializer();

  int getParameterIndex();

  AptType getType();

  bool hasDisjointLiveArea();
}
}
