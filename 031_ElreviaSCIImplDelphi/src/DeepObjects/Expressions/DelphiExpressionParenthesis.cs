/*
 * Represents a parenthesized expression that passes through to its inner expression. The single
 * operand is converted from its node on first read and cached, and the type is that operand's
 * type.
 */
using System;
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions {
  internal class DelphiExpressionParenthesis : DelphiExpressionBase,SciExpression{
    public DelphiExpressionParenthesis(IDelphiNode node, ExpressionCreationContext context, IDelphiNode operandNode) : base(node, context) {
      this.operandNode = operandNode;
      _kind = SciExpressionKind.ParenthesisExp;
    }

    private SciExpression Operand
    {
      get {
        if (exp == null)
          exp = (SciExpression)NodeHelper.ConvertExpressionNode(operandNode,
            DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
        return exp;
      }
    }
    protected override IEnumerable GetOperands
    {
      get {
        // A missing operand node gives no operands, and a failed conversion makes the type null.
        if(operandNode == null)
          return new SciExpression[0];
        return new SciExpression[] { this.Operand };
      }
    }
    SciType SciExpression.Type
    {
      get {
        if (this.Operand == null)
          return null;
        return this.Operand.Type;
      }
    }
    private SciExpression exp = null;
    private IDelphiNode operandNode;
  }
}
