/*
 * Models an indexed access such as a[i, j], whose operands are built on first read. The first
 * operand is the target expression, converted from its node. It is followed by one expression per
 * comma-separated index node, in left-to-right order. IsPropertyAccess returns true when the
 * constructor said so. Otherwise it inspects the first operand and answers true only when that
 * operand is a reference whose referenced element has kind Property.
 */
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions {
  internal class DelphiExpressionArrayAccess:DelphiExpressionBase,SciExpression
  {
    public DelphiExpressionArrayAccess(IDelphiNode node,ExpressionCreationContext context,IDelphiNode targetExpressionNode,
      IDelphiNode indicesExpressionNode, bool isPropertyAccess):base(node,context)
    {
      this.targetExpressionNode=targetExpressionNode;
      this.indicesExpressionNode=indicesExpressionNode;
      this._kind=SciExpressionKind.ArrayIndexExp;
      this.isPropertyAccess=isPropertyAccess;
    }

    public bool IsPropertyAccess {
      get {
        if(isPropertyAccess) return true;
        if(isPropertyCalulated) return false;
        isPropertyCalulated=true;
        // Reading Operands builds the operand list, whose first entry is the target expression.
        SciExpression expressionBase=ImplUtils.GetNthExpression(this.AsSciExpression.Operands, 0);
        if (expressionBase == null)
          return false;
        if(expressionBase is SciReferenceExpression) {
          SciElement referredElement = ((SciReferenceExpression)expressionBase).ReferencedElement;
          if(referredElement == null)
            return false;
          else {
            // Kind Property leaves the flag false and returns true, so the check runs again on the
            // next read. Any other kind leaves the flag true, so later reads return false without
            // looking again.
            isPropertyCalulated = referredElement.Kind != SciElementKind.Property;
            return !isPropertyCalulated;
          }
        }
        return false;
      }
    }

    private void BuildArrayDimensionsExpression(
      ArrayList addTo,  //Out
      IDelphiNode indicesNode)
    {
      // Each comma-separated index node is converted by the visitor and appended to addTo, using a
      // context built from this array access.
      NodeHelper.EnumerateCommaSeparatedNodesLR(indicesExpressionNode, new NodeToExpressionVisitor(new ExpressionCreationContext(this), addTo, NodeHelper).OnNode); 
    }

    protected override IEnumerable GetOperands
    {
        get {
            if(elementExpression==null) {
              elementExpression=(SciExpression)NodeHelper.ConvertExpressionNode(targetExpressionNode,
                DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
            }
            
            ArrayList operandList;
            operandList = new ArrayList();
            //Build the array variable expression
            operandList.Add(elementExpression);
            // Index expressions are converted once and reused. The operand list itself is a new
            // ArrayList on each read, so changes to a returned list do not reach the cache.
            if(indicesExpressions == null) {
              indicesExpressions = new ArrayList();
              BuildArrayDimensionsExpression(indicesExpressions, this.indicesExpressionNode);
            }

            operandList.AddRange(indicesExpressions);

            return operandList;
        }
    }

    /// <summary>
    /// Callback for the comma-separated enumeration. It skips null nodes and appends each other
    /// node's converted expression to the shared list, in the order visited.
    /// </summary>
    private class NodeToExpressionVisitor {
        public NodeToExpressionVisitor(ExpressionCreationContext context, ArrayList addToList, INodeHelper nodesHelper) {
            this.context = context;
            this.addToList = addToList;
            this.nodesHelper = nodesHelper;
        }
        public void OnNode(IDelphiNode node) {
            if(node == null) {
                return;
            }
            SciExpression expression = (SciExpression)nodesHelper.ConvertExpressionNode(node, DelphiExpressionFactory.Instance, this.context);
            addToList.Add(expression);
        }

        private ExpressionCreationContext context;
        private ArrayList addToList;
        private INodeHelper nodesHelper;
    }

    private IDelphiNode targetExpressionNode;
    private IDelphiNode indicesExpressionNode;
    private bool isPropertyAccess;
    private SciExpression elementExpression;
    private ArrayList indicesExpressions;
    private bool isPropertyCalulated;
  }
}
