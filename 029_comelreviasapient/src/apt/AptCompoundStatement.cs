
/*
 * Compound statement node holding its child statements as an array.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCompoundStatement : AptStatement, AptObject
{
  AptStatement[] Statements { get; }
}
}
