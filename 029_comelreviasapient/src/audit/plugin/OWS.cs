/*
 * Detects overloading without overriding. For each distinct method name in a class, it walks the
 * first-superclass chain looking for accessible methods with that name whose exact signature the
 * class does not redeclare. The walk stops at the first ancestor that has such methods, and the
 * rule reports them on the class's method as a list of strings of the form name(type, type).
 */
using System;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;
namespace com.elrevia.sapient.audit.plugin
{
 

//************************************************************
//
// This class implements audit OWS - Overloading But not
// Overriding
// 
//************************************************************
 public class OWS : AuditRuleImpl
  {

//************************************************************
//
// public constructor
//
//************************************************************
public OWS() : base(DECLARATION_GRP)
{
}

//************************************************************
//
// Visit class
//
// param AptClass type - class to analyze
//
//************************************************************
public override void visitClass(AptClass type)
{
  // Only the first method of each name is processed, so overloads within one class share a single
  // check and a single report.
  Hashset processed = new Hashset();
  AptMethod[] methods = type.Methods;
  for (int i = 0; i < methods.Length; i++)
  {
    if (processed.Contains(methods[i].Name))
    {
      continue;
    }
    processMethod(methods[i]);
    processed.Add(methods[i].Name);
  }
}

//************************************************************
//
// Process single method
//
// param AptMethod method - method to analyze
//
//************************************************************
private void processMethod(AptMethod method)
{
  // Private, static, final and abstract methods are not checked.
  if (method.Private || method.Static || method.Final ||
    method.Abstract)
  {
    return;
  }

  if (method.DeclaringClass != null)
  {
    AptClass current = method.DeclaringClass;
    while (current != null)
    {
      // Only the first superclass is followed at each level, and the walk ends when a class has
      // none.
      AptClass[] superClasses = current.getSuperClass();
      if (superClasses.Length == 0)
      {
        return;
      }
      current = superClasses[0];
      AptClass superclass = current;
      SafeArrayList list = checkAncestorClass(method, superclass);
      // A null list means the ancestor has no accessible method of that name; an empty list means
      // it has some, but the class redeclares every one of them. In both cases the walk continues
      // upward.
      if (list != null && list.size() > 0)
      {
        SafeArrayList data = new SafeArrayList();
        for (int i = 0; i < list.size(); i++)
        {
          StringBuilder buffer = new StringBuilder();
          AptMethod ancestor = (AptMethod) list.getItem(i);
          buffer.Append(ancestor.Name).Append('(');
          AptVariable[] parameters = ancestor.getParameters();
          for (int j = 0; j < parameters.Length; j++)
          {
            if (j > 0)
            {
              buffer.Append(", ");
            }
            // Parameter types are rendered in the language of the method being checked. Example:
            // base Foo(int) and Foo(string) with derived Foo(int) yields the single entry for
            // Foo(string).
            buffer.Append(parameters[j].getType().getTypeName(
              method.Language));
          }
          buffer.Append(')');
          data.add(buffer.ToString());
        }

        message(method,
          "AuditOWS.1",
          new object[] {data.toArray(new string[data.size()])});
        // Only the nearest ancestor with unmatched overloads is reported; any higher ancestors are
        // not examined.
        return;
      }
    }
  }
}

//************************************************************
//
// Check ancestor class
//
// param AptMethod method - method to analyze
// param AptClass superclass - super class
// returns SafeArrayList - check results
//
//************************************************************
private static SafeArrayList checkAncestorClass(
  AptMethod method, AptClass superclass)
{
  SafeArrayList list = getOverloadedMethods(superclass, method);
  if (list != null)
  {
    SafeArrayList r = new SafeArrayList();
    for (int i = 0; i < list.size(); i++)
    {
      AptMethod ancestor = (AptMethod) list.getItem(i);
      // Keeps only the ancestor methods whose signature the checked method's declaring class does
      // not declare itself.
      if (method.DeclaringClass.findMethod(ancestor.Signature,
        false) == null)
      {
        r.add(ancestor);
      }
    }
    list = r;
  }
  return list;
}

//************************************************************
//
// Overloaded methods
//
// param AptClass type - class to analyze
// param AptMethod method - method to analyze
// returns SafeArrayList - check results
//
//************************************************************
private static SafeArrayList getOverloadedMethods(AptClass type,
  AptMethod method)
{
  SafeArrayList r = null;
  string name = method.Name;
  AptMethod[] methods = type.Methods;
  for (int i = 0; i < methods.Length; i++)
  {
    if (!name.Equals(methods[i].Name))
    {
      continue;
    }

    // Since && binds tighter than ||, the package comparison applies only to internal methods;
    // public and protected methods always qualify.
    if (methods[i].Public || methods[i].Protected ||
      methods[i].Internal && methods[i].getPackage() ==
      method.getPackage())
    {
      // The list is allocated on the first qualifying method, so the result stays null when
      // nothing qualifies.
      if (r == null)
      {
        r = new SafeArrayList();
      }

      r.add(methods[i]);
    }
  }

  return r;
}
  }
}
