/*
 * Represents an assignment expression whose left and right sides are kept as raw parser nodes
 * until LValue or RValue is first read. On that read, each side is converted through
 * NodeHelper.ConvertExpressionNode with the shared expression factory and cached. The conversion
 * uses a new context owned by this assignment, so the converted operands report it as their owner
 * and parent. GetOperands exposes the two sides in the order left, right.
 */
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
    class DelphiExpressionAssignment : DelphiExpressionBase, SciAssignmentExpression
    {

        IDelphiNode leftExpressionNode, rightExpressionNode;
        SciExpression leftSciExpression, rightSciExpression;
        public DelphiExpressionAssignment(IDelphiNode node, ExpressionCreationContext context
            , IDelphiNode leftOp, IDelphiNode rightOp)
            : base(node, context)
        {
            leftExpressionNode = leftOp;
            rightExpressionNode = rightOp;
        }
        /// <summary>
        /// Presets the kind so the base Kind property returns it instead of deriving one from the
        /// node.
        /// </summary>
        public DelphiExpressionAssignment(SciExpressionKind kind, IDelphiNode node, ExpressionCreationContext context
            , IDelphiNode leftOp, IDelphiNode rightOp)
            : base(node, context)
        {
            this._kind = kind;
            leftExpressionNode = leftOp;
            rightExpressionNode = rightOp;
        }
        #region SciAssignmentExpression members
        SciExpression SciAssignmentExpression.LValue
        {
            get
            {
                // A null conversion result is not cached, so conversion is tried again on the next
                // read.
                if (leftSciExpression == null)
                    leftSciExpression = (SciExpression)NodeHelper.ConvertExpressionNode(
                        leftExpressionNode, DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
                return leftSciExpression;
            }
        }
        SciExpression SciAssignmentExpression.RValue
        {
            get
            {
                if (rightSciExpression == null)
                    rightSciExpression = (SciExpression)NodeHelper.ConvertExpressionNode(
                        rightExpressionNode, DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
                return rightSciExpression;
            }
        }
        protected override IEnumerable GetOperands
        {
            get
            {
                ArrayList l = new ArrayList();
                l.Add(AsSciAssignmentExpression.LValue);
                l.Add(AsSciAssignmentExpression.RValue);
                return l;
            }
        }

        /// <summary>
        /// LValue and RValue are explicit interface members, so they are reached through this
        /// interface-typed view of the object.
        /// </summary>
        private SciAssignmentExpression AsSciAssignmentExpression
        {
            get { return this; }
        }
        #endregion
    }
}
