
namespace com.elrevia.sapient.apt
{
/// <summary>
/// A statement with no content.
/// </summary>
public interface AptEmptyStatement : AptStatement
{
}
}
