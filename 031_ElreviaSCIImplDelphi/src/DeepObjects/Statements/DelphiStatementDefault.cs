/*
 * Models the else part of a Delphi case statement as a default branch. The constructor collects
 * the else part's nested statement nodes through a NodeHelper callback. createCodeBlock wraps
 * those nodes in a block, and both visits delegate to it.
 */
using System.Collections;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    internal class DelphiStatementDefault : DelphiStatementCompound, SciStatement
    {
        /// <summary>
        /// Initialised at declaration so it already exists when the constructor's enumeration calls
        /// OnElseStatement.
        /// </summary>
        private ArrayList nodes = new ArrayList();

        public DelphiStatementDefault(IDelphiNode node, 
            StatementCreationContext context) : base(null, node, null, context)
        {
            NodeHelper.EnumerateNestedStatements(node, OnElseStatement);
        }

        #region SciDefaultStatement

        /// <summary>
        /// Appends in callback order, so the block keeps the source order of the else statements.
        /// </summary>
        private void OnElseStatement(IDelphiNode node)
        {
            nodes.Add(node);
        }        
        #endregion

        protected override SciCodeBlock createCodeBlock()
        {
            return new SourceCodeBlock(file, scope, MyNode, this, context.BodyBlock, nodes, false);
        }

        SciStatementKind SciStatement.Kind
        {
            get
            {
                return SciStatementKind.Default;
            }
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(((SciCompoundStatement)this).CodeBlock, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.VisitExpressions(((SciCompoundStatement)this).CodeBlock, visitor);
        }        
    }
}
