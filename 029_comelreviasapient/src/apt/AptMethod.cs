
/*
 * Method-like declaration covering constructors, destructors, operators, accessors and delegates.
 * It exposes the return type, a signature string, exceptions, pre- and postconditions, the body
 * and override links.
 */
namespace com.elrevia.sapient.apt
{
public interface AptMethod : AptTemplate, AptDeclaration, AptObject
{

  AptClass[] Exceptions { get; }

  AptClass[] DeclaredExceptions { get; }

  AptType ReturnType { get; }
  /// <summary>
  /// AptClass.findMethod and findConstructor take a string parameter named signature for their
  /// lookups.
  /// </summary>
  string Signature { get; }

  AptExpression[] Preconditions { get; }

  AptExpression[] Postconditions { get; }
  bool Constructor { get; }
  bool Destructor { get; }
  bool Operator { get; }
  bool Getter { get; }
  bool Setter { get; }
  bool Delegate { get; }

  AptMethod[] OverriddenClosure { get; }

  AptMethod[] OverridersClosure { get; }

  AptAttribute[] ReturnAttributes { get; }

  AptConstructorInvocationExpression ConstructorInvocation { get; }

  AptExpression[] ConstructorInitialization { get; }
  com.elrevia.sapient.dataflow.IKnownMethod KnownInfo { get; }
  bool Obscure { get; }

  AptVariable[] getParameters();

  AptCompoundStatement getBody();

  bool isInitializer();

  bool hasSideEffect();

  AptMethod[] getOverridden();

  AptMethod[] getOverriders();

  AptMethod[] getAlwaysCalledMethods();

  AptMethod getDefinition();
}
}
