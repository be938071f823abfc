/*
 * Exposes the exception variable of a Delphi except handler as a read-only SciParameter that
 * stores no name or type of its own. Name and Type are read from the owning
 * DelphiStatementCompoundCatch on each access. Setters discard their value, every Can* check
 * returns false and MoveTo returns null, so nothing can edit the parameter. The owning catch
 * statement creates one instance on first request and reuses it for position lookup, reference
 * visits and the handler body's declared elements.
 */
using System;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements
{
	internal class DelphiCatchParameter : DelphiDeepObject, SciParameter
	{
		/// <summary>
		/// The catch statement that created this parameter, and the source of its name and type
		/// node.
		/// </summary>
		private DelphiStatementCompoundCatch catch_block;

		internal DelphiCatchParameter(SourceFile file, DelphiStatementCompoundCatch owner, SciScope scope)
			: base   (file, owner, scope, owner.onDecl)
		{
			this.catch_block = owner;
		}

		private SciParameter AsSciParameter { get { return this; } }

		#region SciParameter Members

		SciObject SciParameter.Owner
		{
			get { return base.Owner; }
		}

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
				// Resolved from the owner's type node on every read and not cached, so each read
				// reflects the resolver's current answer.
				return DelphiDeepResolver.TypeFromRefNode(this, this.catch_block.parameterTypeNode, this.NodeHelper);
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
				// Gives an empty string for a handler that names a type but no variable, because
				// the owner's constructor puts that in place of null.
				return this.catch_block.parameterName;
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
}
