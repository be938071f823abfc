/*
 * Represents a named reference, or a self or base reference chosen by DelphiReferenceKind, whose
 * referenced element is resolved on first read and cached. Normal references are resolved from
 * their node. This and Base look up the containing class or its base class. One constructor
 * supplies the element directly with no node. The type comes from a parameter, variable or the
 * deep resolver, then is rebuilt from its referenced element via createType.
 */
using System;
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
  internal class DelphiExpressionReference : DelphiExpressionBase, SciReferenceExpression
  {
    public enum DelphiReferenceKind {
      Normal,
      Base,
      This
    }
    public DelphiExpressionReference(IDelphiNode node, ExpressionCreationContext context) : base(node, context)
    {
      this.refKind = DelphiReferenceKind.Normal;
      this._kind = SciExpressionKind.ReferenceExp;
    }
    /// <summary>
    /// No node is kept, so the element must come from here. Resolution never runs, GetText returns
    /// an empty string, and Type falls back to the deep resolver.
    /// </summary>
    public DelphiExpressionReference(SciElement refElement, ExpressionCreationContext context) : base(null, context) {
      this.refKind = DelphiReferenceKind.Normal;
      this._kind = SciExpressionKind.ReferenceExp;
      this._referencedElement = refElement;
    }

    public DelphiExpressionReference(IDelphiNode node, ExpressionCreationContext context,string refElementName,bool isResultVarRef, bool isParameterReference) : base(node, context)
    {
      this.refKind = DelphiReferenceKind.Normal;
      this.refElementName=refElementName;
      this.isResultReference=isResultVarRef;
      this.isParameterReference = isParameterReference;
      this._kind= isResultVarRef ? SciExpressionKind.ResultableReferenceExp :SciExpressionKind.ReferenceExp;
    }

    public DelphiExpressionReference(IDelphiNode node, ExpressionCreationContext context, DelphiReferenceKind refKind) : base(node, context)
    {
      this.refKind = refKind;
      switch(refKind) {
        case DelphiReferenceKind.Normal:
          this._kind=SciExpressionKind.ReferenceExp;
          break;
        case DelphiReferenceKind.This:
          this._kind=SciExpressionKind.ThisExp;
          break;
        case DelphiReferenceKind.Base:
          this._kind=SciExpressionKind.BaseExp;
          break;
      }
    }

    string SciObject.GetText()
    {
      if(this.MyNode == null)
        return string.Empty;
      Elrevia.Delphi.Node aNode = (Elrevia.Delphi.Node)this.MyNode;
      // The text is the slice of the file's text between the node's start and end offsets. A node
      // spanning 10 to 14 gives Substring(10, 4), four characters.
      return ((SciObject)this.file).GetText().Substring(aNode.startLoc, aNode.endLoc - aNode.startLoc);
    }

    SciReferenceExpression AsSciReferenceExpression
    {
      get { return this; }
    }

    internal bool FromInherited
    {
      set { fromInherited = value; }
    }

    protected virtual SciElement GetReferencedElement()
    {
      // Null is not cached, so an unresolved reference is resolved again on each read. A Normal
      // reference without a node stays null.
      if(_referencedElement == null)
      {
        switch(refKind)
        {
          case DelphiReferenceKind.Normal:
            if(this.MyNode != null)
            {
              _referencedElement = NewResolver.Resolve(AsSciExpression.Project, (Elrevia.Delphi.Node)this.MyNode, this);
            }
            break;
          case DelphiReferenceKind.This:
            _referencedElement = DelphiDeepResolver.GetContainingClass(this);
            break;
          case DelphiReferenceKind.Base:
            _referencedElement = DelphiDeepResolver.GetBaseClassOfContainingClass(this);
            break;
        }
      }
      return _referencedElement;
    }
    #region Private methods
    private bool isThisOrBaseReference()
    {
      return refKind != DelphiReferenceKind.Normal;
    }
    private bool isFunctionCallFunctionReference()
    {
      // True only when this exact object is the Function of a parent call expression, not when it
      // appears among the arguments.
      if(AsSciExpression.Parent != null && SciExpressionKind.CallExp == AsSciExpression.Parent.Kind && ((SciFunctionCallExpression)AsSciExpression.Parent).Function == this)
      {
        return true;
      }
      return false;
    }
    #endregion
    protected SciElement _referencedElement;
    private DelphiReferenceKind refKind;
    private bool isResultReference;
    private bool isParameterReference;
    private bool fromInherited;
    private string refElementName = string.Empty;

    SciElement SciReference.ReferencedElement
    {
      get {
          return GetReferencedElement();
      }
      set { return; }
    }

    bool SciReference.CanSetReferencedElement(SciElement element)
    {
      return false;
    }
    string SciReference.ReferenceText
    {
      get {
        if(((SciObject)this).Positions.StartOffset == -1) {
          return string.Empty;
        }
        return ((SciObject)this).GetText();
      }
      set { return; }
    }

    bool SciReference.CanSetReferenceText(string text)
    {
      return false;
    }
    SciObject SciReference.Owner
    {
      get { return ((SciExpression)this).Owner; }
    }

    protected override IEnumerable GetOperands
    {
      get { return new ArrayList(); }
    }

    public override SciExpressionKind Kind
    {
      get {
          return this._kind;
      }
    }
    public override SciType Type
    {
      get {
        SciElement element;

        if(this._type!=null){
          return _type;
        }

        element = AsSciReferenceExpression.ReferencedElement;
        SciElement referredElement = null;
        // Parameters and variables carry their declared type. For other elements, only a node-less
        // reference asks the deep resolver, which receives the element cached by the read above.
        if(element is SciParameter) {
          _type = ((SciParameter)element).Type;
        } else if(element is SciVariable) {
          _type = ((SciVariable)element).Type;
        } else {
          if(this.MyNode == null) {
            _type = DelphiDeepResolver.GetTypeOfReferenceExpression(new DelphiDeepTypeCreationContext(this), _referencedElement);
          }
        }
        //It may be possible more that one level of indirection (like in the case of a reference to 
        //a variable of generic type holding a class).
        if(_type != null) {
          // Type arguments are kept as they are, and unsupported types are returned at once. Any
          // other type is dropped so that its referenced element can be rebuilt through createType
          // below. For example, a variable's declared type is replaced by a fresh type over the
          // element it refers to.
          switch(_type.Kind) {
            case SciTypeKind.TypeArgument:
              break;
            case SciTypeKind.UnsupportedType:
              return _type;
            default:
              referredElement = _type.ReferencedElement;
              _type = null;
              break;
          }
        } 
          
        // If the resolver finds an element, it replaces even a kept type argument. If nothing is
        // found, the type stays as it is, and a null result is not cached.
        if (referredElement == null && MyNode != null)
          referredElement = NewResolver.ResolveType(this.AsSciExpression.Project, (Elrevia.Delphi.Node)this.MyNode, this);
        if(referredElement != null) {
          _type = createType(referredElement);
        }
        return _type;

      }
    }
    void SciExpression.VisitReferences(SciReferenceVisitor visitor)
    {
      // The visitor is called on this reference alone, since a reference has no operands to
      // descend into.
      visitor(this);
    }
    private SciReference AsSciReference
    {
      get {return this;}
    }
  }
}
