/*
 * For every synchronized method, reports each of its overriders that is not synchronized. A single
 * parent message is raised on the overridden method, and each non-synchronized overrider is
 * attached beneath it as a child message. When every overrider is synchronized, no message is
 * raised at all.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit OSMWNS - Overriding
// Synchronized Methods With Nonsynchronized Ones
//
//************************************************************
public class OSMWNS : AuditRuleImpl
{

//************************************************************
//
// public constructor
//
//************************************************************
public OSMWNS() : base(DECLARATION_GRP) {}

//************************************************************
//
// Visit method
//
// param AptMethod method - method to analyze
//
//************************************************************
public override void visitMethod(AptMethod method)
{
  if (method.Synchronized)
  {
    AptMethod[] overriders = method.getOverriders();
    // The parent message is created lazily on the first non-synchronized overrider and then reused
    // for every later one.
    IAuditMessage auditMessage = null;
    for (int i = 0; i < overriders.Length; i++)
    {
      if (overriders[i].Synchronized)
      {
        continue;
      }
      if (auditMessage == null)
      {
        auditMessage = message(method, "AuditOSMWNS.1",
          new object[] {method});
      }
      // If message returned null for the parent, the overriders are not reported either.
      if (auditMessage != null)
      {
        message(auditMessage, overriders[i], "AuditOSMWNS.2",
          new object[] {overriders[i]});
      }
    }
  }
}

}
}
