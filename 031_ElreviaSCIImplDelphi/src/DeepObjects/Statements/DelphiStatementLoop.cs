/*
 * Models Delphi while, repeat-until and counted for loops as one SciLoopStatement, and its Kind
 * tells them apart. The first constructor stores the condition and body nodes of a while or repeat
 * loop. The second builds a for loop's initialization, per-pass step and bound test right away, as
 * synthetic statement and expression objects made from the variable, start and end nodes.
 * Conditions and bodies left as nodes are converted and cached on first access through the
 * interface properties, and getRepeatCondition and getExitCondition route each condition node by
 * kind. Visitors and position lookup read everything through those properties, so while, repeat
 * and for loops each expose a different set of parts.
 */
using System.Collections;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
	internal class DelphiStatementLoop : DelphiStatementBase, SciLoopStatement
	{
		/// <summary>
		/// Set only by the for constructor; stays null for while and repeat loops.
		/// </summary>
		private SciStatement statementInitialization;
		private SciStatementKind kind;
		/// <summary>
		/// Condition node of a while or repeat loop, holding either the while test or the until
		/// test depending on kind.
		/// </summary>
		private IDelphiNode repeatExpression;
		/// <summary>
		/// Body node; null means the loop has an empty body.
		/// </summary>
		private IDelphiNode repeatStatements;

		private SciStatement sciStatementIteration;
		private SciStatement sciStatementBody;
		private SciExpression sciRepeatExpression;
		private SciExpression sciExitExpression;

		public DelphiStatementLoop(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode repeatExpression, IDelphiNode repeatStatements, bool isWhile, StatementCreationContext context)
			: base   (labelsNodes, node, context)
		{
			// A true isWhile gives Loop (while ... do); false gives Repeat (repeat ... until).
			this.kind = (isWhile ? SciStatementKind.Loop : SciStatementKind.Repeat);
			this.repeatExpression = repeatExpression;
			this.repeatStatements = repeatStatements;
		}

		public DelphiStatementLoop(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode,
																			IDelphiNode startExpression, IDelphiNode endExpression, IDelphiNode forStatements,
																			bool isTo, StatementCreationContext context)
			: base   (labelsNodes, node, context)
		{
			this.kind = SciStatementKind.For;
			this.repeatStatements = forStatements;
			// The three synthetic parts are built at once because a for loop has no single node
			// they could be converted from later.
			this.sciStatementIteration = createIterationStatement(symbolNode, startExpression, endExpression, isTo);
			this.sciRepeatExpression = createRepeatCondition(symbolNode, startExpression, endExpression, isTo);
			this.statementInitialization = createInitialization(symbolNode, startExpression, endExpression, isTo);
		}

		private SciStatement createIterationStatement(IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, bool isTo)
		{
			// name := name +/- 1
			var statement = new DelphiStatementExpression(null, symbolNode, new StatementCreationContext(this));

			// A true isTo selects Plus and false selects Minus, so for i := 1 to 10 steps with
			// Plus and for i := 10 downto 1 steps with Minus.
			SciExpressionKind op = (isTo ? SciExpressionKind.Plus : SciExpressionKind.Minus);

			SciExpression sciExpression = new DelphiExpressionOperator(startExpression, new ExpressionCreationContext(statement), op, symbolNode, null);
			statement.SetExpressionExplicitly(sciExpression);

			return statement;
		}

		private SciExpression createRepeatCondition(IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, bool isTo)
		{
			// The bound test pairs the variable node with the end node: LessEqual when counting up
			// and GreaterEqual when counting down, so for i := 1 to 10 builds i <= 10.
			SciExpressionKind op = (isTo ? SciExpressionKind.LessEqual : SciExpressionKind.GreaterEqual);

			return new DelphiExpressionOperator(endExpression, new ExpressionCreationContext(this), op, symbolNode, endExpression);
		}

		private SciStatement createInitialization(IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, bool isTo)
		{
			// name := start
			var statement = new DelphiStatementExpression(null, startExpression, new StatementCreationContext(this));

			// Assignment with the variable node as its target and the start node as its value.
			SciExpression sciExpression = new DelphiExpressionAssignment(SciExpressionKind.Assign, startExpression, new ExpressionCreationContext(statement), symbolNode, startExpression);
			statement.SetExpressionExplicitly(sciExpression);

			return statement;
		}

		private IDelphiNode getRepeatCondition()
		{
			IDelphiNode result = null;

			// Only while loops have a repeat-condition node; repeat and for loops get null here,
			// and for loops use the expression built in the constructor instead.
			switch (this.AsSciStatement.Kind)
			{
				case SciStatementKind.Loop:
					result = this.repeatExpression;
					break;
			}

			return result;
		}

		/// <summary>
		/// Only repeat loops have an exit condition node; while and for loops return null here.
		/// </summary>
		private IDelphiNode getExitCondition()
		{
			switch (this.AsSciStatement.Kind)
			{
				case SciStatementKind.Repeat:
					return this.repeatExpression;
				default:
					return null;
			}
		}


		internal override SciObject ObjectAtPosition(int offset)
		{
			// Parts are checked in this order: initialization, exit condition, repeat condition,
			// body. The first part that contains the offset resolves it further, and otherwise the
			// loop itself is returned.
			DelphiStatementBase initialization = this.AsSciLoopStatement.Initialization as DelphiStatementBase;
			if (null != initialization && ContainsPosition(initialization, offset))
			{
				return initialization.ObjectAtPosition(offset);
			}
			DelphiExpressionBase exitCondition = this.AsSciLoopStatement.ExitCondition as DelphiExpressionBase;
			if (null != exitCondition && ContainsPosition(exitCondition, offset))
			{
				return exitCondition.ObjectAtPosition(offset);
			}
			DelphiExpressionBase repeatCondition = this.AsSciLoopStatement.RepeatCondition as DelphiExpressionBase;
			if (null != repeatCondition && ContainsPosition(repeatCondition, offset))
			{
				return repeatCondition.ObjectAtPosition(offset);
			}
			DelphiStatementBase bodyStatement = this.AsSciLoopStatement.BodyStatement as DelphiStatementBase;
			// The Empty placeholder body is created with the loop's own positions and would
			// contain every offset in the loop, so excluding Empty keeps it from taking over every
			// lookup.
			if (null != bodyStatement && this.AsSciLoopStatement.BodyStatement.Kind != SciStatementKind.Empty && ContainsPosition(bodyStatement, offset))
			{
				return bodyStatement.ObjectAtPosition(offset);
			}

			return this;
		}

		#region SciStatement Members

		SciStatementKind SciStatement.Kind
		{
			get { return this.kind; }
		}

		#endregion

		#region SciLoopStatement Members

		SciStatement SciLoopStatement.BodyStatement
		{
			get
			{
				if (null == this.sciStatementBody)
				{
					// A loop without a body node gets an Empty placeholder that spans the loop's
					// own positions.
					if (null == this.repeatStatements)
					{
						this.sciStatementBody = new DelphiStatementGeneric(null, null, SciStatementKind.Empty,
							this.AsSciStatement.Positions, new StatementCreationContext(this));
					}
					else
					{
						// A repeat body is a statement list, so it is wrapped in a SourceCodeBlock
						// inside a compound statement; while and for bodies are a single statement
						// node that the factory converts.
						if (kind == SciStatementKind.Repeat)
						{
							SourceCodeBlock block = new SourceCodeBlock((Elrevia.SCI.Impl.Common.Source.SourceFile)context.ContainingFile,
								context.ScopeFromOwner(), this.repeatStatements, this, context.BodyBlock, null, true);
							this.sciStatementBody = new DelphiStatementCompound(block, new StatementCreationContext(this));
						}
						else
						{
							this.sciStatementBody = (SciStatement) NodeHelper.ConvertStatementNode(this.repeatStatements,
								DelphiStatementFactory.Instance, new StatementCreationContext(this));
						}
					}
				}

				return this.sciStatementBody;
			}
		}

		SciExpression SciLoopStatement.RepeatCondition
		{
			get
			{
				// A while loop converts its node once and caches it; a repeat loop returns the
				// field, which stays null; a for loop returns the condition built in the
				// constructor.
				if (null == this.getRepeatCondition())
				{
					return this.sciRepeatExpression;
				}
				if (null == this.sciRepeatExpression)
				{
					this.sciRepeatExpression = (SciExpression)NodeHelper.ConvertExpressionNode(this.getRepeatCondition(),
						DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
				}

				return this.sciRepeatExpression;
			}
		}

		SciExpression SciLoopStatement.ExitCondition
		{
			get
			{
				// Only repeat loops have an exit condition; while and for loops return the field,
				// which is never assigned for them and stays null.
				if (null == this.getExitCondition())
				{
					return this.sciExitExpression;
				}
				if (null == this.sciExitExpression)
				{
					this.sciExitExpression = (SciExpression)NodeHelper.ConvertExpressionNode(this.getExitCondition(),
						DelphiExpressionFactory.Instance, new ExpressionCreationContext(this));
				}

				return this.sciExitExpression;
			}
		}

		SciStatement SciLoopStatement.Initialization
		{
			get
			{
				return this.statementInitialization;
			}
		}

		SciStatement SciLoopStatement.Iteration
		{
			get
			{
				// The step statement belongs only to for loops; every other kind gets null.
				if (SciStatementKind.For != this.AsSciStatement.Kind)
					return null;

				return this.sciStatementIteration;
			}
		}

		#endregion

		object SciStatement.Accept(SciStatementVisitor visitor)
		{
			// The statement visitor sees the initialization, step and body statements; the
			// conditions are expressions and are left out.
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciLoopStatement.Initialization, visitor);
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciLoopStatement.Iteration, visitor);
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciLoopStatement.BodyStatement, visitor);
			return null;
		}

		/// <summary>
		/// Initialization is visited first, then the loop condition or end bound, then the body.
		/// </summary>
		public override void VisitReferences(SciReferenceVisitor visitor)
		{
			DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciLoopStatement.Initialization, visitor);
			// For while and repeat loops, Initialization and Iteration are null, so their
			// references come from whichever condition their kind exposes and from the body.
			if (SciStatementKind.For != AsSciStatement.Kind)
			{
				DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciLoopStatement.ExitCondition, visitor);
				DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciLoopStatement.RepeatCondition, visitor);
				DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciLoopStatement.Iteration, visitor);
			}
			else
			{ // for
				SciExpression re = this.AsSciLoopStatement.RepeatCondition;
				if (null != re)
				{
					// Only the operand at index 1 of the generated bound test is walked, not the
					// whole synthetic comparison; the step statement is not walked for for loops.
					SciExpression endExpression = ImplUtils.GetNthExpression(re.Operands, 1); // it is fine for the generated code
					DeepObjects.Visitors.VisitorWithCheck.VisitReferences(endExpression, visitor);
				}
			}
			DeepObjects.Visitors.VisitorWithCheck.VisitReferences(this.AsSciLoopStatement.BodyStatement, visitor);
		}

		public override void VisitExpressions(SciExpressionVisitor visitor)
		{
			// Statements are walked for the expressions inside them, while the two conditions are
			// handed to the visitor as whole expressions.
			DeepObjects.Visitors.VisitorWithCheck.VisitExpressions(this.AsSciLoopStatement.Initialization, visitor);
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciLoopStatement.ExitCondition, visitor);
			DeepObjects.Visitors.VisitorWithCheck.Accept(this.AsSciLoopStatement.RepeatCondition, visitor);
			DeepObjects.Visitors.VisitorWithCheck.VisitExpressions(this.AsSciLoopStatement.Iteration, visitor);
			DeepObjects.Visitors.VisitorWithCheck.VisitExpressions(this.AsSciLoopStatement.BodyStatement, visitor);
		}


		private SciLoopStatement AsSciLoopStatement { get { return this; } }
	}
}
