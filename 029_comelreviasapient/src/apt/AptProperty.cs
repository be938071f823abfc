
/*
 * Property as a variable with getter and setter methods, an indexer flag and index parameters.
 */
namespace com.elrevia.sapient.apt
{
public interface AptProperty : AptVariable, AptDeclaration, AptObject
{
  AptMethod Getter { get; }
  AptMethod Setter { get; }
  bool Indexer { get; }

  AptVariable[] Parameters { get; }
}
}
