/*
 * Base class for rules that report uses of listed methods, fields, types and packages, but only
 * within classes that have an EJB role. Subclasses fill the four name sets and set MessageText.
 * visitClass sets the shared hasEjbRole flag. The other visitors then check variable types, return
 * types, referenced declarations and created objects against the sets. The EJB interface classes
 * are looked up from the model on the first getEJBRole call and then cached.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;


namespace com.elrevia.sapient.audit.plugin {

public abstract class UsageFinder:AuditRuleImpl
{
  protected internal String MessageText {
    set {messageText = value;}
  }



/// <summary>
/// Methods are keyed by the declaring class's qualified name, a dot, then the signature. Fields,
/// types and packages are keyed by qualified name.
/// </summary>
private Elrevia.Together.InternalAPI.Util.Hashset deprecatedMethods =
 new Elrevia.Together.InternalAPI.Util.Hashset();
private Elrevia.Together.InternalAPI.Util.Hashset deprecatedFields =
 new Elrevia.Together.InternalAPI.Util.Hashset();
private Elrevia.Together.InternalAPI.Util.Hashset deprecatedTypes =
 new Elrevia.Together.InternalAPI.Util.Hashset();
private Elrevia.Together.InternalAPI.Util.Hashset deprecatedPackages =
 new Elrevia.Together.InternalAPI.Util.Hashset();


/// <summary>
/// This message key is passed to every message call and stays "Error" until a subclass sets
/// MessageText.
/// </summary>
private String messageText = "Error";


protected internal UsageFinder():base(EXPRESSION_GRP | DECLARATION_GRP) {
}

private
void findEJBInterfaces()
{
  AptModel model = Model;
  ejbInterfaces = new AptClass[] {
   model.findClass("javax.ejb.EJBObject"),
   model.findClass("javax.ejb.EJBLocalObject"),
   model.findClass("javax.ejb.EJBLocalHome"),
   model.findClass("javax.ejb.EJBHome"),
   model.findClass("javax.ejb.SessionBean"),
   model.findClass("javax.ejb.EntityBean"),
   model.findClass("javax.ejb.MessageDrivenBean") };
  messageListener = model.findClass("javax.jms.MessageListener");
}


protected internal void addDeprecatedMethods(String[] methods)
{
  for(int i=0; i<methods.Length; i++) {
	deprecatedMethods.Add(methods[i]);
  }
}
protected internal void addDeprecatedFields(String[] fields)
{
  for(int i=0; i<fields.Length; i++) {
	deprecatedFields.Add(fields[i]);
  }
}
protected internal void addDeprecatedTypes(String[] types)
{
  for(int i=0; i<types.Length; i++) {
	deprecatedTypes.Add(types[i]);
  }
}
protected internal void addDeprecatedPackages(String[] packages)
{
  for(int i=0; i<packages.Length; i++) {
	deprecatedPackages.Add(packages[i]);
  }
}


public override
void visitVariable(AptVariable field)
{
  if (hasEjbRole)
    processType(field, field.getType());
}


public override
void visitMethod(AptMethod method)
{
  if (hasEjbRole)
    processType(method, method.ReturnType);
}


public override
void visitAccessExpression(AptAccessExpression expr)
{
  if (hasEjbRole) {

    AptDeclaration referenced = expr.ReferencedDeclaration;
    if (referenced == null)
      return;

    if (referenced is AptClass)
      processClass(expr, (AptClass)referenced);
    else if (referenced is AptMethod && referenced.DeclaringClass != null) {
      // For example, signature foo(int) on class a.B is looked up as a.B.foo(int).
      if (deprecatedMethods.Contains(referenced.DeclaringClass.QualifiedName
                                     + "." + ((AptMethod)referenced).Signature))
		message(expr,messageText,null);
      // The method's declaring class is checked as well, so one call can yield two messages.
      processClass(expr, referenced.DeclaringClass);
    }
    else if (referenced is AptVariable) {
      if (deprecatedFields.Contains(((AptVariable)referenced).QualifiedName))
		message(expr,messageText,null);
    }
  }
}


public override
void visitObjectCreationExpression(AptObjectCreationExpression expr)
{
  if (hasEjbRole) {
    AptClass cls = expr.ObjectClass;
    if (cls != null) {
      if (deprecatedTypes.Contains(cls.QualifiedName) ||
          (cls.getPackage() != null && deprecatedPackages.Contains(cls.getPackage().QualifiedName)))
        message(expr, messageText,null);
    }
  }
}


public override
void visitClass(AptClass type)
{
  // Only classes whose parent kind is 0, 1 or a package declaration reset hasEjbRole. Other
  // classes keep the value left by the previous such class, so visit order matters.
  switch (type.getParent().Kind) {
  case 0:
  case 1:
  case AptObject_Fields.PACKAGE_DECLARATION:
    hasEjbRole = getEJBRole(type) != null;
    break;
  default:
    break;
  }

  if (hasEjbRole) {
    // Every ancestor is checked, so extending or implementing a listed type is reported on the
    // class.
    AptClass[] ancestors = type.getAncestors();
    for (int i = 0; i < ancestors.Length; i++)
      processClass(type, ancestors[i]);
  }
}


protected internal AptClass getEJBRole(AptClass type)
{
  if (ejbInterfaces == null)
    findEJBInterfaces();
  // The first interface the class derives from is returned, so entry order matters.
  for (int i = 0; i < ejbInterfaces.Length; i++) {
    if (type.isDerivedFrom(ejbInterfaces[i])) {
      // The last entry counts only when the class also derives from the message listener;
      // otherwise null is returned.
      if (i == ejbInterfaces.Length - 1)
        return type.isDerivedFrom(messageListener)
          ? ejbInterfaces[i]
          : null;
      return ejbInterfaces[i];
    }
  }
  return null;
}


private void processType(AptObject referrer, AptType type)
{
    // A missing type or a type without a referenced class produces no message.
    if (type == null)
        return;

  AptClass referenced = type.ReferencedClass;
  if (referenced == null)
    return;

  processClass(referrer, referenced);
}


private void processClass(AptObject referrer, AptClass cls)
{
  if (deprecatedTypes.Contains(cls.QualifiedName))
		message(referrer, messageText,null);
  // Type and package are checked separately, so a listed type in a listed package gives two
  // messages.
  if (cls.getPackage() != null &&
      deprecatedPackages.Contains(cls.getPackage().QualifiedName))
		message(referrer, messageText,null);
}
    private com.elrevia.sapient.apt.AptClass[] ejbInterfaces;
    private com.elrevia.sapient.apt.AptClass messageListener;
    private bool hasEjbRole;
}
}
