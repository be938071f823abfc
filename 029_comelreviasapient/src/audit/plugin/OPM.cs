/*
 * Reports a private, non-static method that is not a read/write method whenever a method with the
 * same signature exists further up its class's superclass chain. The walk follows only the first
 * entry returned by getSuperClass at each level. A message is issued for every ancestor that holds
 * a match, so one method can be reported more than once.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit OPM - Overriding Private
// Methods
//
//************************************************************
public class OPM : AuditRuleImpl
{
//************************************************************
//
// public constructor
//
//************************************************************
public OPM() : base(DECLARATION_GRP) {}

//************************************************************
//
// Visit method
//
// param AptMethod method - method to analyze
//
//************************************************************
public override void visitMethod(AptMethod method)
{
  if (method.Private && !method.Static &&
    !Util.isReadWriteMethod(method))
  {
    // A method with no declaring class has no hierarchy to walk, so nothing is reported.
    if (method.DeclaringClass != null)
    {
      AptClass current = method.DeclaringClass;
      while (current != null)
      {
        // An empty superclass array ends the walk; otherwise current moves one level up before the
        // lookup, so the declaring class itself is never searched.
        AptClass[] superClasses = current.getSuperClass();
        if (superClasses.Length == 0)
        {
          break;
        }
        current = superClasses[0];
        if (current.findMethod(method.Signature, false) != null)
        {
          // The walk does not stop here: if C derives from B and B from A, and both A and B
          // declare the same signature as a private C method, two messages are produced.
          message(method, "AuditOPM.1", new object[] {method});
        }
      }
    }
  }
}

}
}
