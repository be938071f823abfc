
/*
 * Enum as a class-like declaration that adds its constants as variable nodes.
 */
namespace com.elrevia.sapient.apt
{
public interface AptEnum : AptClass, AptTemplate, AptDeclaration, AptObject
{
  AptVariable[] Constants { get; }
}
}
