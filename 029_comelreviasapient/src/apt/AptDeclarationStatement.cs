
/*
 * Declaration statement holding the declarations it introduces as an array.
 */
namespace com.elrevia.sapient.apt
{
public interface AptDeclarationStatement : AptStatement, AptObject
{
  AptDeclaration[] Declarations { get; }
}
}
