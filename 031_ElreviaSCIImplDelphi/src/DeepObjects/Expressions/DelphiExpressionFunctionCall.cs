/*
 * Two call-expression types whose operands are the called function followed by the argument
 * expressions, built lazily and cached. DelphiExpressionFunctionCall takes an already built
 * function expression plus a parameters node. It derives its result type from the created class, a
 * method's or delegate's return type, or the resolver. DelphiExpressionFunctionCallInherited
 * handles inherited calls. With a right-hand part, it takes the callee and arguments from that
 * part. Without one, it refers to the inherited member of the enclosing function and reuses that
 * function's parameter list.
 */
using System;
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
  internal class DelphiExpressionFunctionCall:DelphiExpressionBase,SciFunctionCallExpression
  {
    public DelphiExpressionFunctionCall(IDelphiNode node,ExpressionCreationContext context,SciExpression functionExpression,
      IDelphiNode parametersNode):base(node,context)
    {
      this.functionExpression = functionExpression;
      // The function expression was created before this call existed, so its context is reset to
      // one built from this call.
      if(functionExpression != null) {
        ((DelphiExpressionBase)functionExpression).SetContext(new ExpressionCreationContext(this));
      }
      this.parametersNode=parametersNode;
    }
    private bool IsCtorCall
    {
      get
      {
        SciExpression parent = ((SciExpression)this).Parent;
        // A constructor call is one whose parent expression has kind ClassCreationExp, the kind
        // DelphiExpressionNew gives class creation. Operator parents are excluded even if they
        // report that kind.
        return parent != null && !(parent is DelphiExpressionOperator) && parent.Kind == SciExpressionKind.ClassCreationExp;
      }
    }
    SciExpressionList SciFunctionCallExpression.ParameterList
    {
      get {
        if(parametersList==null) {
          // Arguments are wrapped in a DelphiExpressionList over the parameters node on first
          // access, and the same list is returned afterwards.
          parametersList=new DelphiExpressionList(NodeHelper,new ExpressionCreationContext(this),parametersNode);
        }
        return parametersList;
      }
    }
    public SciExpressionList getArgsList()
    {
        return this.AsSciFunctionCallExpression.ParameterList;
    }
    SciExpression SciFunctionCallExpression.Function
    {
      get { return functionExpression; }
    }
    bool SciFunctionCallExpression.BaseCall
    {
      get { return false; }
    }
    SciExpressionKind SciExpression.Kind
    {
      get {return Elrevia.SCI.SciExpressionKind.CallExp;}
    }
    protected override IEnumerable GetOperands
    {
      get {
        ArrayList collecval=new ArrayList();
        collecval.Add(AsSciFunctionCallExpression.Function);
        foreach(SciExpression exp in AsSciFunctionCallExpression.ParameterList.Expressions) {
          collecval.Add(exp);
        }
        return collecval;
      }
    }

    public override SciType Type
    {
      get
      {
        if(_type!=null) {
          return _type;
        }
        SciExpression function=AsSciFunctionCallExpression.Function;
        SciElement referredElement = null;

        // For a constructor call the callee is expected to be a member access whose object side is
        // a type expression, such as the class in TFoo.Create(...). That type's referenced element
        // is the created class and becomes the call's type.
        if(IsCtorCall) {      /* GO for named type */
          if(function is SciMemberAccessExpression) {
            SciExpression objExp = ((SciMemberAccessExpression)function).ObjectExpression;
            if(objExp != null && objExp is SciTypeExpression) {
              referredElement = ((SciReference)(SciTypeExpression)objExp).ReferencedElement;
            }

          }
        } else if(function is SciReference) {
          SciElement refElem=((SciReference)function).ReferencedElement;
          // A method gives the element referenced by its return type, which createType wraps
          // below. A delegate's return type is used as the result type directly and skips that
          // step.
          SciMethod methodElem = refElem as SciMethod;
          if(methodElem != null) {
            referredElement = ((SciReference)methodElem.ReturnType).ReferencedElement;
          } else {
            SciDelegate delegateElem = refElem as SciDelegate;
            if(delegateElem != null) {
              _type = delegateElem.ReturnType;
            }
          }
        } else if(function is SciMemberAccessExpression) {
          // For a member access, the callee's own type is inspected; when it refers to a method,
          // that method's return type supplies the element.
          SciType functionType = ((SciMemberAccessExpression)function).Type;
          if(functionType != null) {
            SciMethod methodElem = functionType.ReferencedElement as SciMethod;
            if(methodElem != null) {
              referredElement = ((SciReference)methodElem.ReturnType).ReferencedElement;
            }
          }
        }

        // When none of the branches found an element, the resolver is asked for the type of the
        // function's node. A null result is returned without caching, so the lookup is repeated on
        // the next read.
        if(_type == null) {
          if(referredElement == null) {
            DelphiExpressionBase funcExp = (DelphiExpressionBase)function;
            referredElement = NewResolver.ResolveType(AsSciExpression.Project, (Elrevia.Delphi.Node)funcExp._node, this);
            if(referredElement == null) {
              return null;
            }
          }
          _type = createType(referredElement);
        }
        return _type;
      }
    }

    private SciFunctionCallExpression AsSciFunctionCallExpression
    {
      get { return this; }
    }

    private SciExpression functionExpression;
    private IDelphiNode parametersNode;
    private SciExpressionList parametersList;
  }

  internal class DelphiExpressionFunctionCallInherited : DelphiExpressionBase,SciFunctionCallExpression {
    public DelphiExpressionFunctionCallInherited(IDelphiNode node, ExpressionCreationContext context, IDelphiNode rightPart) : base(node, context) {
      this.rightPartNode = rightPart;
    }

    SciExpressionList SciFunctionCallExpression.ParameterList
    {
      get
      {
        // ParameterList relies on rightPartExpression being set, so Function is read first (024
        // reads the arguments before the function); else the bare-inherited path is taken.
        if (parametersList == null) {
          _ = ((SciFunctionCallExpression)this).Function;
          // inherited Foo(a, b) yields a call as its right part, and that call's argument list is
          // shared as is. Otherwise, as for a bare inherited, the arguments are the enclosing
          // function's own parameters.
          if(rightPartExpression != null && rightPartExpression is SciFunctionCallExpression) {
            parametersList = ((SciFunctionCallExpression)rightPartExpression).ParameterList;
          } else {
            SciFunction symbol = DelphiDeepResolver.GetContainingFunction(this);
            parametersList = new DelphiExpressionList(NodeHelper, new ExpressionCreationContext(this), symbol.ParameterList);
          }
        }
        return parametersList;
      }
    }

    public SciExpressionList getArgsList()
    {
        return this.AsSciFunctionCallExpression.ParameterList;
    }

    SciExpression SciFunctionCallExpression.Function
    {
      get
      {
        if(functionExpression==null) {
          if(rightPartNode != null) {
            // The right part is converted with this expression's own context rather than one built
            // from this expression.
            rightPartExpression =(SciExpression) NodeHelper.ConvertExpressionNode(rightPartNode,
              DelphiExpressionFactory.Instance, this.context);
            // When the right part is a call, its callee becomes this call's function. A right part
            // that is not a call, such as a bare name, is used as the function itself.
            if(rightPartExpression is SciFunctionCallExpression) {
              functionExpression = ((SciFunctionCallExpression)rightPartExpression).Function;
            } else {
              functionExpression = rightPartExpression;
            }
            if(functionExpression is DelphiExpressionReference) {
              ((DelphiExpressionReference)functionExpression).FromInherited=true;
            }
          } else {
            // Without a right part, the function is a reference built straight from the member
            // that the enclosing function inherits. It has no source node and is flagged
            // FromInherited like the other path.
            functionExpression = new DelphiExpressionReference(
              DelphiDeepResolver.GetInheritedMember(DelphiDeepResolver.GetContainingFunction(this) as SciMember), new ExpressionCreationContext(this));
            ((DelphiExpressionReference)functionExpression).FromInherited = true;
          }
        }
        return functionExpression;
      }
    }
    bool SciFunctionCallExpression.BaseCall
    {
      get { return true; }
    }
    Elrevia.SCI.SciExpressionKind SciExpression.Kind
    {
      get { return SciExpressionKind.CallExp;}
    }
    protected override IEnumerable GetOperands
    {
      get {
        ArrayList collecval=new ArrayList();
        collecval.Add(AsSciFunctionCallExpression.Function);
        SciExpressionList expList = AsSciFunctionCallExpression.ParameterList;
        if(expList != null) {
          foreach(SciExpression exp in expList.Expressions) {
            collecval.Add(exp);
          }
        }
        return collecval;
      }
    }
    public override SciType Type
    {
      get
      {
        if(_type!=null) {
          return _type;
        }
        SciExpression expression=AsSciFunctionCallExpression.Function;
        if(expression == null) {
          return null;
        }
        // The result type starts as the callee's type; when that type refers to a delegate, the
        // delegate's return type is used instead. A null type is not cached, so the lookup repeats
        // on the next read.
        SciType type = expression.Type;
        _type=type;
        if(type!=null) {
          SciElement refElem =  type.ReferencedElement;
          if(type != null && refElem!=null && SciElementKind.Delegate==refElem.Kind) {
            _type = ((SciDelegate)refElem).ReturnType;
          }
        }
        return _type;
      }
    }
    private SciFunctionCallExpression AsSciFunctionCallExpression
    {
      get { return this; }
    }

    private SciExpression functionExpression;
    private SciExpressionList parametersList;
    private SciExpression rightPartExpression;
    private IDelphiNode rightPartNode;
  }
}
