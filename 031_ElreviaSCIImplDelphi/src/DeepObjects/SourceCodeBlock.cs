using System.Collections;

using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Delphi.Parser.Internals;

using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Populators;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects
{
	internal class SourceCodeBlock: DelphiDeepObject, SciCodeBlock
	{
		// The 'containing block' of this block
		private SourceCodeBlock	bodyBlock;
		// All statements
		private ArrayList statements;
		
        private IEnumerable statementsNodes;
		
        // Declared elements such as variables, arguments, labels and code blocks
		internal ArrayList declared_elements;

		/// <summary>
		/// Some special SourceCodeBlock (such as virtual names generated from
		/// '$name' expressions) use virtual nodes constructed by the STAPI layer
		/// to return their position - when asked, instead of the current node
		/// that defines the block.
		/// 
		/// For such blocks, we'll return a null MyNode, and we need to calculate
		/// the full positions of the block based on the positions of its
		/// statements.
		/// 
		/// 'calculatePositions' specifies whether to do this or not. Even though
		/// the node can be null, it should not be used directly when asking for positions.
		/// </summary>
		private bool calculatePositions;
		/// <summary>
		/// Guard against repeated positions calculation, which would lead to
		/// positions being re-evaluated and returned so be invalid.
		/// </summary>
		private bool positionsCalculated;
		private SciTextPositions pos;
		
        #region Construction/Destruction functions
		public SourceCodeBlock(SourceFile file, SciScope scope, 
			                   IDelphiNode deepBlock, SourceObjectBase owner, 
                               SourceCodeBlock bodyBlock, IEnumerable statementsNodes, 
			                   bool calculatePositions) 
			: base(file, owner, scope, deepBlock)
		{
			this.bodyBlock = bodyBlock;
			this.statementsNodes = statementsNodes;
			this.calculatePositions = calculatePositions;
        }
		#endregion

		public override SciTextPositions GetPositions()
		{
			if (!calculatePositions)
			{
				return base.GetPositions();
			}
			if (!positionsCalculated)
			{
				positionsCalculated = true;
				SciObject first = null;
				SciObject last = null;
				foreach (SciObject s in AsSciCodeBlock.Statements)
				{
					if (first == null)
					{
						first = s;
					}
					last = s;
				}
				if ((first != null) && (last != null))
				{
					pos.StartOffset = first.Positions.StartOffset;
					pos.EndOffset = last.Positions.EndOffset;
				}
				else
				{
					pos = new SciTextPositions(-1, -1);
				}
			}
			return this.pos;
		}

		internal void SetOwner(SourceObjectBase owner)
		{
			Owner = owner;
		}

		/////////////////////////////////////////////////
		///        SciCodeBlock members           ///////
		/////////////////////////////////////////////////
		internal SourceCodeBlock BodyBlock
		{
			get
			{
				if (bodyBlock == null)
				{
					return this;
				}
				return bodyBlock;
			}
		}

		protected override IDelphiNode MyNode
		{
			get
			{
				return _node;
			}
		}

		/// <summary>
		/// Returns the smallest statement or code block that contains the offset.
		/// </summary>
		/// <param name="offset">the position to search</param>
		/// <returns>the smallest code blocks of statements that contains the position</returns>
		internal virtual SciObject ObjectAtPosition(int offset)
		{
			foreach (SciStatement s in AsSciCodeBlock.Statements)
			{
				SciTextPositions pos = s.Positions;
				if ((pos.StartOffset <= offset) && (pos.EndOffset >= offset))
				{
					return ((DelphiStatementBase)s).ObjectAtPosition(offset);
				}
			}
			return this;
		}

		SciObject SciCodeBlock.Owner
		{
			get
			{
				return Owner;
			}
		}
		virtual protected void fillStatements(IDelphiNode compound, ArrayList statements)
		{
			if ((statementsNodes == null) && (compound == null))
			{
				return;
			}
			StatementCreationContext context =
				new StatementCreationContext(((SciObject)this).ContainingFile, this, BodyBlock);
			PopulatorStatements populator = new PopulatorStatements(statements, this.NodeHelper, context);

			if (statementsNodes != null)
			{
				foreach (object node in statementsNodes)
				{
					if (node != null)
					{
						if (node is IDelphiNode)
						{
							populator.OnStatementNode((IDelphiNode)node);
						}
						else // a node created manually
						{
							statements.Add(node);
						}
					}
				}
			}
			else if (compound != null)
			{
				NodeHelper.EnumerateCompoundStatement(compound, populator.OnStatementNode);
			}
		}
		virtual protected IEnumerable GetStatements()
		{
			if (statements != null)
			{
				return statements;
			}
			statements = new ArrayList();

			fillStatements(MyNode, statements);

			return statements;
		}
		IEnumerable SciCodeBlock.Statements
		{
			get
			{
				return GetStatements();
			}
		}
		virtual public IEnumerable DeclaredElements
		{
			get
			{
				if (declared_elements != null)
				{
					return declared_elements;
				}
				return StubEmptyEnumerable.Instance;
			}
		}
		#region SciScope Members
		bool SciScope.IsDeleted { get { return false; } }

		void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
		{
			this.AsSciScope.VisitExpressions(
				new SciExpressionVisitor(
				new VisitorExpressionFilter(visitor, expressionKind).OnExpression
				)
				);
		}

		void SciScope.VisitExpressions(SciExpressionVisitor visitor)
		{
			foreach (SciStatement statement in this.AsSciCodeBlock.Statements)
			{
				statement.VisitExpressions(visitor);
			}
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
		{
			foreach (SciStatement statement in this.AsSciCodeBlock.Statements)
			{
				if (VisitorStatementFilter.KindEquals(statement, statementKind))
				{
					visitor(statement);
				}
				VisitorStatementFilter.Accept(statement, visitor, statementKind);
			}
		}

		void SciScope.VisitStatements(SciStatementVisitor visitor)
		{
			foreach (SciStatement statement in this.AsSciCodeBlock.Statements)
			{
				visitor(statement);
				statement.Accept(visitor);
			}
		}

		public virtual void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			this.VisitReferences(new SciReferenceVisitor(
									new VisitorReferenceFilter(visitor, referencedElement).OnReference)
									);
		}

		public virtual void VisitReferences(SciReferenceVisitor visitor)
		{
			foreach (SciStatement statement in this.AsSciCodeBlock.Statements)
			{
				statement.VisitReferences(visitor);
			}
		}
		#endregion SciScope Members
		#region SciContainer Members
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}
		IEnumerable SciContainer.Objects
		{
			get
			{
				return this.DeclaredElements;
			}
		}
		#endregion SciContainer Members

		#region As...
		private SciCodeBlock AsSciCodeBlock { get { return this; } }
		private SciScope AsSciScope { get { return this; } }
		private SciContainer AsSciContainer { get { return this; } }
		#endregion
	}
}
