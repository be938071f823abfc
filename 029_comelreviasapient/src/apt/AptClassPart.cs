
namespace com.elrevia.sapient.apt
{
/// <summary>
/// One part of a type declared in several parts.
/// </summary>
public interface AptClassPart : AptDeclaration
{
}
}
