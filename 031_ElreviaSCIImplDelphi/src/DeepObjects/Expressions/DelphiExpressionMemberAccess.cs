/*
 * Represents an obj.member access whose operands are the object expression and the member
 * expression. Each is converted from its node on first read and then cached. The result type is
 * first asked of the resolver for the member's node. Failing that, the member's referenced field
 * or compound member supplies the type, and the final element is wrapped by createType and cached.
 * AccessOperation always reads as null and ignores assignments.
 */
using System;
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions {
  internal class DelphiExpressionMemberAccess:DelphiExpressionBase,SciMemberAccessExpression
  {
    public DelphiExpressionMemberAccess(IDelphiNode node,ExpressionCreationContext context,IDelphiNode targetExpressionNode,
      IDelphiNode memberExpressionNode,string memberName):base(node,context)
    {
      this.targetExpressionNode = targetExpressionNode;
      this.memberName=memberName;
      this._kind=SciExpressionKind.FieldAccessExp;

      this.memberExpressionNode = memberExpressionNode;
    }

    /// <summary>
    /// This overload stores an indices node instead of a member node and name, and does not assign
    /// _kind.
    /// </summary>
    public DelphiExpressionMemberAccess(IDelphiNode node, ExpressionCreationContext context, IDelphiNode targetExpressionNode,IDelphiNode indicesExpressionNode) : base(node, context)
    {
      this.targetExpressionNode = targetExpressionNode;
      this.indicesExpressionNode = indicesExpressionNode;
    }

    SciExpression SciMemberAccessExpression.ObjectExpression
    {
      get
      {
        // A null conversion is not cached, so conversion is tried again on the next read.
        if (objectExpression == null)
          objectExpression = (SciExpression)NodeHelper.ConvertExpressionNode(targetExpressionNode,
            DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
        return objectExpression;
      }
    }
    string SciMemberAccessExpression.AccessOperation
    {
      get { return null; }
      set { return; }
    }
    SciExpression SciMemberAccessExpression.MemberExpression
    {
      get {
        if (memberExpression == null)
          memberExpression = (SciExpression)NodeHelper.ConvertExpressionNode(memberExpressionNode,
            DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
        return memberExpression;
      }
    }

    protected override IEnumerable GetOperands
    {
      get {
        ArrayList operands = new ArrayList();
        operands.Add(AsSciMemberAccessExpression.ObjectExpression);
        operands.Add(AsSciMemberAccessExpression.MemberExpression);
        return operands;
      }
    }

    private SciMemberAccessExpression AsSciMemberAccessExpression
    {
      get { return this; }
    }

    public override SciType Type
    {
      get
      {
        if(_type!=null){
          return _type;
        }
        SciExpression me=AsSciMemberAccessExpression.MemberExpression;
        SciElement referredElement = null;
        // The cast keeps null, so this check also covers a missing member expression.
        DelphiExpressionBase memExp=((DelphiExpressionBase)me);
        if(memExp == null) {
          return null;
        }
        // The resolver runs on the member's own node, so for a.b it resolves b rather than a.
        referredElement = NewResolver.ResolveType(AsSciExpression.Project, (Elrevia.Delphi.Node)memExp._node, this);
        if(referredElement == null) {
          // This fallback runs when the resolver finds nothing. A field contributes its declared
          // type's element, and a compound member contributes the element of its Type. Other
          // referenced elements leave the type null.
          SciReference reference = me as SciReference;
          if(reference != null) {
            SciElement refElement=reference.ReferencedElement;
            if(refElement is SciField) {
              SciField memberField=(SciField)refElement;
              referredElement = memberField.Type.ReferencedElement;
            } else if(refElement is SciCompoundMember) {
              SciCompoundMember member = (SciCompoundMember)refElement;
              referredElement = member.Type.ReferencedElement;
            }
          }
        }
        if(referredElement == null) {
          return null;
        }
        _type = createType(referredElement);
        return _type;
      }
    }

    private SciExpression objectExpression;
    private SciExpression memberExpression;
    private string memberName;
    private IDelphiNode targetExpressionNode;
    private IDelphiNode indicesExpressionNode;
    private IDelphiNode memberExpressionNode;
  }
}
