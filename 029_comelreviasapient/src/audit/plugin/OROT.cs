/*
 * Checks that overloaded operators in a class come in pairs: == with !=, + with +=, - with -=, and
 * new with delete. Each of the four pair groups is enabled by its own boolean parameter, and all
 * of them are off by default. visitClass maps every operator method's name to a kind through a
 * static table and asks findPair for the partner kind among the same class's methods. For new and
 * delete only the parameter counts have to match; for the other kinds, compareSignature also
 * compares the first parameter's type. The message key names the partner that is missing.
 */
using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{

//************************************************************
//
// This class implements audit OROT - Overloaded Operator
// Type
//
//************************************************************
public class OROT : AuditRuleImpl
{

/// <summary>
/// Kind ids used as values in operatorsMap; the switch in visitClass spells out each kind's partner
/// explicitly.
/// </summary>
private const int EQUAL = 0;
private const int NOT_EQUAL = 1;
private const int ADD = 2;
private const int ASSIGN_ADD = 3;
private const int SUB = 4;
private const int ASSIGN_SUB = 5;
private const int NEW = 6;
private const int DELETE = 7;

/// <summary>
/// One flag per pair group; each flag covers both directions, so checkEqual governs both == and !=
/// lookups.
/// </summary>
private bool checkEqual;
private bool checkAdd;
private bool checkSub;
private bool checkNew;

/// <summary>
/// Keyed by the exact method name string; any operator whose name is not listed gets kind -1 from
/// getOperatorKind and is ignored.
/// </summary>
private static Hashtable operatorsMap;

static OROT()
{
  operatorsMap = new Hashtable();
  operatorsMap["operator=="] = EQUAL;
  operatorsMap["operator!="] = NOT_EQUAL;
  operatorsMap["operator+"] = ADD;
  operatorsMap["operator+="] = ASSIGN_ADD;
  operatorsMap["operator-"] = SUB;
  operatorsMap["operator-="] = ASSIGN_SUB;
  operatorsMap["operator new"] = NEW;
  operatorsMap["operator delete"] = DELETE;
}

//************************************************************
//
// public constructor
//
//************************************************************
public OROT() : base(DECLARATION_GRP) {}

//************************************************************
//
// Set parameters
//
// param IParameterRegistry registry - parameters registry
//
//************************************************************
public override void setParameters(IParameterRegistry registry)
{
  // Every flag defaults to false, so the rule reports nothing until its parameters turn at least
  // one group on.
  checkEqual = registry.getBooleanValue("check-equal", false);
  checkAdd = registry.getBooleanValue("check-add", false);
  checkSub = registry.getBooleanValue("check-sub", false);
  checkNew = registry.getBooleanValue("check-new", false);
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
  AptMethod[] methods = type.Methods;
  for (int i = 0; i < methods.Length; i++)
  {
    AptMethod operatorMethod = methods[i];
    if (!operatorMethod.Operator)
    {
      continue;
    }

    // -1 means the operator is not one of the eight tracked names, such as operator*.
    int kindId = getOperatorKind(operatorMethod);
    if (kindId == -1)
    {
      continue;
    }
    switch (kindId)
    {
      case EQUAL:
        // Example: a class with operator==(Point) but no operator!= whose first parameter is also
        // Point gets AuditOROT.NOT_EQUAL on the == method; a lone != is reported symmetrically
        // with AuditOROT.EQUAL.
        if (checkEqual && !findPair(methods, operatorMethod, NOT_EQUAL))
        {
          message(operatorMethod, "AuditOROT.NOT_EQUAL");
        }
        break;
      case NOT_EQUAL:
        if (checkEqual && !findPair(methods, operatorMethod, EQUAL))
        {
          message(operatorMethod, "AuditOROT.EQUAL");
        }
        break;
      case ADD:
        if (checkAdd && !findPair(methods, operatorMethod, ASSIGN_ADD))
        {
          message(operatorMethod, "AuditOROT.ASSIGN_ADD");
        }
        break;
      case ASSIGN_ADD:
        if (checkAdd && !findPair(methods, operatorMethod, ADD))
        {
          message(operatorMethod, "AuditOROT.ADD");
        }
        break;
      case SUB:
        if (checkSub && !findPair(methods, operatorMethod, ASSIGN_SUB))
        {
          message(operatorMethod, "AuditOROT.ASSIGN_SUB");
        }
        break;
      case ASSIGN_SUB:
        if (checkSub && !findPair(methods, operatorMethod, SUB))
        {
          message(operatorMethod, "AuditOROT.SUB");
        }
        break;
      case NEW:
        if (checkNew && !findPair(methods, operatorMethod, DELETE))
        {
          message(operatorMethod, "AuditOROT.DELETE");
        }
        break;
      case DELETE:
        if (checkNew && !findPair(methods, operatorMethod, NEW))
        {
          message(operatorMethod, "AuditOROT.NEW");
        }
        break;
    }
  }
}

//************************************************************
//
// Find pair
//
// param AptMethod[] methods - class methods array
// param AptMethod operator - method to find parameter
// param int kind - to find pair
// returns boolean - flag the function return value
//
//************************************************************
private static bool findPair(
  AptMethod[] methods, AptMethod operatorMethod, int kind)
{
  // Linear scan over the same methods array; the candidate itself and non-operator methods are
  // skipped, and the first match ends the search.
  for (int i = 0; i < methods.Length; i++)
  {
    AptMethod pair = methods[i];
    if (operatorMethod == pair || !pair.Operator)
    {
      continue;
    }

    // new and delete are paired by parameter count only; all other kinds also compare the first
    // parameter's type.
    if (kind == NEW || kind == DELETE)
    {
      // Check number of parameters only for new/delete operators
      if (fitParameters(operatorMethod, pair, kind))
      {
        return true;
      }
    }
    else
    {
      if (compareSignature(operatorMethod, pair, kind))
      {
        return true;
      }
    }
  }
  return false;
}

//************************************************************
//
// Gets Kind of an Operator
//
// param AptMethod operator - operator method object
// returns int - kind of an operator
//
//************************************************************
private static int getOperatorKind(AptMethod operatorMethod)
{
  // Hashtable returns null for a missing key, which maps to -1; otherwise the boxed int is
  // unboxed.
  object kind = operatorsMap[operatorMethod.Name];
  return kind == null ? -1 : (int) kind;
}

//************************************************************
//
// Fit parameters
//
// param AptMethod operator - operator method object
// param AptMethod pair - pair method object
// param int kind - kind
// returns boolean - flag the function return value
//
//************************************************************
private static bool fitParameters(
  AptMethod operatorMethod, AptMethod pair, int kind)
{
  // A candidate counts only if it has exactly the partner kind and the same number of parameters;
  // parameter types are not compared.
  if (getOperatorKind(pair) == kind)
  {
    AptVariable[] parames1 = operatorMethod.getParameters();
    AptVariable[] parames2 = pair.getParameters();

    if (parames1.Length == parames2.Length)
    {
      return true;
    }
  }

  return false;
}

//************************************************************
//
// Compare signature
//
// param AptMethod operator - operator method object
// param AptMethod pair - pair method object
// param int kind - kind
// returns boolean - flag the function return value
//
//************************************************************
private static bool compareSignature(
  AptMethod operatorMethod, AptMethod pair, int kind)
{
  if (getOperatorKind(pair) == kind)
  {
    AptVariable[] method1Params = operatorMethod.getParameters();
    AptVariable[] method2Params = pair.getParameters();

    // Parameter counts must agree, so operator+(Point, Point) and operator+=(Point), with 2 and 1
    // parameters, do not form a pair.
    if (method1Params.Length == method2Params.Length)
    {
      // Two parameterless operators of the right kinds pair without any type check.
      if (method1Params.Length == 0)
      {
        return true;
      }

      // Only the first parameter's type decides the match; any later parameters are not compared.
      AptType type1 = method1Params[0].getType();
      AptType type2 = method2Params[0].getType();

      // One pointer level is stripped from each side, so Point* and Point resolve to the same
      // class.
      if (type1.Pointer)
      {
        type1 = type1.ElementType;
      }
      if (type2.Pointer)
      {
        type2 = type2.ElementType;
      }

      AptClass refType1 = type1.ReferencedClass;
      AptClass refType2 = type2.ReferencedClass;
      // When both sides refer to classes, they match only if they refer to the same class object.
      if (refType1 != null && refType2 != null)
      {
        return refType1 == refType2;
      }
      else
      {
        // Otherwise both types must be built-in types of the same Kind; a class type paired with a
        // built-in type never matches.
        return type1.BuitlinType && type2.BuitlinType &&
          type1.Kind == type2.Kind;
      }
    }
  }
  return false;
}
}
}
