using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;
namespace com.elrevia.sapient.audit.plugin
{
//************************************************************
//
// This class implements audit ONF - method called inside a
// finally clause is also called where a former exception
// can skip it
//
//************************************************************
public class ONF : AuditRuleImpl
{


//************************************************************
//
// public constructor
//
//************************************************************
public ONF() : base(EXPRESSION_GRP | DECLARATION_GRP)
{
}

//************************************************************
//
// Analyze model
//
// param AptModel model - model to analyze
//
//************************************************************
public override void analyzeModel(AptModel model)
{
  // Walks every method that was called inside a finally clause; only entries that also gathered
  // calls outside finally can yield a report.
  for (MethodUse m = finallyList; m != null; m = m.next)
  {
    if (m.outsideFinally != null)
    {
      // The nested loops count i down from the last recorded position, so each outside call is
      // attached to the one report made for its finally call.
      int i = m.outsideFinally.size();
      while (--i >= 0)
	{
      // One main message marks the call inside finally; each outside call is added to it as a
      // sub-message.
      IAuditMessage message = base.message(m.insideFinally, "AuditONF.1", null);
      if (message != null)
      {
        do
        {				
          base.message(message, (AptPosition)m.outsideFinally.getItem(i), "AuditONF.2", null);
        }while (--i >= 0);
      }
      // Processing stops after the first method that has outside calls, so later entries in the
      // list are not reported in this pass.
      return;
	}
    }
  }
  // The list is cleared so the next model starts empty; MethodUse data stays on the methods
  // themselves.
  finallyList = null;
}

//************************************************************
//
// Check whether it is possible to skip method call because
// of a former exception
//
// param AptMethodCallExpression expr - expression to check
// returns true means EXCEPTION CAN HAPPEN BEFORE
//
//************************************************************
private static bool exceptionCanHappenBefore(AptMethodCallExpression expr)
{
  // Only a call used directly as an expression statement is checked; a call nested in a larger
  // expression always yields false.
  AptObject parent = expr.getParent();

  if (parent is AptExpressionStatement)
  {
    AptObject currentParent = parent;
    parent = parent.getParent();

    // When the statement sits directly in a catch block, earlier statements in that block are
    // checked first, then the body of the enclosing try.
    if (parent != null && parent.getParent() is AptCatchClause)
    {
      AptCatchClause clause = (AptCatchClause) parent.getParent();
      AptStatement[] statements = clause.Body.Statements;
      // No length bound here: the loop relies on currentParent being found in the catch body.
      for (int i = 0; statements[i] != currentParent; i++)
      {
        AptStatement statement = statements[i];
        // A try statement with catch clauses is skipped, since its own handlers are treated as
        // absorbing what it throws.
        if ((statement.Kind == AptObject_Fields.TRY_STATEMENT) &&
           ((AptTryStatement) statement).CatchClauses.Length > 0)
        {
          continue;
        }
        // Any earlier statement that can throw means the call can be skipped.
        AptClass[] exceptions = statement.Exceptions;
        if (exceptions.Length > 0)
        {
          return true;
        }
      }

      parent = clause.getParent();
      if (parent is AptTryStatement)
      {
        parent = ((AptTryStatement) parent).Body;
      }
      else
      {
        return false;
      }
    }

    // Statements before the call in its block are scanned in order; an unmatched currentParent
    // ends the loop at the array length.
    if (parent is AptCompoundStatement)
    {
      AptStatement[] statements =
        ((AptCompoundStatement) parent).Statements;
      for (int i = 0; (i < statements.Length) && (statements[i] != currentParent);
        i++)
      {
        AptStatement statement = statements[i];
        if ((statement.Kind == AptObject_Fields.TRY_STATEMENT) &&
          ((AptTryStatement) statement).CatchClauses.Length > 0)
        {
          continue;
        }
        AptClass[] exceptions = statement.Exceptions;
        if (exceptions.Length > 0)
        {
          return true;
        }
      }
    }
  }

  return false;
}

//************************************************************
//
// Visit MethodCallExpression
//
// param AptMethodCallExpression expr - expression to analyze
//
//************************************************************
public override void visitMethodCallExpression(AptMethodCallExpression expr)
{
  AptObject parent = expr;
  bool insideFinally = false;

  // Climbs to the enclosing method, noting on the way whether any ancestor is a finally clause.
  while ((parent = parent.getParent()) != null)
  {
    if (parent is AptFinallyClause)
    {
      insideFinally = true;
    }
    if (parent is AptMethod)
    {
      // Calls are grouped by the called method, not by the method that contains the call.
      AptMethod method = expr.Method;
      if (method != null)
      {
        MethodUse use = (MethodUse)method.getAuditData(typeof(MethodUse));
        if (use != null)
        {
          if (insideFinally)
          {
            // Only the first call found inside finally is kept, and a method enters finallyList at
            // most once.
            if (use.insideFinally == null)
            {
                use.insideFinally = expr.Position;
                use.next = finallyList;
                finallyList = use;
            }
          }
          else
          {
            if (exceptionCanHappenBefore(expr))
            {
              if (use.outsideFinally == null)
              {
                use.outsideFinally = new SafeArrayList();
              }

              // All outside calls that may be skipped are collected; they are reported only if a
              // finally call to the same method is also found.
              use.outsideFinally.add(expr.Position);
            }
          }
        }
        else
        {
          if (insideFinally)
          {
            // New entries are pushed on the front of finallyList, so the list runs in reverse
            // visit order.
            use = new MethodUse();
            use.insideFinally = expr.Position;
            use.next = finallyList;
            finallyList = use;
            method.setAuditData(use);
          }
          else
          {
            if (exceptionCanHappenBefore(expr))
            {
              use = new MethodUse();
              use.outsideFinally = new SafeArrayList();
              use.outsideFinally.add(expr.Position);
              method.setAuditData(use);
            }
          }
        }
      }

      return;
    }
  }
}

////////////////
//
// Inner classes
//
///////////////

//************************************************************
//
// This class stores information about method calls
//
//************************************************************
internal class MethodUse : AptAuditData
{
    /// <summary>
    /// next links the singly linked finallyList; insideFinally is null for methods only called
    /// outside finally.
    /// </summary>
    internal MethodUse next;
    internal AptPosition insideFinally;
    internal SafeArrayList outsideFinally;
}

private MethodUse finallyList;
}
}
