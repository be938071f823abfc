/*
 * Common base for Delphi statement objects. The constructor copies the creation context and passes
 * its file, owner and owner-derived scope to DelphiDeepObject. It also wraps each label node in a
 * DelphiLabel owned by this statement. Subclasses implement the two unfiltered visit methods, and
 * the filtered overloads route through them. EndPoint climbs the owner chain to find the statement
 * that control reaches after this one.
 */
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;

using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
	/// <summary>
	/// Basic statement implementation.
	/// Implements general functions (kinds are not implemented in this class).
	/// </summary>
	abstract class DelphiStatementBase : DelphiDeepObject, SciStatement
	{
		protected ArrayList      labels = new ArrayList();
		protected StatementCreationContext context;

		public abstract void VisitReferences( SciReferenceVisitor visitor );
		public abstract void VisitExpressions( SciExpressionVisitor visitor );

		public DelphiStatementBase(IEnumerable labelsNodes, IDelphiNode node, StatementCreationContext context)
			:base((SourceFile)context.ContainingFile, (SourceObjectBase)context.Owner, context.ScopeFromOwner(), node)
		{
			// The clone is a separate context instance that holds the same file, owner and body
			// block references.
			this.context = context.Clone();
			if(labelsNodes != null)
			{
				DelphiLabel dl;
				foreach(IDelphiNode n in labelsNodes)
				{
					dl = new DelphiLabel( NodeHelper, n, this );
					labels.Add(dl);
				}
			}
		}

		internal SourceCodeBlock BodyBlock
		{
			get { return context.BodyBlock; }
		}

		IEnumerable SciStatement.getLabelsList()
		{
			return labels;
		}

		object SciStatement.Accept( SciStatementVisitor visitor )
		{
			return null;
		}

		SciCodeBlock SciStatement.ContainingBlock
		{
			get { return DeepSciHelper.GetOwnerCodeBlock(this); }
		}

		SciObject SciStatement.Owner
		{
			get{ return context.Owner; }
		}

		SciStatementKind SciStatement.Kind
		{
			get { return SciStatementKind.skUnknown; }
		}
		/// <summary>
		/// Visits all basic references of this statement which reference
		/// SciElement referencedElement
		/// </summary>
		/// <param name="visitor">Visitor of SciReferences.</param>
		/// <param name="referencedElement">SciElement for filtering.</param>
		public void VisitReferences( SciReferenceVisitor visitor, SciElement referencedElement )
		{
			// Calling through AsSciStatement reaches the subclass's one-argument overload, and the
			// filter's OnReference sits between it and the caller's visitor.
			AsSciStatement.VisitReferences( new SciReferenceVisitor(
				new VisitorReferenceFilter(visitor, referencedElement).OnReference) );
		}

		/// <summary>
		/// Visits all basic expressions of this statement which have specific kind.
		/// </summary>
		/// <param name="visitor">Visitor of SciExpressions.</param>
		/// <param name="expressionKind">Kind of expression for filtering. <see cref="SciExpressionKind"/> </param>
		public void VisitExpressions( SciExpressionVisitor visitor, int expressionKind )
		{
			AsSciStatement.VisitExpressions( new SciExpressionVisitor(
				new VisitorExpressionFilter(visitor, expressionKind).OnExpression) );
		}

		public static bool IsLoopStatement(SciStatement s)
		{
			// A null statement yields false, because "is" is false for null.
			return  (s is SciLoopStatement || s is SciForeachStatement);
		}

		public SciStatement EndPoint
		{
			get 
			{ 
				// In a block [a, b, c], a.EndPoint is b. For c, the search finds nothing after it,
				// so the result is the EndPoint of the statement that owns the block, or null if
				// the block's owner is not a statement.
				if(Owner is SciCodeBlock)
				{
					SciCodeBlock cb = (SciCodeBlock)Owner;
					bool findFlag = false;
					foreach(SciStatement s in cb.Statements)
					{
						if(findFlag)
							return s;
						if(s.Equals(this))
							findFlag = true;
					}
					return cb.Owner is SciStatement? 
						((DelphiStatementBase)cb.Owner).EndPoint: null;
				}
				// Inside a loop, control returns to the loop itself.
				if(IsLoopStatement(Owner as SciStatement))
					return (SciStatement)Owner;
				// For any other owner, the search continues upward, so that owner must be a
				// DelphiStatementBase or the cast throws.
				return ((DelphiStatementBase)Owner).EndPoint;
			}
		}

		protected SciStatement AsSciStatement
		{
			get{ return this; }
		}

		internal static bool ContainsPosition(SciObject objToTest, int offset)
		{
			if(objToTest == null) return false;
			SciTextPositions pos = objToTest.Positions;
			// Both ends are inclusive, so an offset equal to EndOffset counts as inside.
			return pos.StartOffset <= offset && pos.EndOffset >= offset;
		}

		internal virtual SciObject ObjectAtPosition(int offset )
		{
			// The base returns the statement itself, and subclasses can override this to return a
			// nested object at the offset.
			return this;
		}
	}
}
