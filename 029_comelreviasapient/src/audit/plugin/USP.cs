/*
 * Detects utility-style classes. The class must be concrete, not final, and have no superclass
 * other than the root object class. Every field must be static and non-final, every method and
 * property static, and at least one of them must not return the class itself. For such a class it
 * reports mutable static fields, the lack of a non-static constructor, and each non-private
 * instance constructor.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {

public class USP:AuditRuleImpl
{
public USP():base(DECLARATION_GRP) {}

public override
void visitClass(AptClass type)
{
  AptClass[] supers = type.getSuperClass();
  AptClass super_  = supers.Length > 0 ? supers[0] : null;
  if((super_ == null || super_.Object) && !type.Final && !type.Interface 
     && ! type.Abstract) {
    // Static final fields land in instVars along with instance fields, so any such field keeps the
    // class from being reported.
    int classes = 0, instVars = 0;
    AptVariable[] vars = type.Fields;
    for(int i=0; i<vars.Length; i++) {
      if(vars[i].Static && !vars[i].Final) {
		classes++;
      }
      else {
		instVars++;
      }
    }

    int classMet = 0, instMet = 0;
    AptMethod[] methods = type.Methods;
    for(int i=0; i<methods.Length; i++) {
      if(methods[i].Static) {
		// Static methods returning the class itself are not counted as class methods.
		if(!type.Equals(methods[i].ReturnType.ReferencedClass)) classMet++;
      }
      else {
		instMet++;
      }
    }
    AptProperty[] properties = type.Properties;
    for(int i=0; i<properties.Length; i++) {
      if(properties[i].Static) {
		if(!type.Equals(properties[i].getType())) classMet++;
      }
      else {
		instMet++;
      }
    }

    if(classMet > 0 && instVars <= 0 && instMet <= 0) {
      if(classes > 0) {
	message(type,"AuditUSP.1",null);
      }

      AptMethod[] consts = type.Constructors;
      int consCount = 0;
      for(int i=0; i<consts.Length; i++) {
		if(!consts[i].Static)
		 consCount++;
      }
      // Module declarations are exempt from the missing-constructor message.
      if(consCount == 0 && type.Kind != AptObject_Fields.MODULE_DECLARATION)
		message(type,"AuditUSP.2",new Object[] { type }); 

      for(int i=0; i<consts.Length; i++) {
		if(!consts[i].Private && !consts[i].Static) 
		  message(consts[i],"AuditUSP.3",new Object[] { type });
      }
    }
  }
}

}
}
