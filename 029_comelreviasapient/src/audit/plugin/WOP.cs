/*
 * Reports each property of a visited class that has a setter but no getter, passing the property
 * as the message argument.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {

public class WOP:AuditRuleImpl
{
public WOP():base(DECLARATION_GRP) {
}

public override
void visitClass(AptClass type)
{
  
  AptProperty[] properties = type.Properties;
  for (int i = 0; i < properties.Length; i++) {
    if (properties[i].Getter == null && properties[i].Setter != null)
      message(properties[i],"AuditWOP.1",new Object[] {properties[i]});
  }
}

}
}
