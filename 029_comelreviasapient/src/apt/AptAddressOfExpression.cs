
namespace com.elrevia.sapient.apt
{
/// <summary>
/// Takes the address of the referenced expression.
/// </summary>
public interface AptAddressOfExpression : AptAccessExpression
{
}
}
