/*
 * Reports local variables and formal parameters that are never read. visitVariableAccessExpression
 * tags an accessed variable with a shared marker, and analyzeVariable reports the variables that
 * still lack it. The result therefore depends on accesses being visited before analyzeVariable
 * runs.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {
public class ULVFP:AuditRuleImpl
{
  private class VariableAccess:AptAuditData {
  }

  /// <summary>
  /// One shared instance suffices because only its presence, looked up by type, is checked.
  /// </summary>
  private static readonly VariableAccess ACCESSED = new VariableAccess();


public ULVFP():base(6) {
}


public override
void visitVariableAccessExpression(AptVariableAccessExpression expr)
{
  AptVariable var = expr.ReferencedVariable;
  if (var == null)
    return;

  AptExpression init = var.getInitializer();

  // An access whose parent is the variable's own initializer does not count as a use.
  if (expr.getParent() == init)
    return;

  if (var.LocalVariable || var.FormalParameter) {
    var.setAuditData(ACCESSED);
  }
}

public override
void analyzeVariable(AptVariable var)
{
  // Fields have no declaring method, so they are skipped here.
  if (var.DeclaringMethod == null)
    return;

  if (var.getAuditData(typeof(VariableAccess)) != null)
	return;

  if ( var.Name == null || var.Name.Length == 0 ||
       (var.Modifiers & AptModifier_Fields.UNNAMED) != 0 )
	return;

  // A catch-clause local is reported only when isLanguageSupportUnnamedCatch is true for its
  // language. A parameter is exempt when its method is virtual, native, bodiless or an entry
  // point.
  if (var.LocalVariable &&
      (isLanguageSupportUnnamedCatch(var) || !(var.getParent() is 
                                               AptCatchClause))  ||
      var.FormalParameter &&
      !var.DeclaringMethod.Virtual &&
      !var.DeclaringMethod.Native &&
      var.DeclaringMethod.getBody() != null &&
      !Util.isMainMethod(var.DeclaringMethod)) {
	message(var,var.LocalVariable ? "AuditULVFP.1" : "AuditULVFP.2",
            new object[] { var.Name });
  }

}

private static bool isLanguageSupportUnnamedCatch(AptVariable var)
{
  return var.Language == AptObject_Fields.CSHARP_LANGUAGE || var.Language == AptObject_Fields.DELPHI_LANGUAGE ||
    var.Language == AptObject_Fields.CPP_LANGUAGE;
}

}
}
