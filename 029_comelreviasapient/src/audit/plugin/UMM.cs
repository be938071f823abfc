/*
 * Reports modifiers that are redundant for members of interfaces, final classes and anonymous
 * class bodies. visitClass and visitObjectCreationExpression choose a modifier mask and a class
 * kind, and setParameters enables or disables each of the three checks. checkMembers intersects
 * each member's declared modifiers with the mask and reports them in one message. It then attaches
 * an autofix that changes the modifiers.
 */
using System;
using System.Text;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.util;


namespace com.elrevia.sapient.audit.plugin {

public class UMM:AuditRuleImpl
{
  public UMM():base(EXPRESSION_GRP | DECLARATION_GRP) {
  }

  public override
  void visitClass(AptClass type)
  {
        // Because of the else, an interface that is also final is only checked as an interface.
        if(checkInterfaceMembers && type.Interface) {
      checkMembers(type.Methods,"AuditUMM.method","AuditUMM.interface",1025,IS_INTERFACE);
      checkMembers(type.Fields,"AuditUMM.field","AuditUMM.interface",49, IS_INTERFACE);
      checkMembers(type.InnerClasses,"AuditUMM.nested","AuditUMM.interface",
       17,IS_INTERFACE);
    } else if(checkFinalClasses && type.Final) {
      checkMembers(type.Methods,"AuditUMM.method","AuditUMM.final",36,IS_FINAL);
      checkMembers(type.Fields,"AuditUMM.field","AuditUMM.final", 4,IS_FINAL);
      checkMembers(type.InnerClasses,"AuditUMM.nested","AuditUMM.final",4, IS_FINAL);
    }
  }
  public override
  void visitObjectCreationExpression(AptObjectCreationExpression expr)
  {
    // The same mask applies to the methods, fields and nested classes of an anonymous body.
    int checks = 5;
    AptClass anon = expr.getClassBody();

    if(checkAnonymousClasses && anon != null) {
      checkMembers(anon.Methods,"AuditUMM.method","AuditUMM.anonymous",checks,IS_ANONYMOUS);
      checkMembers(anon.Fields,"AuditUMM.field","AuditUMM.anonymous",checks,IS_ANONYMOUS);
      checkMembers(anon.InnerClasses,"AuditUMM.nested","AuditUMM.anonymous",checks,IS_ANONYMOUS);
    }
  }

  /// <summary>
  /// Each check is enabled when the registry supplies no value.
  /// </summary>
  public override void setParameters(IParameterRegistry registry) {
    checkInterfaceMembers = registry.getBooleanValue("check-interface",true);
    checkAnonymousClasses = registry.getBooleanValue("check-anonymous",true);
    checkFinalClasses     = registry.getBooleanValue("check-final",true);
  }


  private
  void checkMembers(AptDeclaration[] decls,String memberName,String classTypeName,
       int checks,int classType)
  {
    for(int j=0; j<decls.Length;j++) {
      // Overriding methods are skipped only for final and anonymous classes; interface members are
      // checked even when they override.
      if((classType & (IS_FINAL | IS_ANONYMOUS)) != 0
		 && (decls[j] is AptMethod)) {
		AptMethod[] ovs = ((AptMethod)decls[j]).getOverridden();
		if(ovs.Length > 0) continue;
      }
      // The result holds only modifiers that are both declared and in the mask, so an empty result
      // means nothing to report.
      String[] mods = checkModifiers(decls[j],checks); 
      if(mods.Length > 0) {
		IAuditMessage msg = null;
		// A single modifier goes to AuditUMM.1. Several are joined with commas and go to
		// AuditUMM.2, so 'public' and 'static' become "'public', 'static'".
		if(mods.Length == 1) {
	   msg = message(decls[j],"AuditUMM.1",new Object[] 
		 {mods[0],getMessageString(memberName),
			getMessageString(classTypeName)});
		}
		else {
	  StringBuilder modList = new StringBuilder(mods[0]);
	  for(int i=1; i<mods.Length; i++) modList.Append(", ").Append(mods[i]);
	  msg = message(decls[j],"AuditUMM.2",new Object[]
		{modList.ToString(), getMessageString(memberName),
			getMessageString(classTypeName)});
		}
		// message can return null, in which case no autofix is attached.
		if(msg != null) {
	   RefactoringAutofixFactory.changeModifiers(msg,
             getAutoFixName(msg),
			 decls[j],checks,0);
		}
      }
    }
  }

    /// <summary>
    /// The flags are tested in a fixed order, so the list always reads abstract, public, static,
    /// protected, final, whatever the source order.
    /// </summary>
    private static string[] checkModifiers(AptDeclaration decl, int mask) {
    SafeArrayList modifiers = new SafeArrayList();
    int m = decl.DeclaredModifiers;
    if((m & mask & AptModifier_Fields.ABSTRACT) != 0) modifiers.add("'abstract'");
      if((m & mask & AptModifier_Fields.PUBLIC) != 0) modifiers.add("'public'");
      if((m & mask & AptModifier_Fields.STATIC) != 0) modifiers.add("'static'");
      if((m & mask & AptModifier_Fields.PROTECTED) != 0) modifiers.add("'protected'");
      if((m & mask & AptModifier_Fields.FINAL) != 0) modifiers.add("'final'");
      return (string[]) modifiers.toArray(new string[modifiers.size()]);
    }
    /// <summary>
    /// These are bit flags for classType; checkMembers tests IS_FINAL | IS_ANONYMOUS together.
    /// </summary>
    private const int IS_INTERFACE = 1;
    private const int IS_FINAL = 2;
    private const int IS_ANONYMOUS = 4;
    private bool checkInterfaceMembers;
bool checkAnonymousClasses;
bool checkFinalClasses;
}
}
