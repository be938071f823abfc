
/*
 * Inheritance link as a declaration, naming the class it inherits from.
 */
namespace com.elrevia.sapient.apt
{
public interface AptInheritance : AptDeclaration, AptObject
{
  AptClass InheritedClass { get; }
}
}
