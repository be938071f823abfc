/*
 * Delphi type objects are wrapped around parse nodes that are found through their owners. A type
 * nested in another type asks its owning type to pull the base node out of the owner's node. Any
 * other type reparses its owner's declaration through a file updater to reach the type node.
 * BaseType builds the next inner type once and caches it, and reference, element and visiting
 * calls pass down that chain to the type that has no base. SetText either rewrites the type's text
 * in the file, notifying owners that track associated types, or changes the procedure or function
 * kind of an owner that allows it.
 */
using System;
using System.Text;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;


namespace Elrevia.SCI.Impl.Delphi
{
	// base class for type objects
	internal abstract class DelphiType : SourceAbstractType, SciType, SciReference, SciObject
	{
		/// <summary>
		/// Cache for BaseType, filled on first successful lookup; nothing shown clears it, so a
		/// later text edit does not rebuild the base.
		/// </summary>
		internal DelphiType cashed_base = null;

        public abstract SciTypeKind Kind { get; }
        public abstract string GetQualifiedText(string replace_element);
		internal abstract Node GetBaseNode(Node n);


		// raw means types qualified, simple, references to classes and pointers to same types,
		// we collect types of formal's and local variables only for diagnosing purposes.
		// does not have checking agains forward, error message and usage pattern checking against indirection
		internal Node RawType
		{
			get
			{
				// A type with no owner has no node, which makes Type, BaseType and GetPositions
				// fall back to their empty results.
				if (Owner == null)
					return null;

				// For a nested type the owner's own Type node is unpacked by the owner's
				// GetBaseNode, so a pointer's inner type resolves to its targetType node.
				if (Owner is DelphiType)
					return ((DelphiType)Owner).GetBaseNode((((DelphiType)Owner).Type));

				// Any other owner is a source element whose current text is fetched through an
				// updater and parsed; the type node is taken from that parse, or null when parsing
				// yields nothing.
				using(IFileUpdater updater = file.GetUpdater())
				{
					Node owner_node = NewParserHelper.Convert(updater.Get(Owner));

					if (owner_node != null)
						return NewNodeHelper.GetTypeNode(owner_node);
					else
						return null;
				}

			}

		}

		// node of actual type
		internal Node Type
		{
			get
			{
				Node rt = RawType;

				// Constant-expression wrappers are peeled repeatedly, so several nested cexpr
				// nodes all resolve to the first inner node of another kind.
				while (rt != null && rt.kind == Node.Kind.cexpr)
					rt = ((ConstExprNode)rt).node;

				return rt;
			}
		}


		public DelphiType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public virtual bool isNull()
		{
			return false;
		}

		public virtual bool isVoid()
		{
			return false;
		}

		public virtual bool isArray()
		{
			return false;
		}

		public virtual int ArrayRank
		{
			get
			{
				return 0;
			}
			
		}

		// SciType members

   		public virtual string GetCanonicalText()
		{			
			return String.Empty;
		}

		public SciType BaseType
		{
			get
			{
				// Only a null cache triggers the lookup, so a type with no base node repeats
				// GetBaseNode on every access.
				if (cashed_base == null)
				{
					Node bn = GetBaseNode(Type);

					if (bn != null)
						cashed_base = TypeBuilder.NewType(file, this, bn);
				}
				
				return cashed_base;
			}
		}

		void SciType.SetText(string text)
		{
			// The interface entry point passes false, so the text is replaced even when it already
			// matches.
			this.SetText(text, false);
		}

		public virtual void SetText(string text, bool sciChange)
		{
			SourceObject owner = RealOwner;
			// Empty text on a transformable owner removes the return type by turning the owner
			// into a procedure instead of editing the text.
			if (owner != null && owner is IProcFuncTransformable && text.Length == 0)
				((IProcFuncTransformable)owner).TransformToProcedure();
			else
			{
				string typeText = TypeBuilder.InsertForwardsAndGetSimplifiedTypename(text, owner);

				IHasAssociatedTypes assoc = null;
				object data = null;
				using (IFileUpdater u = file.GetUpdater())
				{
					if (owner != null && owner is IHasAssociatedTypes)
					{
						assoc = (IHasAssociatedTypes)owner;
						// State captured before the replacement is handed to AdjustTypeText after
						// the updater is disposed, together with the caller's original text.
						data = assoc.BeforeTypeChange();
					}
					Node nt = Type;
					// Type is dereferenced without a check, so the edit needs a resolvable type
					// node, which CanSetText requires for non-void types.
					string s = u.FileText.Substring(nt.startLoc, nt.endLoc - nt.startLoc).Trim();
					// For changes marked with sciChange, text that differs only in case, such as
					// "integer" against "Integer", is left untouched.
					if (!sciChange || String.Compare(s, typeText, true) != 0)
					{
						u.Replace(nt.startLoc, nt.endLoc, typeText);
						if (owner != null && owner is SourceElement)
							u.AddToAdjustList(owner);
					}
				}
				if (owner != null && owner is SourceElement)
					((SourceElement)owner).FixChanged();
				if (assoc != null)
					assoc.AdjustTypeText(data, text);
			}
		}

		// find back to problem owner
		public SourceObject RealOwner
		{
			get
			{
				// Walks up through chained type owners to the first owner that is not a type; a
				// VirtualTypeHolder is unwrapped to its own real owner.
				SourceObjectBase owner = Owner;
				for (; owner is DelphiType; owner = ((DelphiType)owner).Owner)
				;

				if (owner is VirtualTypeHolder)
					return ((VirtualTypeHolder)owner).RealOwner as SourceObject;				
			
				return owner as SourceObject;
			}
		}
		
		

        public bool CanSetText(string text)
		{			
			SourceObject owner = RealOwner;
			// These checks mirror SetText's branches: empty text on a transformable owner is
			// accepted before the text is validated.
			if (owner != null && owner is IProcFuncTransformable && text.Length == 0)
				return true;
			else if (!file.project.Helper.Validation.IsValidTypeText(text))
				return false;
			else if (this is DelphiVoidType && owner is DelphiField)
				return false;					
			else
				return Type != null || this is DelphiVoidType;
		}

		public virtual SciElement ReferencedElement
		{
			get
			{
				// Answers come from the end of the base chain; a type without a base has no
				// referenced element and ignores assignments.
				if (BaseType == null)
					return null;
				else
					return BaseType.ReferencedElement;
			}
			
			set
			{
				if (BaseType != null)
					BaseType.ReferencedElement = value;
			}
			
		}			

        public virtual bool CanSetReferencedElement(SciElement element)
		{
			return BaseType != null && BaseType.CanSetReferencedElement(element);
		}
		

		// reference interface
        public virtual string ReferenceText
		{
			get
			{
				if (BaseType == null)
					return null;
				else
					return BaseType.ReferenceText;
			}
			
			set
			{
				if (BaseType != null)
					BaseType.ReferenceText = value;
			}
			
		}			

        public virtual bool CanSetReferenceText(string text)
		{			
			return BaseType != null && BaseType.CanSetReferenceText(text);
		}
		

		public override SciTextPositions GetPositions()
		{
			Node type = Type;
			// A type without a node reports the empty range from 0 to 0.
			if (type != null)
				return new SciTextPositions(type.startLoc, type.endLoc);
			else
				return new SciTextPositions(0, 0);
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is DelphiType))
				return false;

			Node this_node = Type;
			Node other_node = ((DelphiType)obj).Type;

			// Equality compares type nodes and is false whenever either side has no node.
			return this_node != null && other_node != null && this_node.Equals(other_node);
		}

		public override int GetHashCode()
		{
			Node this_node = Type;

			if (this_node == null)
				return -1;
			else
				return this_node.GetHashCode();
		}

		public override void VisitReferences(SciReferenceVisitor visitor, bool visitDeep)
		{
			// Only the innermost type of the chain is handed to the visitor.
			DelphiType basetype = (DelphiType)BaseType;

			if (basetype == null)
				visitor.Invoke(this);
			else
				basetype.VisitReferences(visitor, visitDeep);
		}


	}



	// void type
	internal class DelphiVoidType : DelphiType
	{
		public DelphiVoidType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Void; }
		}

		public override bool isVoid()
		{
			return true;
		}

		// canonical form for void type
		public override string GetCanonicalText()
		{
			return "void";
		}


		public override string GetQualifiedText(string replace_element)
		{
			return "";
		}

		internal override Node GetBaseNode(Node n)
		{
			return null;
		}


		public override string GetText()
		{
			return "";
		}

		public override void VisitReferences(SciReferenceVisitor visitor, bool visitDeep)
		{
			// void type is not reference
		}

		public override void SetText(string text, bool sciChange)
		{
			// this type could be only the property return type
			// force property to be function
			if (text == null || text.Trim().Length == 0)
			{
				return;
			}

			SourceObject owner = RealOwner;
			SciElement replaceType = null;
			// A qualified name is resolved in the containing scope, then looked up as a project
			// class; a resolved class gets a forward declaration and the text is rebuilt from the
			// element, otherwise the text is used as given.
			if (NewParserHelper.IsValidQualifiedId(text))
			{
				replaceType = Resolver.ResolveType(text, this.ContainingScope, -1);
				if (replaceType == null)
					replaceType = this.Project.FindClass(text, true);
				if (replaceType != null)
				{
					if (replaceType is SciClass && owner != null)
					{
						ForwardHelper.EnsureForward(owner, (SciClass)replaceType);
					}
					text = TypeBuilder.GetTypeString(replaceType, this.ContainingScope, file.project.Helper);
				}
			}

			((IProcFuncTransformable)Owner).TransformToFunction(text);
		}

        public override SciElement ReferencedElement
		{
			set
			{
				if (value is SciClass && RealOwner != null)
				{
					ForwardHelper.EnsureForward(RealOwner, (SciClass)value);
				}
				// Passing true marks this as an SCI-driven change.
				this.SetText(value.QualifiedName, true);
			}
		}

        public override string ReferenceText
		{
			set
			{
				this.SetText(value, true);
			}
		}

        public override bool CanSetReferencedElement(SciElement element)
		{
			// ownership is sufficient, because we are allowed to change method to function only
			// but not to property or field
			return Owner is IProcFuncTransformable;
		}

        public override bool CanSetReferenceText(string text)
		{
			// ownership reference to property kind is enough,
			// because we could change procedure to function only
			// we could not change fields or properties as a whole

			// we should also check that text is valid

			return Owner is IProcFuncTransformable && CanSetText(text);
		}


	}

	// pointer type
	internal class DelphiPointerType : DelphiType
	{
		public DelphiPointerType(SourceFile file, SourceObjectBase owner)
			: base(file, owner)
		{
		}

		public override SciTypeKind Kind
		{
			get { return SciTypeKind.Pointer; }
		}


		internal override Node GetBaseNode(Node n)
		{
			PointerTypeNode pn = n as PointerTypeNode;

			// Only pointer nodes yield a target; for any other node BaseType stays null.
			if (pn != null)
				return pn.targetType;
			else
				return null;

			
		}


		public override string GetQualifiedText(string replace_element)
		{
			// With a base type whose qualified text is "TItem", this yields "^TItem".
			return "^" + ((DelphiType)BaseType).GetQualifiedText(replace_element);
		}


		public override string GetCanonicalText()
		{
			// The base's canonical text gets a trailing star, so a base of "X" gives "X*".
			return BaseType.GetCanonicalText() + "*";
		}
	}

}
