/*
 * Models a Delphi except handler as a compound catch-block statement that carries an optional
 * exception parameter. The constructor keeps the handler's name, type and declaration nodes. The
 * Parameter getter turns them into a DelphiCatchParameter on first use. createCodeBlock,
 * ObjectAtPosition and both SciStatement.VisitReferences overloads all go through that getter, so
 * they share one instance.
 */
using System.Collections;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
	internal class DelphiStatementCompoundCatch : DelphiStatementCompound, SciCatchBlockStatement
	{
		private SciParameter _parameter;
		/// <summary>
		/// Stays null only when no type node was given; a typed handler with no variable gets an
		/// empty string instead.
		/// </summary>
		internal string parameterName;
		internal IDelphiNode parameterNameNode;
		internal IDelphiNode parameterTypeNode;
		internal IDelphiNode onDecl;

		public DelphiStatementCompoundCatch(
			IEnumerable labelsNodes, IDelphiNode exceptNode, IDelphiNode statements, string parameterName,
			IDelphiNode parameterNameNode, IDelphiNode parameterTypeNode, IDelphiNode onDecl, StatementCreationContext context)
			: base                    (labelsNodes, exceptNode, statements, context)
		{
			this.parameterName = parameterName;
			this.parameterNameNode = parameterNameNode;
			this.parameterTypeNode = parameterTypeNode;
			this.onDecl = onDecl;

			// Keeps the name non-null whenever a type exists, so createCodeBlock's null test on
			// the name passes for every typed handler.
			if (null == this.parameterName && null != parameterTypeNode)
				this.parameterName = string.Empty; // handler with a type but no variable name
		}

		#region SciStatement Members

		SciStatementKind SciStatement.Kind
		{
			get { return SciStatementKind.CatchBlock; }
		}

		#endregion

		internal override SciObject ObjectAtPosition(int offset)
		{
			SciParameter param = this.AsSciCatchBlockStatement.Parameter;
			// The parameter is tested before the body, so a position on the handler declaration
			// resolves to the parameter and not to an inner node.
			if (ContainsPosition(param, offset))
				return param;
			return base.ObjectAtPosition(offset);
		}

		protected override SciCodeBlock createCodeBlock()
		{
			// When statements are SciStatement..
			if (this.MyNode == this.statements)
				return base.createCodeBlock();
			// When Statements are SciCompoundStatement or SciCodeBlock
			ArrayList delphiBodyStatements = new ArrayList(1);
			delphiBodyStatements.Add(this.statements);
			SourceCodeBlock block = new SourceCodeBlock((Elrevia.SCI.Impl.Common.Source.SourceFile)this.context.ContainingFile, this.context.ScopeFromOwner(),
														this.MyNode, this, this.context.BodyBlock, delphiBodyStatements, false);

			// Listing the parameter as a declared element of the new block makes it visible to
			// lookups inside the handler body; a handler without a type has no parameter and
			// declares nothing.
			SciParameter param = this.AsSciCatchBlockStatement.Parameter;
			if (null != param && null != this.parameterName)
			{
				block.declared_elements = new ArrayList(1);
				block.declared_elements.Add(param);
			}
			return block;
		}

		#region SciCatchBlockStatement Members

		private SciCatchBlockStatement AsSciCatchBlockStatement { get { return this; } }

		SciParameter SciCatchBlockStatement.Parameter
		{
			get
			{
				// A handler without a type node has no parameter; otherwise the object is created
				// once and cached, so every caller gets the same instance.
				if (null == this.parameterTypeNode)
					return null;
				if (null == this._parameter)
					this._parameter = new DelphiCatchParameter((Elrevia.SCI.Impl.Common.Source.SourceFile)this.context.ContainingFile, this, this.ContainingScope);
				return this._parameter;
			}
		}

		#endregion

		#region SciStatement Members

		void SciStatement.VisitReferences(SciReferenceVisitor visitor)
		{
			SciParameter parameter = this.AsSciCatchBlockStatement.Parameter;
			if (null != parameter)
				visitor(parameter.Type);
			base.VisitReferences(visitor);
		}

		void SciStatement.VisitReferences(SciReferenceVisitor visitor, Elrevia.SCI.SciElement referencedElement)
		{
			SciParameter parameter = this.AsSciCatchBlockStatement.Parameter;
			if (null != parameter)
			{
				SciType type = parameter.Type;
				Elrevia.SCI.SciElement element = type.ReferencedElement;
				// This is a reference comparison, so the type is reported only when it points at
				// the exact element asked for.
				if (element == referencedElement)
					visitor(type);
			}
			// The body walk goes through a filter, so it reports only matching references in the
			// body (the type above is not walked again).
			base.VisitReferences(new SciReferenceVisitor(new Visitors.VisitorReferenceFilter(visitor, referencedElement).OnReference));
		}

		#endregion
	}
}
