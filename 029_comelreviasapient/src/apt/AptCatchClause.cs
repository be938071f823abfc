
/*
 * Catch clause: the caught exception's parameter variable and its compound statement body.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCatchClause : AptObject
{

  AptVariable Parameter { get; }

  AptCompoundStatement Body { get; }
}
}
