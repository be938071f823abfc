/*
 * Models a Delphi with statement: a list of with-expressions and a body statement. Both are built
 * from constructor nodes on first access and cached. The list is wrapped in a
 * DelphiExpressionList, but only its first expression is exposed as ParameterObject. Position
 * lookup tries that first expression, then a non-empty body, then returns this. Accept visits only
 * the body. Expression visiting covers the whole list, while reference visiting covers only
 * ParameterObject.
 */
using System;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
    internal class DelphiStatementWith : DelphiStatementBase, SciParametrizedStatement
    {
        private IDelphiNode expressionsListNode;
        private IDelphiNode statementNode;
        /// <summary>
        /// Cache for the wrapped with-expression list, created by ExpressionsList.
        /// </summary>
        private SciExpressionList expressionsList;
        /// <summary>
        /// Cache for the body; it holds an empty statement when there is no statement node.
        /// </summary>
        private SciStatement sciStatementBody;
        
		public DelphiStatementWith(System.Collections.IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expressionsListNode,   IDelphiNode statementNode,  StatementCreationContext context)
			: base(labelsNodes, node, context)
		{
			this.expressionsListNode = expressionsListNode;
			this.statementNode = statementNode;
		}

        #region Object At Position
        internal override SciObject ObjectAtPosition(int offset)
        {
            DelphiExpressionBase expression = AsSciParametrizedStatement.ParameterObject as DelphiExpressionBase;
            // Only the first with-expression is checked. In "with A, B do", an offset inside B
            // falls through to the body check and then to this.
            if (ContainsPosition(expression, offset))
            {
                return expression.ObjectAtPosition(offset);
            }

            DelphiStatementBase statement = AsSciParametrizedStatement.BodyStatement as DelphiStatementBase;
            // An empty body is skipped so the with statement itself is returned.
            if (statement != null && ((SciStatement)statement).Kind != SciStatementKind.EmptyStatement && ContainsPosition(statement, offset))
            {
                return statement.ObjectAtPosition(offset);
            }

            // This statement is with
            // item position not found its inside statement body or with expression
            return this;
        }
        #endregion

        #region SciStatement
        object SciStatement.Accept(SciStatementVisitor visitor)
        {
            // Only the body is passed on; the with-expressions are not given to the statement
            // visitor.
            VisitorWithCheck.Accept(AsSciParametrizedStatement.BodyStatement, visitor);
            return null;
        }

        public override void VisitReferences(SciReferenceVisitor visitor)
        {
            // ParameterObject supplies only the first expression; the branch picks the
            // VisitReferences overload by its runtime type.
            SciObject param = AsSciParametrizedStatement.ParameterObject;

            if (param is SciExpressionList)
            {
                VisitorWithCheck.VisitReferences(param as SciExpressionList, visitor);
            }
            else
            {
                VisitorWithCheck.VisitReferences(param as SciExpression, visitor);
            }

            VisitorWithCheck.VisitReferences(AsSciParametrizedStatement.BodyStatement, visitor);
        }

        public override void VisitExpressions(SciExpressionVisitor visitor)
        {
            // The full list is used here, so "with A, B do" visits both A and B, while
            // VisitReferences reaches only A.
            VisitorWithCheck.VisitExpressions(ExpressionsList, visitor);
            VisitorWithCheck.VisitExpressions(AsSciParametrizedStatement.BodyStatement, visitor);
        }

        #endregion

        #region SciParametrizedStatement

        /// <summary>
        /// The full with-expression list, built once and cached.
        /// </summary>
        private SciExpressionList ExpressionsList
        {
            get
            {
				if(expressionsList == null) {
					expressionsList = new DelphiExpressionList(NodeHelper, new ExpressionCreationContext(this), expressionsListNode);
				}
                return expressionsList;
            }
        }

        SciObject SciParametrizedStatement.ParameterObject
        {
            get
            {
                SciExpression exp = null;

				// Only the first expression of the list is exposed. It may be null when the list
				// is empty.
				exp = ImplUtils.GetNthExpression(ExpressionsList.Expressions, 0);
                return exp;
            }
        }

        SciStatement SciParametrizedStatement.BodyStatement
        {
            get
            {
                // Built once: an empty statement at this statement's positions when there is no
                // body node, otherwise the node converted through the statement factory.
                if (sciStatementBody == null)
                {
                    if (statementNode == null)
                    {
                        sciStatementBody = new DelphiStatementGeneric(null, null, SciStatementKind.EmptyStatement, AsSciStatement.Positions, new StatementCreationContext(this));
                    }
                    else
                    {
                        sciStatementBody = (SciStatement)NodeHelper.ConvertStatementNode(statementNode, DelphiStatementFactory.Instance, new StatementCreationContext(this));
                    }
                }

                return sciStatementBody;
            }
        }

        SciStatementKind SciStatement.Kind
        {
            get { return SciStatementKind.With; }
        }

        SciParametrizedStatement AsSciParametrizedStatement
        {
            get { return this; }
        }

        SciObject AsSciObject
        {
            get { return this; }
        }
        #endregion

    }
}
