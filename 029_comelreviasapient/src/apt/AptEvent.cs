
/*
 * Event as a variable declaration with add and remove accessor methods.
 */
namespace com.elrevia.sapient.apt
{
public interface AptEvent : AptVariable, AptDeclaration, AptObject
{
  AptMethod AddMethod { get; }
  AptMethod RemoveMethod { get; }
}
}
