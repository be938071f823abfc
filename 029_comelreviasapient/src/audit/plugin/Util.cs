/*
 * Static helpers shared by the audit rules. Method tests recognize entry points, serialization
 * hooks, polymorphism, one-field accessors and single return expressions. Value-domain tests
 * unwrap a nullable domain and answer false for anything not constant. Declaration tests look at
 * where a declaration is placed. The private constructor prevents instances.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;


namespace com.elrevia.sapient.audit.plugin {

public class Util
{
    private Util()
    {
    }

  public static bool isDefaultConstructor(AptMethod method)
  {
	return method.Constructor && 
	   method.getParameters().Length==0;
  }

  public static bool isMainMethod(AptMethod method)
  {
    if (!method.Static)
      return false;

    if (method.Signature == null)
      return false;

    // Language codes are matched by value. Code 1 needs public, a void non-array return and
    // main(java.lang.String[]). Codes 2 and 4 check signatures only. Code 32 accepts a method
    // named main with no declaring class.
    switch (method.Language) {
    case 1:
      if (!method.Public)
		return false;
      AptType ret = method.ReturnType;
      if (ret.NumberOfArrayDimensions > 0 || ret.Kind != AptObject_Fields.VOID_TYPE)
		return false;
      return "main(java.lang.String[])".Equals(method.Signature);
    case 2:
      return "Main(string[])".Equals(method.Signature)
		|| "Main()".Equals(method.Signature); 
    case 4: 
      return "Main()".Equals(method.Signature);
    case 32:
      return method.DeclaringClass == null &&
		"main".Equals(method.Name);
    default:
      break;
    }

    return false;
  }

  public static bool isNull(AptValueDomain val) 
  {
    // True only for a constant object domain that cannot be non-null.
    return val.Constant && val is AptObjectDomain &&
      !((AptObjectDomain)val).mayBeNonNull();
  }

  public static bool isNull(AptObject apt)
  {
	// Casts are unwrapped recursively, so a null literal under two casts still counts as null.
	if(apt is AptCastExpression) {
      AptCastExpression cast = (AptCastExpression)apt;
      if(cast.Operand != null) return isNull(cast.Operand);
    }
    return apt.Kind == AptObject_Fields.NULL_LITERAL_EXPRESSION;
  }

  /// <summary>
  /// True for a private member whose top scope is a class, or a non-public, non-protected member
  /// whose top scope is a package. It is also true for any member whose top scope is the model.
  /// </summary>
  public static bool hasFullInfo(AptDeclaration m)
  {
    AptDeclaration scope = m.getTopScope();
    return ((scope is AptClass) && m.Private) ||
	    ((scope is AptPackage) 
	      && !(m.Public || m.Protected))
      || (scope is AptModel);
  }

  public static bool isPolymorpic(AptMethod method)
  {
    int language = method.Language;
    // For codes 2, 4, 8 and 16 the virtual flag alone decides. For 32, overriding another method
    // also counts. Otherwise a non-static method is polymorphic unless hasFullInfo holds and it
    // has neither overridden methods nor overriders.
    if(language == 2 ||
       language == 4 ||
       language == 8 ||
       language == 16) {
      return method.Virtual;
    }
    else if(language == 32) {
      return method.Virtual ||
        method.getOverridden().Length > 0;
    }
    return (!method.Static &&
            (!(hasFullInfo(method) && method.getOverridden().Length <= 0)
             || method.getOverriders().Length > 0));
  }

  public static bool isZero(AptValueDomain val)
  {
	if(val is AptNullableDomain)
	  val = ((AptNullableDomain)val).ValDomain;
        // Only HighValue is compared. A constant integral 0, a floating 0.0, or a nullable wrapper
        // around either returns true.
        if (val != null && val.Constant) {
	  if(val is AptIntegralDomain)
            return ((AptIntegralDomain) val).HighValue == (long) 0;
	  else if(val is AptFloatingPointDomain)
            return ((AptFloatingPointDomain) val).HighValue == (double) 0;
  	}
	return false;
  }

    public static bool isOne(AptValueDomain val)
  {
	if(val is AptNullableDomain)
	  val = ((AptNullableDomain)val).ValDomain;
        if (val != null && val.Constant) {
	  if(val is AptIntegralDomain)
            return ((AptIntegralDomain) val).HighValue == (long) 1;
	  else if(val is AptFloatingPointDomain)
            return ((AptFloatingPointDomain) val).HighValue == (double) 1;
        }
	return false;
  }

  public static bool isTrue(AptValueDomain val)
  {
	if(val is AptNullableDomain)
	  val = ((AptNullableDomain)val).ValDomain;
        if (val != null && val.Constant) {
	  // A constant boolean domain is true when it cannot be false; isFalse mirrors this with
	  // mayBeTrue.
	  if(val is AptBooleanDomain) {
            return !((AptBooleanDomain) val).mayBeFalse();
          }
        }
	return false;
  }

  public static bool isFalse(AptValueDomain val)
  {
	if(val is AptNullableDomain)
	  val = ((AptNullableDomain)val).ValDomain;
        if (val != null && val.Constant) {
	  if(val is AptBooleanDomain) {
            return !((AptBooleanDomain) val).mayBeTrue();
          }
        }
	return false;
  }

  /// <summary>
  /// Returns the field when the body is exactly one return of a variable declared in the same
  /// class, such as "return count;". Anything else gives null.
  /// </summary>
  public static AptVariable isAccessorMethod(AptMethod method)
  {
    if(method == null)
      return null;

    AptCompoundStatement body = method.getBody();
    if(body == null)
      return null;

    AptStatement[] stmts = body.Statements;
    if(stmts.Length != 1) 
      return null;

    if(stmts[0].Kind != AptObject_Fields.RETURN_STATEMENT)
      return null;

    AptExpression ret = ((AptReturnStatement)stmts[0]).ReturnExpression;
    if(ret == null)
      return null;

    AptDeclaration decl = ret.ReferencedDeclaration;
    
    return decl is AptVariable && decl.DeclaringClass == method.DeclaringClass ?
      (AptVariable)decl : null;
  }

    public static AptExpression getReturnExpression(AptMethod method)
    {
       AptCompoundStatement body = method.getBody();
       // Constructors and bodiless methods give null.
       if (body != null && !method.Constructor)
       {
            AptStatement[] stmts = body.Statements;
            if (stmts.Length == 1 && stmts[0] is AptReturnStatement)
                return ((AptReturnStatement)stmts[0]).ReturnExpression;            
            else if (method.Language == AptObject_Fields.DELPHI_LANGUAGE)
            {
                // Handles bodies that assign Result and then return. One leading declaration
                // statement requires three statements with the assignment at index 1. Two
                // declarations require four, with the assignment at index 2.
                int resDeclarationIdx = -1;         
                if (stmts.Length == 3 && stmts[0] is AptDeclarationStatement)
                    resDeclarationIdx = 1;
                else if (stmts.Length == 4 && 
                         stmts[0] is AptDeclarationStatement &&
                         stmts[1] is AptDeclarationStatement)
                    resDeclarationIdx = 2;
                
                if (resDeclarationIdx > 0)
                {
                    if (stmts[resDeclarationIdx] is AptExpressionStatement &&
                        ((AptExpressionStatement)stmts[resDeclarationIdx]).Expression.Kind == AptObject_Fields.ASSIGNMENT_EXPRESSION &&
                        stmts[resDeclarationIdx+1] is AptReturnStatement)
                    {
                        AptAssignmentExpression assignment = (AptAssignmentExpression)((AptExpressionStatement)stmts[resDeclarationIdx]).Expression;
                        AptDeclaration ans = assignment.LeftOperand.ReferencedDeclaration; 
                        if (ans != null)
                        {
                            string ansName = ans.Name;
                            // The assignment target must be named result, compared
                            // case-insensitively; its right operand is returned.
                            if ("result".ToUpper().Equals(ansName.ToUpper()))
                                return assignment.RightOperand;
                        }
                    }
                }
            }
        }
       return null;
    }

  public static bool isReadWriteMethod(AptMethod method)
  {
    int language = method.Language;
    // Only language code 1 is considered, and the signature must be readObject, writeObject or
    // readResolve as written.
    if(language != 1) return false;
    return "readObject(java.io.ObjectInputStream)".Equals(method.Signature) ||
      "writeObject(java.io.ObjectOutputStream)".Equals(method.Signature) ||
      "readResolve()".Equals(method.Signature);
  }

  public static bool isForInit(AptVariable var)
  {
    // True when the variable's declaration statement belongs to a loop but is not its body, such
    // as a for initializer.
    AptObject par = var.getParent();
    if(par.Kind == AptObject_Fields.DECLARATION_STATEMENT) {
      AptObject fpar = par.getParent();
      if(fpar is AptLoopStatement) {
		return ((AptLoopStatement)fpar).getBody() != par;
      }
    }
    return false;
  }

  public static bool isInnerClass(AptClass cls)
  {
    // True only for non-static classes whose parent is a class or a method.
    return cls != null && !cls.Static &&
      (cls.getParent() is AptClass || cls.getParent() is AptMethod);
  }

  public static bool isInnerMethod(AptMethod method)
  {
    return method != null && method.getParent() is AptStatement;
  }
}
}
