/*
 * Models a Delphi case statement as a switch: a selector expression plus a code block of branches.
 * createCodeBlock turns each case selector into a DelphiStatementCase and appends a
 * DelphiStatementDefault when an else part exists. The selector expression is converted on first
 * access and cached. Position lookup checks the selector first and then the block through the base
 * class. A hit on an empty statement is reported as the switch itself. Both visits handle the
 * selector before the block.
 */
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    internal class DelphiStatementCompoundSwitch : DelphiStatementCompound, SciSwitchStatement
    {
        private IDelphiNode expressionNode;
        private IEnumerable caseSelectorsList;
        private IDelphiNode elseStatementNode;
        /// <summary>
        /// Rebuilt from scratch on each createCodeBlock call.
        /// </summary>
        private ArrayList nodes;
        private SciExpression expression;

        public DelphiStatementCompoundSwitch(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expression, 
            IEnumerable caseSelectorsList, IDelphiNode elseStatementNode,
            StatementCreationContext context) : base(labelsNodes, node, null, context)
        {
            expressionNode = expression;
            
            this.caseSelectorsList = caseSelectorsList;
            this.elseStatementNode = elseStatementNode;
           }

        #region SciSwitchStatement

        SciStatementKind SciStatement.Kind
        {
            get
            {
                return SciStatementKind.Switch;
            }
        }

        protected override SciCodeBlock createCodeBlock()
        {
            // Add "case" nodes
            nodes = new ArrayList();
            // Each selector is split into its label nodes and its statement node. Selectors with
            // no labels are skipped. The first label becomes the branch's own node.
            foreach (IDelphiNode caseSelectors in caseSelectorsList)
            {
                IEnumerable caseExt = null;
                IDelphiNode caseStatements = null;
                NodeHelper.GetCaseSelector(caseSelectors, out caseExt, out caseStatements);
                
                IEnumerator caseExtEnumerator = caseExt.GetEnumerator();               
                if (caseExtEnumerator.MoveNext())
                {
                    nodes.Add(new DelphiStatementCase((IDelphiNode)caseExtEnumerator.Current, caseStatements, caseExt,
                                                      new StatementCreationContext(this)));
                }
            }

            // Add "default" node and statement
            if (elseStatementNode != null)
            {
                // The else part is always last in the block, after every case branch.
                nodes.Add(new DelphiStatementDefault(elseStatementNode, new StatementCreationContext(this)));
            }

            return new SourceCodeBlock(file, scope, MyNode, this, context.BodyBlock, nodes, false);
        }

        public SciExpression Expression
        {
            get
            {
                // Converted once and reused by position lookup and both visits.
                if (expression == null)
                {
                    expression = (SciExpression)NodeHelper.ConvertExpressionNode(expressionNode, DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
                }

                return expression;
            }
        }

        #region Objects At Position
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expression = Expression as DelphiExpressionBase;
            SciObject foundObject = null;

            if (ContainsPosition(expression, offset))
            {
                foundObject = expression.ObjectAtPosition(offset);
            }
                            
            foundObject = foundObject != null ? foundObject : base.ObjectAtPosition(offset);
            // An empty branch body would otherwise be returned as the hit, so the switch is
            // reported in its place.
            if (foundObject is SciStatement && (foundObject as SciStatement).Kind == SciStatementKind.EmptyStatement)
            {
                foundObject = this;
            }

            return foundObject;
        }
        #endregion

        public override void VisitReferences(SciReferenceVisitor visitor)
        {            
            // The selector is visited through VisitorExpressionToReference with a null third
            // argument, unlike the block.
            VisitorExpressionToReference.VisitReferences(Expression, visitor, null);

            VisitorWithCheck.VisitReferences(((SciCompoundStatement)this).CodeBlock, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            // The visitor is called on the selector directly, then the block's expressions follow.
            visitor(Expression);
            VisitorWithCheck.VisitExpressions(((SciCompoundStatement)this).CodeBlock, visitor);
        }
       #endregion
    }
}
