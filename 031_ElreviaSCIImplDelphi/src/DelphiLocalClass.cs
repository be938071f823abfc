using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// A type declared inside a routine (a local enumeration or procedural type): a read-only
	/// class whose members come from its declaration node. The subclasses say what the members are.
	/// </summary>
	internal abstract class DelphiLocalClass : DelphiLocalElement, SciClass
	{
		internal DelphiLocalClass(SciElementKind kind, Node varnode, SourceFile file, SourceObjectBase owner)
			: base(kind, varnode, file, owner)
		{
		}

		protected abstract IEnumerable GetMembers();

		protected virtual IEnumerable GetFields()
		{
			return Filter(typeof(SciField));
		}

		private IEnumerable Filter(Type type)
		{
			ArrayList list = new ArrayList();
			foreach (object o in GetMembers())
				if (type.IsInstanceOfType(o))
					list.Add(o);
			return list;
		}

		public SciNamespace ContainingNamespace
		{
			get { return null; }
		}

		public SciClass ContainingClass
		{
			get { return null; }
		}

		public IEnumerable Members
		{
			get { return GetMembers(); }
		}

		public IEnumerable Fields
		{
			get { return GetFields(); }
		}

		public IEnumerable Methods
		{
			get { return Filter(typeof(SciMethod)); }
		}

		public IEnumerable Classes
		{
			get { return Filter(typeof(SciClass)); }
		}

		public IEnumerable Inheritances
		{
			get { return StubEmptyEnumerable.Instance; }
		}

		public SciInheritanceList ImplementsList
		{
			get { return StubEmptyInheritanceList.Instance; }
		}

		public SciInheritanceList ExtendsList
		{
			get { return StubEmptyInheritanceList.Instance; }
		}

		public string Namespace
		{
			get { return String.Empty; }
		}

		public bool IsSingleParted
		{
			get { return true; }
		}

		List<SciClassPart> SciClass.Parts
		{
			get { return new List<SciClassPart>(); }
		}

		public IEnumerable DeclaredElements
		{
			get { return GetMembers(); }
		}

		public bool IsDeleted
		{
			get { return ((SciFile)file).IsDeleted; }
		}

		void SciScope.VisitReferences(SciReferenceVisitor visitor)
		{
			Visit(visitor, false);
		}

		void SciScope.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			Visit(new FilteredVisitor(visitor, referencedElement), false);
		}

		public void VisitExpressions(SciExpressionVisitor visitor)
		{
		}

		public void VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
		{
		}

		public void VisitStatements(SciStatementVisitor visitor)
		{
		}

		public void VisitStatements(SciStatementVisitor visitor, int statementKind)
		{
		}

		IEnumerable SciContainer.Objects
		{
			get { return GetMembers(); }
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
	}
}
