using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using Elrevia.Together.InternalAPI.Util;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit PIFS - is not include
// format statement
//
//************************************************************
public class PIFS : AuditRuleImpl
{

//************************************************************
//
// public constructor
//
//************************************************************
public PIFS() : base(STATEMENT_GRP) {}

//************************************************************
//
// Visit loop statement
//
// param AptLoopStatement stmt - loop statement to analyze
//
//************************************************************
public override void visitLoopStatement(AptLoopStatement stmt)
{
  // A loop with initializers but no update part is reported, unless it is an enumerator loop.
  if (stmt.UpdateStatements.Length == 0 && stmt.Initializers.Length > 0 &&
    !isEnumerationLoop(stmt))
  {
    message(stmt, "AuditPIFS.1", null);
  }
}

//************************************************************
//
// Check whether loop is enumeration
//
// param AptLoopStatement stmt - loop statement to check
// return boolean - the check result
//
//************************************************************
private static bool isEnumerationLoop(AptLoopStatement stmt)
{
  AptStatement[] initializers = stmt.Initializers;
  // An enumerator loop must declare one variable of type IEnumerator, or of a type deriving from
  // it, in its only initializer.
  if (initializers.Length != 1)
  {
    return false;
  }
  AptStatement init = initializers[0];
  if (!(init is AptDeclarationStatement))
  {
    return false;
  }

  AptDeclaration[] declarations =
    ((AptDeclarationStatement) init).Declarations;
  if (declarations.Length == 1 && declarations[0] is AptVariable)
  {
    AptVariable var = (AptVariable) declarations[0];
    AptType type = var.getType();
    if (type == null)
    {
      return false;
    }

    AptClass enumeratorInterface = type.ReferencedClass;
    if (enumeratorInterface == null)
    {
      return false;
    }

    // Check EnumeratorInterface
    if(("IEnumerator").Equals(enumeratorInterface.QualifiedName))
    {
      return isMoveNextCondition(stmt);
    }
    else
    {
      // Check inheritance hierarchy
      AptClass[] ancestors =
        enumeratorInterface.getAncestors();
      for (int i = 0; i < ancestors.Length; i++)
      {
        AptClass ancestor = ancestors[i];
        if(("IEnumerator").Equals(ancestor.QualifiedName))
        {
          return isMoveNextCondition(stmt);
        }
      }
    }
  }

  return false;
}

//************************************************************
//
// Is move next condition
//
// param AptLoopStatement stmt - loop statement to check
// returns boolean - the check result
//
//************************************************************
private static bool isMoveNextCondition(AptLoopStatement stmt)
{
  AptExpression condition = stmt.Condition;
  if (condition is AptMethodCallExpression)
  {
   // The loop condition must be a MoveNext call by itself; a negated or combined test does not
   // count.
   if (("MoveNext").Equals(((AptMethodCallExpression) condition).Method.Name))
    {
      return true;
    }
  }
  return false;
}
}
}
