/*
 * Abstract base for locally declared elements (the kind is chosen by the subclass) that wraps a
 * parser node as a read-only SciElement. The name and node are set together in AdjustNode, which
 * the constructor calls. The qualified name is built by walking owners through code blocks up to
 * the nearest enclosing element. Visiting references walks the element's attribute sections. Every
 * mutation is refused: naming, moving and deleting report false, MoveTo and Copy return null, and
 * ReadOnly is true.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
	// Common local vars halper class
	// Represents local var
	// Can represent VariableDeclaration, FunctionDeclaration, TypedefDeclaration
	internal abstract class DelphiLocalElement : SourceObjectBase, SciElement, ICanResolveNode
	{
		private SciElementKind kind;

		private string name;

		protected Node varnode;

		internal DelphiLocalElement(SciElementKind kind, Node varnode, SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
			this.kind = kind;
			// AdjustNode is virtual, so an override runs here before the subclass constructor
			// body. Overrides must not depend on fields that the subclass constructor sets.
			AdjustNode(NewParserHelper.Convert(varnode));
		}

		/// <summary>
		/// Recomputes the name from the node through the project helper, so re-pointing the element
		/// at another node keeps the name and node consistent.
		/// </summary>
		public virtual void AdjustNode(INode n)
		{
			name = file.project.Helper.Characteristics.GetName(n);
			varnode = NewParserHelper.Convert(n);
		}

		/// <summary>
		/// Returns the element itself, whatever the offset.
		/// </summary>
		public virtual SciObject ObjectAtPosition(int offset)
		{
			return this;
		}

		INode ICanResolveNode.Node
		{
			get
			{
				return NewParserHelper.Convert(varnode);
			}
		}

		#region SciElement implementation

		SciElementKind SciElement.Kind
		{
			get
			{
				return this.kind;
			}
		}

		SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return null;
		}

		SciTagList SciElement.TagList
		{
			get
			{
				return null;
			}
		}

		internal virtual SciProperties GetProperties()
		{
			return StubEmptyProperties.Instance;
		}

		SciProperties SciElement.SciProperties
		{
			get
			{
				return GetProperties();
			}
		}
		/// <summary>
		/// Always 0.
		/// </summary>
		public long TimeStamp
		{
			get
			{
				return 0;
			}
		}

		protected internal virtual string GetName()
		{
			return name;
		}

		public string Name
		{
			get
			{
				return GetName();
			}
			// The name cannot be changed, so assignments are ignored.
			set
			{

			}
		}

		public bool Deleted
		{
			get
			{
				return false;
			}
		}

		public string DeclarationText
		{
			get
			{
				return GetName();
			}
		}

		/// <summary>
		/// Walks up through code-block owners until it finds an element, then appends this
		/// signature to that element's qualified name. For example, x inside a block owned by
		/// method M with qualified name N.C.M gives "N.C.M.x". If an owner is neither an element
		/// nor a code block, the walk stops and only the signature is returned.
		/// </summary>
		public virtual string GetQualifiedName()
		{
			for (SourceObjectBase parent = this.Owner; parent != null; )
			{
				if (parent is SciElement)
					return ((SciElement)parent).QualifiedName + '.' + GetSignature();

				parent = (parent as SciCodeBlock) != null ? (SourceObjectBase)((SciCodeBlock)parent).Owner : null;
			}

			return GetSignature();
		}

		protected virtual string GetSignature()
		{
			return GetName();
		}

		public string QualifiedName
		{
			get
			{
				return GetQualifiedName();
			}
		}

		/// <summary>
		/// When only declarations are requested, nothing is visited. Otherwise, for each chained
		/// attribute section, the visitor receives the attribute class reference and then the
		/// references inside each argument.
		/// </summary>
		protected virtual void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
		{
			if (!inDeclarationsOnly)
			{
				SciLanguageHelper helper = Project.GetLanguageHelper();

				SciAttributeSection next = helper.GetAttributeSection(this, true);
				while (next != null)
				{
					foreach (SciClrAttribute attr in next.Attributes)
					{
						visitor(attr.AttributeClassRef);

						SciExpressionList args = attr.ArgumentList;

						if (args != null)
						{
							foreach (SciExpression arg in args.Expressions)
							{
								arg.VisitReferences(visitor);
							}
						}
					}

					next = helper.GetAttributeSection(next, true);
				}
			}
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			Visit(visitor, inDelarationsOnly);
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			// Includes attribute references and passes only references to the given element.
			Visit(new FilteredVisitor(visitor, referencedElement), false);
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
			Visit(visitor, false);
		}

		bool SciElement.CanSetName(string name)
		{
			return false;
		}

		bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return false;
		}

		bool SciElement.IsPersistent
		{
			get
			{
				return false;
			}
		}

		public override SciTextPositions GetPositions()
		{
			// The span runs from the node's start location to its end location.
			return new SciTextPositions(varnode.startLoc, varnode.endLoc);
		}

		protected override SourceObjectBase Copy()
		{
			return null;
		}

		/// <summary>
		/// This property is currently used for Snapi-elements only, so there will be no performances decrease 
		/// and there is no big sense in calculating value of this property. However value of flag must be readed by OpenAPI even
		/// for read-only files
		/// </summary>
		public override bool ReadOnly
		{
			get
			{
				return true;
			}
		}

		protected override bool CanDelete()
		{ 
			return false;
		}
		#endregion
	}
}
