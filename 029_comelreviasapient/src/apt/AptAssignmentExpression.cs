
namespace com.elrevia.sapient.apt
{
/// <summary>
/// An assignment: the destination is the left operand, the source the right operand.
/// </summary>
public interface AptAssignmentExpression : AptBinaryExpression
{
}
}
