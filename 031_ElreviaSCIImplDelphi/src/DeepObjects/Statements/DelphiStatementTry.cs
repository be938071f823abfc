/*
 * Models a Delphi try statement with a try part, catch clauses and an optional finally part. Each
 * part is built on first access and cached. The try and finally parts come from nodes passed to
 * the constructor. Catch clauses are found by enumerating under the statement's own node. Position
 * lookup, Accept and both visits walk the parts in the same order: try, each catch, then finally.
 * TryBlock never returns null, but FinallyBlock returns null when there is no finally node.
 */
using System.Collections;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    internal class DelphiStatementTry : DelphiStatementBase, SciTryStatement
    {
        private IDelphiNode tryStatements;
        private IDelphiNode finallyStatements;
        private SciStatement tryBlock;
        private SciStatement finallyBlock;
        /// <summary>
        /// Null until CatchBlocks is first read; OnCatch adds to it, so the getter allocates it
        /// before starting the enumeration.
        /// </summary>
        private ArrayList catchBlocks;

        public DelphiStatementTry(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode tryStatements, IDelphiNode finallyStatements, StatementCreationContext context)
          : base(labelsNodes, node, context)
        {
            this.tryStatements = tryStatements;
            this.finallyStatements = finallyStatements;
        }

        #region SciCompoundStatement

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.Try; }
        }

        SciTryStatement AsSciTryStatement
        {
            get { return this; }
        }

        #region SciTryStatement

        SciStatement SciTryStatement.TryBlock
        {
            get
            {
                // When there is no try node, an empty statement at this statement's positions is
                // used, so callers always get a statement.
                if (tryBlock == null)
                {
                    if (tryStatements == null)
                    {
                        tryBlock = new DelphiStatementGeneric(null, null, SciStatementKind.EmptyStatement, AsSciStatement.Positions,
                                                          new StatementCreationContext(this));
                    }
                    else
                    {
                        // The try nodes are wrapped in a source code block, which then becomes the
                        // body of a compound statement.
                        SourceCodeBlock sciSourceCodeBlock = new SourceCodeBlock((SourceFile)context.ContainingFile, context.ScopeFromOwner(), tryStatements, this, context.BodyBlock, null, true);
                        tryBlock = new DelphiStatementCompound(sciSourceCodeBlock, new StatementCreationContext(this));
                    }
                }
                return tryBlock;
            }
        }

        //---------- CatchClause -------------
        private void OnCatch(IDelphiNode catchClauseNode, string localName,
                             IDelphiNode parameterNameNode, IDelphiNode parameterTypeNode, IDelphiNode onDecl, IDelphiNode statemets)
        {
            // Clauses without a node are skipped, so the catch list can be shorter than the number
            // of callbacks.
            if (catchClauseNode == null)
                return;

            SciStatement obj = new DelphiStatementCompoundCatch(null, catchClauseNode, statemets, localName,
                                                                        parameterNameNode, parameterTypeNode, onDecl,
                                                                        new StatementCreationContext(this));

            catchBlocks.Add(obj);
        }

        IEnumerable SciTryStatement.CatchBlocks
        {
            get
            {
                if (catchBlocks == null)
                {
                    catchBlocks = new ArrayList();
                    // Catch clauses are found under this statement's own node rather than from a
                    // constructor argument.
                    NodeHelper.EnumerateCatchClauses(MyNode, OnCatch);
                }
                
                return catchBlocks;
            }
        }

        SciStatement SciTryStatement.FinallyBlock
        {
            get
            {
                // A null result is not cached, so without finally nodes each read repeats the
                // check and returns null.
                if (finallyBlock == null && finallyStatements != null)
                {
                    finallyBlock = new DelphiStatementCompound(null, finallyStatements, null, 
                                                               new StatementCreationContext(this));
                }
                
                return finallyBlock;
            }
        }

        #endregion

        #region Objects At Position

        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiStatementBase statement = AsSciTryStatement.TryBlock as DelphiStatementBase;
            // An empty try block is skipped, so its offsets fall through to the catch blocks, the
            // finally block, or this.
            if (statement != null && ((SciStatement)statement).Kind != SciStatementKind.EmptyStatement && ContainsPosition(statement, offset))
            {                
                return statement.ObjectAtPosition(offset);
            }

            // The first catch block whose range contains the offset wins.
            foreach (DelphiStatementBase statementBase in AsSciTryStatement.CatchBlocks)
            {
                if (ContainsPosition(statementBase, offset))
                {
                    return statementBase.ObjectAtPosition(offset);
                }
            }

            statement = AsSciTryStatement.FinallyBlock as DelphiStatementBase;
            if (statement != null && ContainsPosition(statement, offset))
            {
                return statement.ObjectAtPosition(offset);
            }

            return this;
        }
        #endregion
        
        /// <summary>
        /// The try block and each catch block are passed to the visitor and then asked to visit
        /// their own children. The finally block goes through VisitorWithCheck because FinallyBlock
        /// may be null.
        /// </summary>
        object SciStatement.Accept(SciStatementVisitor visitor)
        {
            SciStatement tryStatement = AsSciTryStatement.TryBlock;
            visitor(tryStatement);
            tryStatement.Accept(visitor);

            foreach (SciStatement catchStatement in AsSciTryStatement.CatchBlocks)
            {
                visitor(catchStatement);
                catchStatement.Accept(visitor);
            }

            SciStatement finallyStatement = AsSciTryStatement.FinallyBlock;
            VisitorWithCheck.Accept(finallyStatement, visitor);

            return (null);
        }

        /// <summary>
        /// Same try, catch, finally order as Accept and ObjectAtPosition.
        /// </summary>
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciTryStatement.TryBlock, visitor);
            foreach (SciStatement catchStatement in AsSciTryStatement.CatchBlocks)
            {
                VisitorWithCheck.VisitReferences(catchStatement, visitor);
            }
            VisitorWithCheck.VisitReferences(AsSciTryStatement.FinallyBlock, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.VisitExpressions(AsSciTryStatement.TryBlock, visitor);
            foreach (SciStatement catchStatement in AsSciTryStatement.CatchBlocks)
            {
                VisitorWithCheck.VisitExpressions(catchStatement, visitor);
            }
            VisitorWithCheck.VisitExpressions(AsSciTryStatement.FinallyBlock, visitor);
        }
        #endregion
    }
}
