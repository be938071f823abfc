
/*
 * Try statement: body, catch clauses and finally clause.
 */
namespace com.elrevia.sapient.apt
{
public interface AptTryStatement : AptStatement, AptObject
{

  AptCompoundStatement Body { get; }

  AptCatchClause[] CatchClauses { get; }

  AptFinallyClause FinallyClause { get; }
}
}
