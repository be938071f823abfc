/*
 * Flags declarations whose type derives from one of a fixed list of collection interfaces without
 * being that interface itself. Formal parameters, object fields and method return types all go
 * through checkType. checkType resolves the referenced class and compares it against an interface
 * list that is built lazily from the model. It reports only the first interface that matches.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {

public class ULCI:AuditRuleImpl
{


public ULCI():base(DECLARATION_GRP) {
}


public override
void visitVariable(AptVariable var)
{ 
	if (var.FormalParameter || var.ObjectField) {
      checkType(var,var.getType());
    }
}

public override
void visitMethod(AptMethod method)
{
  checkType(method,method.ReturnType);
}

private
void checkType(AptDeclaration decl, AptType type)
{
  AptClass cls = type.ReferencedClass;
  if(cls == null) {
	 return;
  }


  // The interface list is built once, from the language of the first declaration checked, and
  // every later call reuses the cached field.
  if(interfaces == null) {
	if(decl.Language == AptObject_Fields.JAVA_LANGUAGE) {
	  interfaces = new AptClass[]
		  {
		      Model.findClass("java.util.List"),
			  Model.findClass("java.util.SortedMap"),
		      Model.findClass("java.util.Map"),
			  Model.findClass("java.util.SortedSet"),
		      Model.findClass("java.util.Set")
		  };
	}
	else if(decl.Language == AptObject_Fields.CSHARP_LANGUAGE ||
			decl.Language == AptObject_Fields.VBNET_LANGUAGE ||
			(decl.Language == AptObject_Fields.DELPHI_LANGUAGE && decl.DotNetLanguage))  {
	  interfaces = new AptClass[]
		  {
		      Model.findClass("Generic.IDictionary<2>"),
		      Model.findClass("Generic.IList<1>"),
		      Model.findClass("IDictionary"),
		      Model.findClass("IList")
		  };
	}
	else {
	  interfaces = new AptClass[0];
	}
  }

  AptClass cur = cls;
  // When the class refers to a template that is itself a class, the template is compared instead
  // of the instantiation.
  if(cls.getReferencedTemplate() is AptClass) {
	cur = (AptClass)cls.getReferencedTemplate();
  }
  // List order decides the result: the first exact match ends the check silently, and the first
  // base found is reported. For example, a Java class deriving from SortedMap is reported with
  // SortedMap rather than Map.
  for(int i=0; i<interfaces.Length; i++) {
	if(cur == interfaces[i]) {
	  return;
	}
	else if(cur.isDerivedFrom(interfaces[i])) {
	  message(decl,"AuditULCI.1",new Object[] {interfaces[i]});
	  return;
	}
  }
}
    private com.elrevia.sapient.apt.AptClass[] interfaces;
}
}
