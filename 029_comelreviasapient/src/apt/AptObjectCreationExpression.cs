
/*
 * Object creation as a method call: the created class and declaration, the constructor and a class
 * body.
 */
namespace com.elrevia.sapient.apt
{
public interface AptObjectCreationExpression : AptMethodCallExpression, AptAccessExpression, AptExpression, AptObject
{

  AptClass ObjectClass { get; }
  AptDeclaration CreatedDeclaration { get; }
  AptMethod Constructor { get; }

  AptClass getClassBody();
}
}
