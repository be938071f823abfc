/*
 * Models one branch of a Delphi case statement: the label expressions and the statement they
 * select. The switch statement's code block creates one of these per case selector. Label nodes
 * are converted to expressions on first access and cached. That one list then serves as the
 * expression list, the container's objects, the joined text, the position lookup and the visits.
 * The selected statement becomes a one-entry code block. Editing is refused: CanSetText and
 * CanPaste both return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    internal class DelphiStatementCase : DelphiStatementCompound, SciCaseStatement, SciExpressionList
    {
        /// <summary>
        /// The statement the labels select; when null, createCodeBlock puts an empty statement in
        /// the block instead.
        /// </summary>
        private IDelphiNode statementsNode;
        /// <summary>
        /// Cached label expressions; stays null until Expressions is first read.
        /// </summary>
        private List<SciExpression> expressionList;
        /// <summary>
        /// Raw label nodes, enumerated only when the expression cache is first built.
        /// </summary>
        private IEnumerable labelNodes;
        private SciExpression expression;

        #region SciCaseStatement

        /// <summary>
        /// The base receives no label list, and node becomes this statement's own node; the switch
        /// passes the branch's first label node here.
        /// </summary>
        public DelphiStatementCase(IDelphiNode node, IDelphiNode statement,
                                   IEnumerable labels, StatementCreationContext context)
            : base(null, node, null, context)
        {
            labelNodes = labels;
            statementsNode = statement;
        }

        #region Objects At Position
        /// <summary>
        /// Asks each label expression in order and returns the first non-null hit; otherwise this
        /// is returned, so this method does not search the body block.
        /// </summary>
        internal override SciObject ObjectAtPosition(int offset)
        {
            foreach (DelphiExpressionBase expression in AsSciExpressionList.Expressions)
            {
                SciObject sciObject = expression.ObjectAtPosition(offset);
                if (sciObject != null)
                {
                    return sciObject;
                }
            }

            return this;   
        }
        #endregion
        /// <summary>
        /// The list always holds exactly one entry, so the block is never empty; an empty statement
        /// at this branch's positions fills in when there is no statement node.
        /// </summary>
        protected override SciCodeBlock createCodeBlock()
        {
            ArrayList list = new ArrayList();
            if (statementsNode != null)
            {
                list.Add(statementsNode);
            }
            else
            {
                list.Add(new DelphiStatementGeneric(null, null, SciStatementKind.EmptyStatement, AsSciStatement.Positions, new StatementCreationContext(this)));
            }
            return new SourceCodeBlock(file, scope, MyNode, this, context.BodyBlock, list, false);
        }

        SciStatementKind SciStatement.Kind
        {
            get
            {
                return SciStatementKind.Case;
            }
        }

        /// <summary>
        /// Labels are visited before the body block, matching the order used by VisitExpressions.
        /// </summary>
        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            foreach (SciExpression expression in AsSciExpressionList.Expressions)
            {
                VisitorWithCheck.VisitReferences(expression, visitor);
            }

            VisitorWithCheck.VisitReferences(((SciCompoundStatement)this).CodeBlock, visitor);    
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            VisitorWithCheck.VisitExpressions(AsSciExpressionList, visitor);
            VisitorWithCheck.VisitExpressions(((SciCompoundStatement)this).CodeBlock, visitor);
        }

        SciExpressionList SciCaseStatement.ExpressionList
        {
            get { return this; }
        }

        SciExpressionList AsSciExpressionList
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Builds the cache once; labels whose conversion returns null are dropped, so three label
        /// nodes with one failed conversion yield two expressions.
        /// </summary>
        IEnumerable SciExpressionList.Expressions
        {
            get
            {
                if (expressionList == null)
                {
                    expressionList = new List<SciExpression>();

                    DelphiExpressionFactory factory = DelphiExpressionFactory.Instance;
                    foreach (IDelphiNode labelNode in labelNodes)
                    {
                        SciExpression labelExpression = (SciExpression)NodeHelper.ConvertExpressionNode(labelNode, factory, new ExpressionCreationContext(this));
                        if (labelExpression != null)
                        {
                            expressionList.Add(labelExpression);
                        }
                    }
                }
                return expressionList;
            }
        }

        /// <summary>
        /// Joins each label's text with ", ", so labels 1 and 5 give "1, 5"; an empty list gives an
        /// empty string.
        /// </summary>
        string SciExpressionList.Text
        {
            get
            {
                StringBuilder buffer = new StringBuilder();
                foreach (SciExpression expression in AsSciExpressionList.Expressions)
                {
                    if (buffer.Length > 0)
                    {
                        buffer.Append(", ");
                    }
                    buffer.Append(expression.GetText());
                }
                
                return buffer.ToString();
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciExpressionList.CanSetText(string value)
        {
            return false;
        }

        /// <summary>
        /// The container's children are the label expressions, not the body statement.
        /// </summary>
        IEnumerable SciContainer.Objects
        {
            get
            {
                return AsSciExpressionList.Expressions;
            }
        }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return false;
        }
        #endregion
    }
}
