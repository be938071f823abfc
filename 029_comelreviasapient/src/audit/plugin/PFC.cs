/*
 * Requires every file to have a file comment and reports AuditPFC.1 when it is missing. When a
 * comment exists and the Check class name parameter is on (the default), the comment text must
 * contain the name of the file's first class; otherwise AuditPFC.2 is reported.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
 

//************************************************************
//
// This class implements audit PFC - File comment check
//
//************************************************************
public class PFC : AuditRuleImpl
{
  private bool checkClassName;

//************************************************************
//
// public constructor
//
//************************************************************
public PFC() : base(DECLARATION_GRP) {}

//************************************************************
//
// Set parameters
//
// param IParameterRegistry registry - parameters registry
//
//************************************************************
public override void setParameters(IParameterRegistry registry)
{
  checkClassName = registry.getBooleanValue("Check class name", true);
}

//************************************************************
//
// Visit compilation
//
// param AptCompilationUnit file - file to analyze
//
//************************************************************
public override void visitCompilationUnit(AptCompilationUnit file)
{
  AptComment comment = file.getComment(false);
  if (comment == null)
  {
    message(file, "AuditPFC.1", new object[] {file});
  }
  else if (checkClassName)
  {
    string text = comment.Text;
    AptClass[] classes = file.Classes;
    // A file that declares no classes passes the name check automatically.
    if (classes.Length > 0)
    {
      // This is a plain substring test, so a class named Map is found inside a comment that
      // mentions HashMap; only the first class's name is checked.
      int index = text.IndexOf(classes[0].Name);
      if (index < 0)
      {
        message(file, "AuditPFC.2", null);
      }
    }
  }
}
}
}
