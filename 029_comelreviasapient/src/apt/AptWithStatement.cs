
/*
 * With statement: its expressions and the body they apply to.
 */
namespace com.elrevia.sapient.apt
{
public interface AptWithStatement : AptStatement, AptObject
{

  AptExpression[] Expressions { get; }

  AptStatement Body { get; }
}
}
