using System;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;
using Tuples = Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// The declaration of a class, interface, record, object or helper type in a unit. Class-level
	/// directives (abstract, sealed) are edited in the declaration's text.
	/// </summary>
	internal class DelphiClassPart : SourceClassPart
	{
		public DelphiClassPart(SciElementKind kind, SourceFile file, SourceObject owner)
			: base(kind, file, owner)
		{
		}

		/// <summary>
		/// Where the declaration starts in its file.
		/// </summary>
		internal int DeclarationPosition
		{
			get { return GetPositions().StartOffset; }
		}

		/// <summary>
		/// The name method implementations are qualified with: the names of the enclosing types and
		/// this one, with its generic parameters, e.g. "TOuter.TList&lt;T&gt;".
		/// </summary>
		internal string ImplementationClassPrefix
		{
			get
			{
				string name = SourceClassPart.GetSignature(this);
				DelphiClassPart outer = Owner as DelphiClassPart;
				return outer != null ? outer.ImplementationClassPrefix + "." + name : name;
			}
		}

		/// <summary>
		/// The generic parameters of the declaration as written between the angle brackets, or an
		/// empty string.
		/// </summary>
		internal new string GetTemplateParametersText()
		{
			string name = SourceClassPart.GetSignature(this);
			int open = name.IndexOf('<');
			int close = name.LastIndexOf('>');
			return open >= 0 && close > open ? name.Substring(open + 1, close - open - 1) : String.Empty;
		}

		/// <summary>
		/// A type of the unit that the declaration now inherits, declared further down among its
		/// siblings, is moved just above it (Delphi reads a unit top down; the new type of Extract
		/// Interface/Superclass is written at the end).
		/// </summary>
		protected override SciInheritance PasteInheritance(SciObject obj, SciObject anchor, bool before, bool isImplements)
		{
			SciInheritance pasted = base.PasteInheritance(obj, anchor, before, isImplements);
			SciClass used = pasted == null ? null : pasted.ReferencedElement as SciClass;
			DelphiClassPart usedPart = used == null || used.IsSingleParted ? null : used.Parts[0] as DelphiClassPart;
			if (usedPart != null && usedPart.file == file && usedPart.Owner == Owner && usedPart.DeclarationPosition > DeclarationPosition)
			{
				using (IFileUpdater fu = file.GetUpdater())
				{
					// at the start of the declaration's line, in its indentation
					int to = DeclarationPosition;
					while (to > 0 && (fu.FileText[to - 1] == ' ' || fu.FileText[to - 1] == '\t'))
						to--;
					string indent = fu.FileText.Substring(to, DeclarationPosition - to);
					SciTextPositions at = usedPart.GetPositions();
					Tuples.T<int, int> comment = file.Helper.Characteristics.GetComentPos(fu.Get(usedPart), fu);
					string text = fu.FileText.Substring(comment.t1, comment.t2 - comment.t1) + usedPart.GetTextToPaste(SciElementKind.Unknown);
					fu.Replace(comment.t1, comment.t2, string.Empty);
					fu.Replace(at.StartOffset, at.EndOffset, string.Empty);
					fu.Replace(to, to, indent + text.TrimStart(' ', '\t') + "\n\n");
					// the children follow the text's order, as ForwardHelper keeps them
					((ChildsHolder)Owner).GetChilds().MoveToPos(to, usedPart);
				}
			}
			return pasted;
		}

		/// <summary>
		/// An accessor goes in front of the property it serves.
		/// </summary>
		internal SciMember PasteAccessor(SciMember accessor, DelphiProperty property)
		{
			return (SciMember)((SciContainer)this).Paste(accessor, property, true);
		}

		/// <summary>
		/// After a pasted copy of source, the bodies of its methods are taken over from the methods
		/// of source with the same signature.
		/// </summary>
		internal void PasteImplementations(DelphiClassPart source)
		{
			foreach (SciObject o in ((SciContainer)this).Objects)
			{
				DelphiMethod method = o as DelphiMethod;
				if (method == null)
					continue;
				foreach (SciObject s in ((SciContainer)source).Objects)
				{
					DelphiMethod original = s as DelphiMethod;
					if (original != null && String.Compare(((SciMember)original).Signature, ((SciMember)method).Signature, true) == 0)
					{
						SciCodeBlock body = ((SciRoutine)original).Body;
						if (body != null)
							method.SetBodyText(body.GetText());
						break;
					}
				}
			}
		}

		/// <summary>
		/// Interfaces and classes also carry over their implementations from the part they copy,
		/// once they have their class (the copy handed to the paste, renamed, has none).
		/// </summary>
		protected override void PastedFrom(SourceClassPart original)
		{
			if (kind == SciElementKind.otClassInterface || kind == SciElementKind.otClassClass)
				PasteImplementations((DelphiClassPart)original);
		}

		/// <summary>
		/// A member goes into the section of its visibility (near the anchor when one is given), a
		/// method also gets its implementation; a class goes into the class's type section as a
		/// nested type; other objects take the common path.
		/// </summary>
		protected override SourceObject Paste(SciObject obj, SciObject anchor, bool before)
		{
			if (obj is DelphiClassPart)
				return PasteNestedType((DelphiClassPart)obj);
			if (!(obj is SourceMember))
				return base.Paste(obj, anchor, before);
			SourceElement element = (SourceElement)obj.Copy();
			element.resolveColision(this.GetCorrespondingClass());
			string text = DelphiStrings.GetVisibilityPrefix(((SciElement)element).SciProperties, true) + element.GetTextToPaste(kind);
			SciProperty visibility = DelphiStrings.ExtractVisibilityPrefix(ref text);
			SourceElement pasted;
			using (IFileUpdater updater = file.GetUpdater())
			{
				pasted = (SourceElement)element.CloneTo(file, this);
				int anchorPos = 0;
				if (anchor != null)
				{
					Node anchorNode = NewParserHelper.Convert(updater.Get(anchor));
					anchorPos = before ? anchorNode.startLoc : anchorNode.endLoc;
				}
				AggregateNode into = NewParserHelper.Convert(updater.Get(this)) as AggregateNode;
				int pos = NewNodeHelper.InsertMember(text, into, visibility, updater, null, before, anchorPos, pasted);
				childs.InsertAtPos(pos, pasted);
				updater.AddToAdjustList(pasted);
			}
			if (pasted is DelphiMethod)
				((DelphiMethod)pasted).PasteImplementation((DelphiMethod)element);
			// the members a property's accessors name come along into this class
			if (pasted is DelphiProperty)
				((DelphiProperty)pasted).PasteAccessors((DelphiProperty)element);
			element.UpdateTagList(pasted);
			return pasted;
		}

		/// <summary>
		/// The declaration goes into the class's first type section, or a new one at the start of
		/// its body (Delphi nested types); its methods' implementations follow under the qualified name.
		/// </summary>
		private SourceObject PasteNestedType(DelphiClassPart source)
		{
			DelphiClassPart pasted;
			using (IFileUpdater updater = file.GetUpdater())
			{
				pasted = (DelphiClassPart)source.CloneTo(file, this);
				AggregateNode into = NewParserHelper.Convert(updater.Get(this)) as AggregateNode;
				int pos = NewNodeHelper.InsertMember("type\n" + source.GetTextToPaste(kind), into, SciProperty.Public, updater, null, false, 0, pasted);
				childs.InsertAtPos(pos, pasted);
				updater.AddToAdjustList(pasted);
				// the implementations of source's methods come along, qualified with this class's name
				string bodies = String.Empty;
				using (IFileUpdater from = source.file.GetUpdater())
					foreach (SciObject o in ((SciContainer)source).Objects)
					{
						MethodNode dn = o is DelphiMethod ? ((DelphiMethod)o).GetDefinitionNode() : null;
						if (dn != null)
							bodies += from.FileText.Substring(dn.startLoc, dn.name.startLoc - dn.startLoc) + ImplementationClassPrefix + "." + from.FileText.Substring(dn.name.startLoc, dn.endLoc - dn.name.startLoc) + "\n";
					}
				int implPos = NewNodeHelper.GetPositionForNewImpl((CompiledNode)NewParserHelper.Convert(updater.CompilationUnitNode));
				updater.Replace(implPos, implPos, bodies);
				updater.AddToAdjustList((SciNamespaceDeclaration)AlgUtil.Nth(file.childs, 0));
			}
			return pasted;
		}

		/// <summary>
		/// The copy's methods get implementations built from this part's method bodies.
		/// </summary>
		protected override SourceClassPart CopyElement()
		{
			DelphiClassPart copy = (DelphiClassPart)base.CopyElement();
			copy.PasteImplementations(this);
			return copy;
		}

		public override SourceObject CloneTo(SourceFile file, SourceObject owner)
		{
			DelphiClassPart clone = new DelphiClassPart(kind, file, owner);
			// Own fields and base state are copied before the inheritances are cloned into the
			// new file.
			this.CloneTo(clone);
			CloneChildsTo(clone, file);
			return clone;
		}

		public override IEnumerable<SciTemplateParameterConstraint> GetConstraints()
		{
			return new List<SciTemplateParameterConstraint>();
		}

		protected override void SetTemplateParametersText(string value)
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				NamedNode n = (NamedNode)NewParserHelper.Convert(updater.Get(this));
				Node name = n.name;
				string text = updater.FileText.Substring(name.startLoc, name.endLoc - name.startLoc);
				int open = text.IndexOf('<');
				string plain = open >= 0 ? text.Substring(0, open) : text;
				updater.Replace(name.startLoc, name.endLoc, value.Length == 0 ? plain : plain + "<" + value + ">");
				updater.AddToAdjustList(this);
			}
		}

		/// <summary>
		/// The declaration's text is removed with the method implementations of it and its nested
		/// types; a type section left with nothing else goes with it.
		/// </summary>
		protected override void doDelete()
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				foreach (SciObject o in ((SciContainer)this).Objects)
					if (o is DelphiMethod)
						((DelphiMethod)o).RemoveImplementation();
					else if (o is DelphiClassPart)
						((DelphiClassPart)o).doDelete();
				Node n = NewParserHelper.Convert(updater.Get(this));
				SectionNode section = n is ScopedTypeNode ? ((ScopedTypeNode)n).typeSection : null;
				if (section != null && section.nodes != null && section.nodes.Count <= 1)
					updater.Replace(section.startLoc, section.endLoc, String.Empty);
				else
					updater.Replace(n.startLoc, n.endLoc, String.Empty);
			}
		}

		public override void doSetProperty(SciProperty p)
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				NewNodeHelper.InsertProperty((NamedNode)NewParserHelper.Convert(updater.Get(this)), p, file.project.Helper, updater);
				updater.AddToAdjustList(this);
			}
		}

		public override void doClearProperty(SciProperty p)
		{
			using (IFileUpdater updater = file.GetUpdater())
			{
				NewNodeHelper.ClearProperty((NamedNode)NewParserHelper.Convert(updater.Get(this)), p, updater);
				updater.AddToAdjustList(this);
			}
		}

		/// <summary>
		/// Only classes take the abstract and sealed directives.
		/// </summary>
		public override bool doCanSetProperty(SciProperty p)
		{
			return kind == SciElementKind.Class && (p == SciProperty.Abstract || p == SciProperty.Sealed);
		}

		public override bool doCanClearProperty(SciProperty p)
		{
			return doCanSetProperty(p);
		}
	}
}
