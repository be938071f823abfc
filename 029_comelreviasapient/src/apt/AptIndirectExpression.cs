
/*
 * Indirect access through a pointer expression plus a shift expression.
 */
namespace com.elrevia.sapient.apt
{
public interface AptIndirectExpression : AptAccessExpression, AptExpression, AptObject
{

  AptExpression Pointer { get; }

  AptExpression Shift { get; }
}
}
