
/*
 * Finally clause holding its compound statement body.
 */
namespace com.elrevia.sapient.apt
{
public interface AptFinallyClause : AptObject
{
  AptCompoundStatement Body { get; }
}
}
