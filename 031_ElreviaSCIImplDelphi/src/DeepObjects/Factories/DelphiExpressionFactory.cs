/*
 * Builds SCI expression objects for Delphi code through the IDelphiExpressionFactory entry points.
 * Each public Create method takes a syntax node, its operand nodes and an opaque data object. It
 * casts data to ExpressionCreationContext, builds one Delphi-specific SciExpression subclass and
 * returns it typed as object. Function calls take one extra step: ProcessSpecialCalls replaces
 * calls named typeof or sizeof with operator expressions. A single shared instance, made on first
 * use of Instance, serves all callers. The factory keeps no other state, so its methods can be
 * called in any order.
 */
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;

using Elrevia.Studio.Delphi.STAPI;


namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Factories
{
  internal class DelphiExpressionFactory : IDelphiExpressionFactory
  {
    #region Construction
    /// <summary>
    /// Backing field for the lazily created shared instance; stays null until Instance is first
    /// read.
    /// </summary>
    static DelphiExpressionFactory instance;

    /// <summary>
    /// Creates the factory on first access and returns the same object on every later access.
    /// </summary>
    public static DelphiExpressionFactory Instance
    {
      get
      {
        if (instance == null)
          instance = new DelphiExpressionFactory();
        return instance;
      }
    }

    /// <summary>
    /// Private so that Instance is the only way to obtain a factory.
    /// </summary>
    private DelphiExpressionFactory()
    {
    }
    #endregion



    #region Delphi Library Entry Points

    #region Service Methods
    public bool IsCastExpression(object expr)
    {
      return false;
    }

    public IDelphiNode GetNodeFromExpression(object expr)
    {
      return null;
    }
    #endregion

    #region Expression creation methods
    #region Operator expressions
    /// <summary>
    /// If data is not an ExpressionCreationContext, the as-cast yields null and the expression is
    /// built with a null context; every other Create method below behaves the same way.
    /// </summary>
    public object CreateExpressionAssign(IDelphiNode node, IDelphiNode leftOp, IDelphiNode rightOp, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionAssignment(node, context, leftOp, rightOp);
      return result;
    }

    public object CreateArrayCreationExpression(IDelphiSymType arrayElementType, IDelphiNode paramNode, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      // Array creation has no syntax node of its own.
      result = new DelphiExpressionNew(null, context, arrayElementType, paramNode);
      return result;
    }

    /// <summary>
    /// Unlike array creation, object creation keeps its own syntax node and passes the access,
    /// type, constructor and parameter nodes to DelphiExpressionNew in that order.
    /// </summary>
    public object CreateObjectCreationExpression(IDelphiNode node, IDelphiNode accessNode, IDelphiNode typeNode, IDelphiNode ctorNode, IDelphiNode paramNode, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionNew(node, context, accessNode, typeNode, ctorNode, paramNode);
      return result;
    }

    public object CreateFunctionCallExpression(IDelphiNode node, object functionExpression, IDelphiNode parametersNode, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      // A functionExpression that is not a SciExpression becomes null here rather than throwing,
      // and the call is then built without a function expression.
      SciExpression function = functionExpression as SciExpression;

      result = new DelphiExpressionFunctionCall(node, context, function, parametersNode);
      // ProcessSpecialCalls returns the call it was given unless the callee is a reference named
      // typeof or sizeof, so the caller may get an operator expression instead of a call object.
      result = ProcessSpecialCalls(result as SciFunctionCallExpression, node, context);
      return result;
    }

    public object CreateArrayInitializer(IDelphiNode node, IEnumerable initlist, object data)
    {
      ExpressionCreationContext context = data as ExpressionCreationContext;
      return new DelphiExpressionArrayInit(node, context, initlist);
    }

    public object CreateStructInitializer(IDelphiNode node, IEnumerable initlist, object data)
    {
      ExpressionCreationContext context = data as ExpressionCreationContext;
      return new DelphiExpressionStructInit(node, context, initlist);
    }

    /// <summary>
    /// A named field initializer is modelled as an operator of kind Field whose two operands are
    /// the name node and the value node, in that order.
    /// </summary>
    public object CreateStructFieldInitializer(IDelphiNode node, IDelphiNode name, IDelphiNode expr, object data)
    {
      ExpressionCreationContext context = data as ExpressionCreationContext;
      return new DelphiExpressionOperator(node, context, SciExpressionKind.Field, name, expr);
    }

    public object CreateExpressionSetOrArray(IDelphiNode node, IEnumerable initlist, object data)
    {
      ExpressionCreationContext context = data as ExpressionCreationContext;
      return new DelphiExpressionSetOrArray(node, context, initlist);
    }

    /// <summary>
    /// Same operator shape as the field initializer, with kind Range and the left bound as the
    /// first operand.
    /// </summary>
    public object CreateRangeExpression(IDelphiNode node, IDelphiNode left, IDelphiNode right, object data)
    {
      ExpressionCreationContext context = data as ExpressionCreationContext;
      return new DelphiExpressionOperator(node, context, SciExpressionKind.Range, left, right);
    }

    public object CreateExpressionParenthesis(IDelphiNode node, IDelphiNode innerExpression, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionParenthesis(node, context, innerExpression);
      return result;
    }

    /// <summary>
    /// methodName is passed through unchanged as the member name of the access expression.
    /// </summary>
    public object CreateMemberAccessExpression(IDelphiNode node, IDelphiNode objectExpression, IDelphiNode memberExpression, string methodName, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionMemberAccess(node, context, objectExpression, memberExpression, methodName);
      return result;
    }

    public object CreateExpressionReferenceType(IDelphiNode node, IDelphiNode nodesForTypeReference, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionType(node, context, nodesForTypeReference);
      return result;
    }

    /// <summary>
    /// Builds the same expression type as the node-based overload, but identifies the type by its
    /// full name string instead of type-reference nodes.
    /// </summary>
    public object CreateExpressionReferenceTypeFromName(IDelphiNode node, string typeFullName, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionType(node, context, typeFullName);
      return result;
    }

    /// <summary>
    /// The two boolean arguments tell the reference kinds apart: (false, false) here, (true, false)
    /// for the result variable below and (false, true) for a parameter.
    /// </summary>
    public object createExpressionReferenceVar(IDelphiNode node, string varName, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;
      result = new DelphiExpressionReference(node, context, varName, false, false);
      return result;
    }

    public object createExpressionReferenceVarResult(IDelphiNode node, string varName, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;
      result = new DelphiExpressionReference(node, context, varName, true, false);
      return result;
    }

    public object CreateExpressionReferenceArgument(IDelphiNode node, string parameterName, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionReference(node, context, parameterName, false, true);
      return result;
    }

    /// <summary>
    /// Field, property and method references share one rule: with no target object node, they build
    /// a plain reference from node and context alone.
    /// </summary>
    public object CreateExpressionReferenceField(IDelphiNode node, IDelphiNode targetObjectExpressionNode, IDelphiNode memberExpression, string fieldName, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      // On this branch neither fieldName nor memberExpression reaches the reference; it carries
      // only the node and the context.
      if (targetObjectExpressionNode == null)
        result = new DelphiExpressionReference(node, context);
      else
        result = new DelphiExpressionMemberAccess(node, context, targetObjectExpressionNode, memberExpression, fieldName);
      
      return result;
    }

    /// <summary>
    /// Same two-way choice as CreateExpressionReferenceField, with the property name used as the
    /// member name when a target exists.
    /// </summary>
    public object CreateExpressionReferenceProperty(IDelphiNode node, IDelphiNode targetObjectExpressionNode, IDelphiNode memberExpression, string propertyName, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      if (targetObjectExpressionNode == null)
        result = new DelphiExpressionReference(node, context);
      else
        result = new DelphiExpressionMemberAccess(node, context, targetObjectExpressionNode, memberExpression, propertyName);
      
      return result;
    }

    /// <summary>
    /// Same two-way choice again, with the method name used as the member name when a target
    /// exists.
    /// </summary>
    public object CreateExpressionReferenceMethod(IDelphiNode node, IDelphiNode targetObjectExpressionNode, IDelphiNode memberExpression, string methodName, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      if (targetObjectExpressionNode == null)
        result = new DelphiExpressionReference(node, context);
      else
        result = new DelphiExpressionMemberAccess(node, context, targetObjectExpressionNode, memberExpression, methodName);

      return result;
    }

    /// <summary>
    /// isPropertyAccess is passed on so the array access can represent both indexing and indexed
    /// property access.
    /// </summary>
    public object CreateExpressionIndexer(IDelphiNode node, IDelphiNode targetExpression, IDelphiNode indicesExpression, bool isPropertyAccess, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionArrayAccess(node, context, targetExpression, indicesExpression, isPropertyAccess);
      return result;
    }

    /// <summary>
    /// The node after the inherited keyword becomes the single right-hand part of the inherited
    /// call.
    /// </summary>
    public object CreateExpressionInheritedFunctionCall(IDelphiNode node, IDelphiNode rightPart, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionFunctionCallInherited(node, context, rightPart);
      return result;
    }

    /// <summary>
    /// Self and inherited references differ only in the DelphiReferenceKind given to the same
    /// reference type.
    /// </summary>
    public object CreateExpressionReferenceThis(IDelphiNode node, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionReference(node, context, DelphiExpressionReference.DelphiReferenceKind.This);
      return result;
    }

    public object CreateExpressionReferenceBase(IDelphiNode node, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionReference(node, context, DelphiExpressionReference.DelphiReferenceKind.Base);
      return result;
    }

    /// <summary>
    /// The boolean is boxed to object so it can share the general literal constructor used by
    /// CreateExpressionLiteral.
    /// </summary>
    public object CreateExpressionLiteralBool(IDelphiNode node, Boolean bValue, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionLiteral(node, context, (object)bValue);
      return result;
    }

    public object CreateExpressionLiteral(IDelphiNode node, object value, object data)
    {
      SciExpression result = null;
      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionLiteral(node, context, value);
      return result;
    }

    public object CreateExpressionTypeOf(IDelphiNode node, object data)
    {
      return null;
    }

    /// <summary>
    /// The single operand is wrapped in a one-element array for the same operator constructor the
    /// binary case uses; the operator itself comes from the node.
    /// </summary>
    public object CreateExpressionUnary(IDelphiNode node, DelphiNodeKind kind, IDelphiNode operand, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionOperator(node, context, new IDelphiNode[] { operand });
      return result;
    }

    /// <summary>
    /// Argument order follows the cast: type-reference nodes first, then the expression being cast.
    /// </summary>
    public object CreateExpressionCast(IDelphiNode node, IDelphiNode nodesForTypeReference, IDelphiNode castWhatExpression, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionTypeCast(node, context, nodesForTypeReference, castWhatExpression);
      return result;
    }

    /// <summary>
    /// Operands go into a two-element array with the left operand at index 0 and the right at index
    /// 1.
    /// </summary>
    public object CreateExpressionBinaryOperator(IDelphiNode node, IDelphiNode leftOperand, IDelphiNode rightOperand, object data)
    {
      SciExpression result = null;

      ExpressionCreationContext context = data as ExpressionCreationContext;

      result = new DelphiExpressionOperator(node, context, new IDelphiNode[] { leftOperand, rightOperand });
      return result;
    }
    #endregion
    #endregion

    #endregion
    
    #region Implementation methods
    /// <summary>
    /// Takes a freshly built call and checks in order that it exists, has a function, and that the
    /// function is a reference with non-null text. Each failed check returns the input unchanged.
    /// </summary>
    private SciExpression ProcessSpecialCalls(SciFunctionCallExpression functionCallExpression, IDelphiNode node, ExpressionCreationContext context)
    {
      if (functionCallExpression == null)
        return functionCallExpression;

      SciExpression function = functionCallExpression.Function;
      if (function == null)
        return functionCallExpression;

      // Only a callee that is a bare reference can be a special name; a call through a member
      // access or another expression is kept as a call.
      if (!(function is SciReferenceExpression))
        return functionCallExpression;

      SciExpression sciExpression = functionCallExpression;

      string referenceText = (function as SciReferenceExpression).ReferenceText;
      if (referenceText == null)
        return sciExpression;

      // Lowercasing makes the match ignore case, so TypeOf, TYPEOF and typeof all take the same
      // branch.
      referenceText = referenceText.ToLower();
      if (referenceText.Equals("typeof"))
      {
        // For a call such as TypeOf(x), the call's parameter list and its resolved type move into
        // a TypeOf operator node that keeps the original syntax node and context.
        sciExpression = new DelphiExpressionOperator(node, context, SciExpressionKind.TypeOf, functionCallExpression.ParameterList, functionCallExpression.Type);
      }
      else if (referenceText.Equals("sizeof"))
      {
        // A call such as SizeOf(x) becomes a SizeOf operator in the same way, keeping the
        // parameter list and the call's type.
        sciExpression = new DelphiExpressionOperator(node, context, SciExpressionKind.SizeOf, functionCallExpression.ParameterList, functionCallExpression.Type);
      }

      // When the name matches neither special case, this is still the original call expression.
      return sciExpression;
    }
    #endregion
  }
}
