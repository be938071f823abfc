/*
 * Adapts parsed Delphi syntax nodes to the Sci statement interfaces: goto/break/continue,
 * expression, throw, compound, generic, if and return statements. Each class keeps its raw child
 * nodes from construction and builds child Sci expressions or statements only on first access,
 * through NodeHelper and the Delphi expression or statement factories, caching most results. The
 * visit methods pass visitors on to those lazily built children through VisitorWithCheck.
 * ObjectAtPosition descends into the child whose text range holds an offset and otherwise returns
 * the statement itself. Flow-change targets are computed on each request, either by searching the
 * body block for a label or by walking owners up to the nearest loop.
 */
using System;
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using System.Collections.Generic;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    /// <summary>
    /// Covers every flow-change statement with one class. The kind passed in decides how
    /// TargetStatement finds its target: by label search for goto, or by the enclosing loop for
    /// break and continue.
    /// </summary>
    internal class DelphiStatementFlowChange : DelphiStatementBase,
        SciFlowChangeStatement
    {
        /// <summary>
        /// Fixed at construction and reported through SciStatement.Kind; TargetStatement switches
        /// on it.
        /// </summary>
        private SciStatementKind kind;
        /// <summary>
        /// Label text used only by goto; returned by GetLabelText and matched against statement
        /// labels by getGotoTarget.
        /// </summary>
        private string gotoTargetLabelText;

        public DelphiStatementFlowChange(SciStatementKind kind, IEnumerable labelsNodes, IDelphiNode node,
                                         string gotoTargetLabel, StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
            this.gotoTargetLabelText = gotoTargetLabel;
            this.kind = kind;
        }

        #region SciFlowChangeStatement Members

        SciStatementKind SciStatement.Kind
        {
            get { return kind; }
        }

        /// <summary>
        /// Scratch state shared between getGotoTarget and its callback OnFindLabeledStatement.
        /// labelToFind is non-null only during a search, so a callback outside a search does
        /// nothing.
        /// </summary>
        private SciStatement statementFound;
        private String labelToFind;

        /// <summary>
        /// Invoked for each statement the body block visits. It skips null statements, the case
        /// where no search is active, and statements without a label list. Labels are compared with
        /// Equals on the name. The loop does not stop on a match, so if several visited statements
        /// carry the label, the last one visited wins.
        /// </summary>
        private void OnFindLabeledStatement(SciStatement s)
        {
            if (s == null)
                return;
            if (labelToFind == null)
                return;
            var labels = s.getLabelsList();
            if (labels == null)
                return;
            foreach (SciLabel label in labels)
            {
                if (label.getName().Equals(labelToFind))
                    statementFound = s;
            }
        }

        /// <summary>
        /// Returns null when there is no body block or no visited statement carries the label.
        /// Otherwise it returns the matching statement found by visiting the body block's
        /// statements.
        /// </summary>
        private SciStatement getGotoTarget()
        {
            if (BodyBlock == null)
                return null;
            labelToFind = GetLabelText();
            statementFound = null;
            ((SciCodeBlock)BodyBlock).VisitStatements(OnFindLabeledStatement);
            // Cleared after the visit so OnFindLabeledStatement ignores any later calls.
            // statementFound keeps the result only until it is returned.
            labelToFind = null;
            return statementFound;
        }

        /// <summary>
        /// An owner can be a statement directly, or a code block whose own owner is a statement, as
        /// with a statement inside a compound's begin..end block. That case skips the block and
        /// yields the statement. Any other owner, or a null owner, gives null.
        /// </summary>
        private SciStatement GetOwnerStatement(SciStatement s)
        {
            if (s.Owner == null || s.Owner is SciStatement)
                return s.Owner as SciStatement;
            if (s.Owner is SciCodeBlock)
            {
                SciObject owner = (s.Owner as SciCodeBlock).Owner;
                if (!(owner is SciStatement))
                    return null;
                return owner as SciStatement;
            }
            return null;
        }

        /// <summary>
        /// Climbs owner statements until IsLoopStatement accepts one. It returns null when the
        /// statement is not inside any loop, for example a break at the top level of a method body.
        /// </summary>
        private SciStatement getNearestEnclosingLoopContext()
        {
            SciStatement context = GetOwnerStatement(this);

            while (context != null && !IsLoopStatement(context))
                context = GetOwnerStatement(context);
            return context;
        }

        /// <summary>
        /// A break resumes after the loop, so its target is the loop's EndPoint rather than the
        /// loop itself. It returns null when there is no enclosing loop or the loop is not a
        /// DelphiStatementBase.
        /// </summary>
        private SciStatement getBreakTarget()
        {
            SciStatement context = getNearestEnclosingLoopContext();
            if (context == null)
                return null;
            if (!(context is DelphiStatementBase))
                return null;
            return (context as DelphiStatementBase).EndPoint;
        }

        /// <summary>
        /// A continue re-enters the loop, so its target is the nearest enclosing loop statement
        /// itself.
        /// </summary>
        private SciStatement getContinueTarget()
        {
            return getNearestEnclosingLoopContext();
        }

        /// <summary>
        /// Computed on every read, so the result reflects the current tree. Any kind other than
        /// goto, break or continue yields null.
        /// </summary>
        public SciStatement TargetStatement
        {
            get
            {
                switch (AsSciStatement.Kind)
                {
                    case SciStatementKind.skGoto:
                        return getGotoTarget();
                    case SciStatementKind.skBreak:
                        return getBreakTarget();
                    case SciStatementKind.skContinue:
                        return getContinueTarget();
                    default:
                        return null;
                }
            }
        }

        public String GetLabelText()
        {
            return gotoTargetLabelText;
        }

        #endregion

        //The control flow statement has no references
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
        }

        //The control flow statement has no expression
        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
        }
    }

    /// <summary>
    /// Wraps a statement whose whole node is an expression. The expression is converted from the
    /// statement's own node unless SetExpressionExplicitly supplied it first.
    /// </summary>
    internal class DelphiStatementExpression : DelphiStatementBase,
        SciExpressionStatement
    {
        private SciExpression expression;

        public DelphiStatementExpression(IEnumerable labelsNodes, IDelphiNode node, StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
        }

        // used when the expression object is constructed
        // before constructing the statement
        internal void SetExpressionExplicitly(SciExpression expr)
        {
            // Fills the cache so the Expression getter never converts MyNode for this statement.
            expression = expr;
        }

        /// <summary>
        /// Descends into the expression when the offset lies inside it; otherwise the statement
        /// itself is the object at that position.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expr = AsSciExpressionStatement.Expression as DelphiExpressionBase;
            if (ContainsPosition(expr, offset))
                return expr.ObjectAtPosition(offset);
            return this;
        }

        #region SciExpressionStatement Members

        // SciExpressionStatement Members
        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.skExpression; }
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciExpressionStatement.Expression, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.Accept(AsSciExpressionStatement.Expression, visitor);
        }

        /// <summary>
        /// Built lazily from MyNode, the same node as the statement, with this statement as the
        /// expression's creation context. Later reads return the cached object.
        /// </summary>
        SciExpression SciExpressionStatement.Expression
        {
            get
            {
                if (expression == null)
                    expression =
                        (SciExpression)
                        NodeHelper.ConvertExpressionNode(MyNode, DelphiExpressionFactory.Instance,
                                                         new ExpressionCreationContext(this));
                return expression;
            }
        }

        #endregion

        /// <summary>
        /// Upcasts to the interface so the explicitly implemented members can be called from inside
        /// the class.
        /// </summary>
        private SciExpressionStatement AsSciExpressionStatement
        {
            get { return this; }
        }
    }

    /// <summary>
    /// The thrown expression comes from a separate node given at construction, not from the
    /// statement's own node.
    /// </summary>
    internal class DelphiStatementThrow : DelphiStatementBase,
        SciThrowStatement
    {
        private IDelphiNode throwExpressionNode;
        private SciExpression expression;

        public DelphiStatementThrow(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode throwExpressionNode,
                                    StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
            this.throwExpressionNode = throwExpressionNode;
        }

        /// <summary>
        /// Unlike the expression statement, this checks for a null converted expression before
        /// testing its position, and then falls back to the statement.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expr = AsSciThrowStatement.Expression as DelphiExpressionBase;
            if (expr != null && ContainsPosition(expr, offset))
                return expr.ObjectAtPosition(offset);
            return this;
        }

        #region SciThrowStatement Members

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.skThrow; }
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciThrowStatement.Expression, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.Accept(AsSciThrowStatement.Expression, visitor);
        }

        /// <summary>
        /// Converted once from throwExpressionNode and cached, with this statement as context. A
        /// null result is not cached, so conversion is retried on the next read.
        /// </summary>
        SciExpression SciThrowStatement.Expression
        {
            get
            {
                if (expression == null)
                    expression =
                        (SciExpression)
                        NodeHelper.ConvertExpressionNode(throwExpressionNode, DelphiExpressionFactory.Instance,
                                                         new ExpressionCreationContext(this));
                return expression;
            }
        }

        #endregion

        private SciThrowStatement AsSciThrowStatement
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Has two construction paths. From a node, the code block is created lazily by
    /// createCodeBlock. From an existing SourceCodeBlock, the block is wrapped directly and
    /// supplies the positions.
    /// </summary>
    internal class DelphiStatementCompound : DelphiStatementBase,
        SciCompoundStatement
    {
        /// <summary>
        /// Cache of the code block, filled either by the block constructor or on first read of
        /// CodeBlock.
        /// </summary>
        private SciCodeBlock _codeBlock;

        protected IDelphiNode statements; // compound, try-finally and try-except statements' children

        private bool usePositionsFromCodeBlock;
        //This field is an attempt to fix code insight caret positioning inside constructors in the case when a fake compound
        //statement is created by SourceMethod when the real one does not exist (as can happen for constructors). Creating a 
        //fake compound statement whose code block positions were different from the statement's own positions seems to 
        //cause problems in code insight.

        public DelphiStatementCompound(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode statements,
                                       StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
            this.statements = statements;
        }

        /// <summary>
        /// Has no labels or node of its own. SetOwner makes this statement the block's owner, so
        /// GetOwnerStatement walks from statements in the block up to this compound.
        /// </summary>
        public DelphiStatementCompound(SourceCodeBlock block, StatementCreationContext context)
            : base(null, null, context)
        {
            block.SetOwner(this);
            _codeBlock = block;
            usePositionsFromCodeBlock = true;
        }

        /// <summary>
        /// Node-built compounds use the base positions. Block-built ones report the block's
        /// positions, so the statement and its block span the same text.
        /// </summary>
        public override SciTextPositions GetPositions()
        {
            if (!usePositionsFromCodeBlock)
                return base.GetPositions();
            return _codeBlock.Positions;
        }

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.skBlock; }
        }

        /// <summary>
        /// If the offset is outside the code block, the compound itself is returned. Otherwise the
        /// search continues in the block, which must be a SourceCodeBlock; both construction paths
        /// and createCodeBlock produce one.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            SciCodeBlock block = AsSciCompoundStatement.CodeBlock;
            if (!ContainsPosition(AsSciCompoundStatement.CodeBlock, offset))
                return this;
            return (block as SourceCodeBlock).ObjectAtPosition(offset);
        }

        private SciCompoundStatement AsSciCompoundStatement
        {
            get { return this; }
        }

        /// <summary>
        /// Builds the block from MyNode with the owner's scope and the context's body block, making
        /// this statement its owner. Being virtual, it can be overridden to build a different
        /// block.
        /// </summary>
        protected virtual SciCodeBlock createCodeBlock()
        {
            return new SourceCodeBlock((SourceFile) context.ContainingFile, context.ScopeFromOwner(), MyNode, this, context.BodyBlock,
                                       null,
                                       // ScopeFromOwner = what ever is owner's one
                                       false);
        }

        #region SciCompoundStatement Members

        /// <summary>
        /// Created on first access and then reused, so all visits and position lookups see one
        /// block instance.
        /// </summary>
        SciCodeBlock SciCompoundStatement.CodeBlock
        {
            get
            {
                if (_codeBlock == null)
                {
                    _codeBlock = createCodeBlock();
                }
                return _codeBlock;
            }
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciCompoundStatement.CodeBlock, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.VisitExpressions(AsSciCompoundStatement.CodeBlock, visitor);
        }

        /// <summary>
        /// Visits the statements inside the block rather than passing the compound itself to the
        /// visitor, and always returns null.
        /// </summary>
        object SciStatement.Accept(SciStatementVisitor visitor)
        {
            AsSciCompoundStatement.CodeBlock.VisitStatements(visitor);
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A statement with no children whose kind is given by the caller. If uses it to synthesize an
    /// empty then-branch.
    /// </summary>
    internal class DelphiStatementGeneric : DelphiStatementBase, SciStatement
    {
        private SciStatementKind _kind;
        /// <summary>
        /// The shared (0,0) range that IsPositionsValid treats as invalid.
        /// </summary>
        private static SciTextPositions invalidPosition = new SciTextPositions(0, 0);
        private SciTextPositions pos;

        public DelphiStatementGeneric(IEnumerable labelsNodes, IDelphiNode node, SciStatementKind kind,
                                      SciTextPositions pos, StatementCreationContext context) : base(labelsNodes, node, context)
        {
            _kind = kind;
            this.pos = pos;
        }

        internal static SciTextPositions InvalidPosition
        {
            get { return invalidPosition; }
        }

        /// <summary>
        /// A range is valid when either offset is non-zero. For example, (0,0) is invalid, while
        /// (0,5) and (3,0) are valid.
        /// </summary>
        private bool IsPositionsValid(SciTextPositions p)
        {
            return p.StartOffset != 0 || p.EndOffset != 0;
        }

        //The generic statement has no references
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
        }

        //The generic statement has no expression
        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
        }

        /// <summary>
        /// Positions come from the node when there is one. Without a node, the range given at
        /// construction is returned unchanged.
        /// </summary>
        public override SciTextPositions GetPositions()
        {
            if (MyNode != null)
                return new SciTextPositions(NodeHelper.GetStartLoc(MyNode), NodeHelper.GetEndLoc(MyNode));
            else return pos;
        }

        #region SciStatement Members

        SciStatementKind SciStatement.Kind
        {
            get { return _kind; }
        }

        private SciObject AsSciObject
        {
            get { return this; }
        }

        #endregion
    }

    /// <summary>
    /// Keeps the condition, then and else nodes and converts each lazily into a cached Sci object
    /// on first access.
    /// </summary>
    internal class DelphiStatementIf : DelphiStatementBase,
        SciIfStatement
    {
        private IDelphiNode ifExpression,
                            thenStatement,
                            elseStatement;
        private SciExpression ifSciExpression;
        private SciStatement thenSciStatement,
                             elseSciStatement;


        public DelphiStatementIf(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode ifExpression,
                                 IDelphiNode thenStatement,
                                 IDelphiNode elseStatement, StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
            this.ifExpression = ifExpression;
            this.thenStatement = thenStatement;
            this.elseStatement = elseStatement;
        }

        #region SciIfStatement Members

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.skIf; }
        }

        /// <summary>
        /// Checks the condition first, then the then-branch, then the else-branch. Empty branches
        /// are skipped: a synthesized empty then-branch carries the whole if's positions and would
        /// otherwise capture every offset inside the if.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expr = AsSciIfStatement.Condition as DelphiExpressionBase;
            if (ContainsPosition(expr, offset))
                return expr.ObjectAtPosition(offset);

            DelphiStatementBase stmt = AsSciIfStatement.ThenStatement as DelphiStatementBase;
            if (stmt != null && ((SciStatement) stmt).Kind != SciStatementKind.skEmpty && ContainsPosition(stmt, offset))
                return stmt.ObjectAtPosition(offset);

            stmt = AsSciIfStatement.ElseStatement as DelphiStatementBase;
            if (stmt != null && ((SciStatement) stmt).Kind != SciStatementKind.skEmpty && ContainsPosition(stmt, offset))
                return stmt.ObjectAtPosition(offset);

            return this;
        }

        /// <summary>
        /// Never returns null. A missing then node yields a cached empty generic statement spanning
        /// the if's own positions, so callers always get a then-branch.
        /// </summary>
        SciStatement SciIfStatement.ThenStatement
        {
            get
            {
                if (thenSciStatement == null)
                {
                    if (thenStatement != null)
                        thenSciStatement =
                            (SciStatement)
                            NodeHelper.ConvertStatementNode(thenStatement, DelphiStatementFactory.Instance,
                                                            new StatementCreationContext(this));
                    else
                        // create empty statement
                        thenSciStatement = new DelphiStatementGeneric(null, null, SciStatementKind.skEmpty,
                                                                      AsSciStatement.Positions,
                                                                          new StatementCreationContext(this));
                }
                return thenSciStatement;
            }
        }

        /// <summary>
        /// Returns null when there is no else node. The null is not cached, but the node check
        /// makes repeated reads cheap.
        /// </summary>
        SciStatement SciIfStatement.ElseStatement
        {
            get
            {
                if (elseSciStatement == null && elseStatement != null)
                    elseSciStatement =
                        (SciStatement)
                        NodeHelper.ConvertStatementNode(elseStatement, DelphiStatementFactory.Instance,
                                                        new StatementCreationContext(this));
                return elseSciStatement;
            }
        }

        /// <summary>
        /// Converted once from the condition node with this statement as context, then cached.
        /// </summary>
        SciExpression SciIfStatement.Condition
        {
            get
            {
                if (ifSciExpression == null)
                    ifSciExpression =
                        (SciExpression)
                        NodeHelper.ConvertExpressionNode(ifExpression, DelphiExpressionFactory.Instance,
                                                         new ExpressionCreationContext(this));
                return ifSciExpression;
            }
        }

        /// <summary>
        /// Visits only the two branches, not the condition, and returns null. VisitorWithCheck
        /// receives the else-branch even when it is null.
        /// </summary>
        object SciStatement.Accept(SciStatementVisitor visitor)
        {
            VisitorWithCheck.Accept(AsSciIfStatement.ThenStatement, visitor);
            VisitorWithCheck.Accept(AsSciIfStatement.ElseStatement, visitor);
            return null;
        }

        /// <summary>
        /// Visits in source order: condition, then-branch, else-branch.
        /// </summary>
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciIfStatement.Condition, visitor);
            VisitorWithCheck.VisitReferences(AsSciIfStatement.ThenStatement, visitor);
            VisitorWithCheck.VisitReferences(AsSciIfStatement.ElseStatement, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.Accept(AsSciIfStatement.Condition, visitor);
            VisitorWithCheck.VisitExpressions(AsSciIfStatement.ThenStatement, visitor);
            VisitorWithCheck.VisitExpressions(AsSciIfStatement.ElseStatement, visitor);
        }

        #endregion

        private SciIfStatement AsSciIfStatement
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Has no expression node of its own. Its return expression is derived from the enclosing
    /// method body's declared elements.
    /// </summary>
    internal class DelphiStatementReturn : DelphiStatementBase,
        SciReturnStatement
    {
        public DelphiStatementReturn(IEnumerable labelsNodes, IDelphiNode node, StatementCreationContext context)
            : base(labelsNodes, node, context)
        {
        }

        #region SciReturnStatement Members

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.skReturn; }
        }

        /// <summary>
        /// Falls back to the statement when there is no return expression or the offset lies
        /// outside it.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expr = AsSciReturnStatement.ReturnExpression as DelphiExpressionBase;
            if (expr != null && ContainsPosition(expr, offset))
                return expr.ObjectAtPosition(offset);
            return this;
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            VisitorWithCheck.VisitReferences(AsSciReturnStatement.ReturnExpression, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.Accept(AsSciReturnStatement.ReturnExpression, visitor);
        }

        private SciReturnStatement AsSciReturnStatement
        {
            get { return this; }
        }

        /// <summary>
        /// Requires BodyBlock to be a MethodBodyBlock. When its first declared element is a
        /// DelphiLocalVar with fake set, a new reference expression to that variable is returned;
        /// otherwise the result is null. Nothing is cached, so each read, including those by
        /// visitors and ObjectAtPosition, creates a fresh expression object.
        /// </summary>
        SciExpression SciReturnStatement.ReturnExpression
        {
            get
            {
                var d = AlgUtil.Nth(((MethodBodyBlock) BodyBlock).DeclaredElements, 0) as DelphiLocalVar;
                if (d != null && d.fake)
                {
                    return new DelphiExpressionReference(d, new ExpressionCreationContext(this));
                }

                return null;
            }
        }

        #endregion
    }
}
