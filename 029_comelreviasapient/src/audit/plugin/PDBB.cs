using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit PDBB - declarations at the
//  beginning of block.
//
//************************************************************
public class PDBB : AuditRuleImpl
{
//************************************************************
//
// public constructor
//
//************************************************************
public PDBB() : base(STATEMENT_GRP) {}

//************************************************************
//
// Visit CompoundStatement
//
// param AptCompoundStatement block - compound statement
// to analyze
//
//************************************************************
public override void visitCompoundStatement(AptCompoundStatement block)
{
  bool statementFound = false;
  AptStatement[] statements = block.Statements;
  // Flags only the first variable declaration that comes after a non-declaration statement, and
  // then stops.
  for (int i = 0; i < statements.Length; i++)
  {
    if (!declaresVariable(statements[i]))
    {
      statementFound = true;
    }
    else if (statementFound)
    {
      message(statements[i], "AuditPDBB.1", null);
      return;
    }
  }
}

//************************************************************
//
// Check whether statement declares variable
//
// param AptStatement stmt - statement to check
// returns boolean - check result
//
//************************************************************
private static bool declaresVariable(AptStatement stmt)
{
  if (stmt == null)
  {
    return false;
  }

  // Only declaration statements of this kind count; declarations of things other than variables do
  // not.
  if (stmt.Kind != AptObject_Fields.DECLARATION_STATEMENT)
  {
    return false;
  }

  AptDeclaration[] declarations =
    ((AptDeclarationStatement) stmt).Declarations ;
  for (int i = 0; i < declarations.Length; i++)
  {
    if (declarations[i] is AptVariable)
    {
      return true;
    }
  }
  return false;
}
}
}
