/*
 * Represents a Delphi for-in loop as a SciForeachStatement built from three parse nodes: the loop
 * variable, the collection expression and the body. Each node is converted to a Sci object the
 * first time it is accessed, through the statement or expression factory with a new creation
 * context made from this loop, and the result is cached. ObjectAtPosition, Accept, VisitReferences
 * and VisitExpressions read these parts through the interface properties, so any of them can
 * trigger the first conversion. The nested DelphiForeachParameter presents the loop variable as a
 * read-only parameter whose type is resolved from the symbol bound to the variable node.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
	internal class DelphiStatementForeach : DelphiStatementBase, SciForeachStatement
	{
		/// <summary>
		/// Node of the loop variable; it supplies the name and is the node the parameter expression
		/// is built from.
		/// </summary>
		private IDelphiNode symbolNode;
		private IDelphiNode inExpression;
		private IDelphiNode forStatements;

		private SciStatement sciStatementBody;
		private SciExpression sciExpressionIn;

		/// <summary>
		/// Cached expression for the loop variable, kept apart from any parameter object.
		/// </summary>
		private SciExpression parameterExpression;

		/// <summary>
		/// Taken once from the symbol node's text, at construction.
		/// </summary>
		private string parameterName;

		public DelphiStatementForeach(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode inExpression, IDelphiNode forStatements, StatementCreationContext context)
			: base   (labelsNodes, node, context)
		{
			this.symbolNode = symbolNode;
			this.inExpression = inExpression;
			this.forStatements = forStatements;
			this.parameterName = NodeHelper.GetNodeText(symbolNode);
		}

		/// <summary>
		/// Checks the parameter first, then the collection expression, then the body, and passes
		/// the offset down to the first one that contains it; an offset in none of them returns the
		/// loop itself.
		/// </summary>
		internal override SciObject ObjectAtPosition(int offset)
		{
			SciParameter parameter = this.AsSciForeachStatement.Parameter;
			if (ContainsPosition(parameter, offset))
			{
				return parameter;
			}
			DelphiExpressionBase expression = this.AsSciForeachStatement.Expression as DelphiExpressionBase;
			if (ContainsPosition(expression, offset))
			{
				return expression.ObjectAtPosition(offset);
			}
			DelphiStatementBase bodyStatement = this.AsSciForeachStatement.BodyStatement as DelphiStatementBase;
			if (null != bodyStatement && ContainsPosition(bodyStatement, offset))
			{
				return bodyStatement.ObjectAtPosition(offset);
			}

			return this;
		}

		#region SciStatement Members

		SciStatementKind SciStatement.Kind
		{
			get { return SciStatementKind.Foreach; }
		}

		#endregion

		#region SciForeachStatement Members

		SciStatement SciForeachStatement.BodyStatement
		{
			get
			{
				// The body node is converted on the first read; later reads return the same
				// object.
				if (null == this.sciStatementBody)
				{
					this.sciStatementBody = (SciStatement) NodeHelper.ConvertStatementNode(this.forStatements,
						DelphiStatementFactory.Instance, new StatementCreationContext(this));
				}
				return this.sciStatementBody;
			}
		}

		SciExpression SciForeachStatement.Expression
		{
			get
			{
				if (null == this.sciExpressionIn)
				{
					this.sciExpressionIn = (SciExpression)NodeHelper.ConvertExpressionNode(this.inExpression,
						DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
				}
				return this.sciExpressionIn;
			}
		}

		SciParameter SciForeachStatement.Parameter
		{
			get
			{
				// We should return the parameter, but if we could it is difficult to release its reference
				return null;
			}
		}

		SciExpression SciForeachStatement.ParameterExpression
		{
			get
			{
				if (null == this.parameterExpression)
				{
					this.parameterExpression = (SciExpression)NodeHelper.ConvertExpressionNode(this.symbolNode,
						DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
				}
				return this.parameterExpression;
			}
		}

		#endregion

		object SciStatement.Accept(SciStatementVisitor visitor)
		{
			// Only the body is offered to the statement visitor, because the collection expression
			// is not a statement; the method returns null.
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciForeachStatement.BodyStatement, visitor);
			
			return null;
		}

		public override void VisitReferences(SciReferenceVisitor visitor)
		{
			DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciForeachStatement.Parameter, visitor);
			DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciForeachStatement.Expression, visitor);
			DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciForeachStatement.BodyStatement, visitor);
		}

		public override void VisitExpressions(SciExpressionVisitor visitor)
		{
			// The collection expression is accepted as a whole and the body is then searched for
			// its own expressions; the loop-variable expression is not visited.
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciForeachStatement.Expression, visitor);
			DeepObjects.Visitors.VisitorWithCheck.VisitExpressions(this.AsSciForeachStatement.BodyStatement, visitor);
		}

		private SciForeachStatement AsSciForeachStatement { get { return this; } }

		#region DelphiForeachParameter

		/// <summary>
		/// Read-only SciParameter for the loop variable: its node is the loop's symbol node and its
		/// name is the loop's parameterName.
		/// </summary>
		internal class DelphiForeachParameter : DelphiDeepObject, SciParameter
		{
			internal DelphiStatementForeach foreach_block;

			internal DelphiForeachParameter(SourceFile file, DelphiStatementForeach owner, SciScope scope)
				: base   (file, owner, scope, owner.symbolNode)
			{
				this.foreach_block = owner;
			}

			private SciParameter AsSciParameter { get { return this; } }

			#region SciParameter Members

			SciObject SciParameter.Owner
			{
				get { return base.Owner; }
			}

			/// <summary>
			/// Every Can* check returns false and the setters discard their value, so callers
			/// cannot edit this parameter.
			/// </summary>
			public bool CanSetInitialValue(SciExpression expression)
			{
				return false;
			}

			public bool CanSetType(SciType type)
			{
				return false;
			}

			public SciExpression InitialValue
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			public SciType Type
			{
				get
				{
					// Type resolution goes from symbol to element to that element's type as seen
					// from this declaration; a missing symbol or element gives null rather than an
					// error.
					IDelphiSymbol symbol = NodeHelper.SymbolFromNode(this.MyNode);
					if (null == symbol)
						return null;
					SciElement element = DelphiDeepResolver.ElementFromDelphiSymbol(this.NodeHelper, symbol, this, false);
					if (null == element)
						return null;
					return DelphiDeepResolver.GetTypeOfReferenceExpression(new DelphiDeepTypeOnVarDeclContext(this, this.MyNode, this.NodeHelper), element);
				}
				set
				{
				}
			}

			public SciElementKind Kind
			{
				get { return SciElementKind.ParameterVar; }
			}

			public SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
			{
				return null;
			}

			public SciTagList TagList
			{
				get { return null; }
			}

			public SciProperties SciProperties
			{
				get { return StubEmptyProperties.Instance; }
			}

			public long TimeStamp
			{
				get { return 0; }
			}

			#endregion

			#region SciElement Members

			public string Name
			{
				get
				{
					// Reads the owner's field on each call, so the result is the variable node's
					// text captured when the loop was built.
					return this.foreach_block.parameterName;
				}
				set
				{
				}
			}

			public bool Deleted
			{
				get { return false; }
			}

			public string DeclarationText
			{
				get { return String.Empty; }
			}

			public bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
			{
				return false;
			}

			public string QualifiedName
			{
				get { return this.Name; }
			}

			public bool CanSetName(string name)
			{
				return false;
			}

			public void VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			void SciElement.VisitReferences(SciReferenceVisitor visitor, Elrevia.SCI.SciElement referencedElement)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			void SciElement.VisitReferences(SciReferenceVisitor visitor)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			bool SciElement.IsPersistent
			{
				get { return false; }
			}

			#endregion
		}

		#endregion
	}
}
