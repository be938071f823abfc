/*
 * Exposes a Delphi attribute parse node as an SCI attribute, and its name node as a reference that
 * resolves to an attribute class. DelphiAttribute reads the target and the name from its node cast
 * to Attribute, and hands the name to a DelphiAttributeName. That reference keeps the name text in
 * typename and resolves it to a class through Resolver. Setting the reference text changes
 * typename and also rewrites the name's span in the source file.
 */
using System;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;
using Attribute = Elrevia.Delphi.Attribute;

namespace Elrevia.SCI.Impl.Delphi
{
	internal class DelphiAttribute : SourceObjectBase, SciClrAttribute
	{
		public readonly Node node;

		internal DelphiAttribute(Node node, SourceFile file, SourceObjectBase owner) : base(file, owner)
		{
			this.node = node;
		}

        #region Overrides

        #region Implementation of SciAttribute

        public string TargetSpecifier
        {
            get { 
                // The parsed target is converted with ToString and lowercased. The setter discards
                // any value, and CanSetTargetSpecifier reports false to match.
                return ((Attribute)node).target.ToString().ToLower();
            }
            set {
            }
        }
        
        public bool CanSetTargetSpecifier(string value)
        {
            return false;
        }

        public SciExpressionList ArgumentList
        {
            get { return null; }
        }

        public SciReference AttributeClassRef
        {
            get
            {
                // A new DelphiAttributeName is built on every read, so two reads return distinct
                // objects over the same name node.
                return new DelphiAttributeName(this, ((Attribute)node).name);
            }
        }

        public SciObject Owner
        {
            get
            {
                return base.Owner;
            }
        }
        #endregion

        public override bool ReadOnly
		{
			get
			{
				return false;					
			}
		}
        

        public override SciTextPositions GetPositions()
        {
            return new SciTextPositions(node.startLoc, node.endLoc);
        }

        protected override SourceObjectBase Copy()
        {
            return null;
        }
        #endregion 
    }

	internal class DelphiAttributeName : SourceObjectBase, SciReference
	{		
		internal DelphiAttribute attr;
		public readonly Node node;
		internal string typename;

		public DelphiAttributeName(DelphiAttribute attr, Node node) : base(attr.file, attr)
		{
			this.attr = attr;
			this.node = node;
			// The name text is read from the node once, here. After that only the ReferenceText
			// setter changes typename.
			typename = Node.NameOf(node);
		}

		protected virtual SciElement GetReferencedElement(SciScope s, int referencePosition)
		{
			// The suffixed form is tried first. For typename "Obsolete", "ObsoleteAttribute" is
			// looked up, then "Obsolete". A result that is not a SciClass counts as unresolved and
			// gives null.
			SciElement elem = Resolver.ResolveType(typename + "Attribute", s, referencePosition); 
			if (elem == null || !(elem is SciClass))
			{
                elem = Resolver.ResolveType(typename, s, referencePosition);
			}
			
			if (!(elem is SciClass))
			{
				return null;
			}

			return elem;
		}

        #region Implementation of SciReference
        public SciObject Owner
        {
            get
            {
                return attr;
            }
        }
        public SciElement ReferencedElement
        {
            get
            {
                // The lookup runs in the containing scope with -1 as the reference position, not
                // the node's location.
                return GetReferencedElement(ContainingScope, -1);
            }
            set
            {
                // The element's qualified name goes through ReferenceText, so the source text is
                // rewritten as well.
                ReferenceText = value.QualifiedName;
            }
        }

        public bool CanSetReferencedElement(SciElement element)
        {
            return true;
        }

        public string ReferenceText
        {
            get
            {
                return typename;
            }
            set
            {
                // typename is updated before the edit. The updater replaces the node's span from
                // startLoc to endLoc with the new text and is disposed by the using block.
                typename = value;
                using (IFileUpdater updater = file.GetUpdater())
                {
                    updater.Replace(node.startLoc, node.endLoc, value);
                }
            }
        }

        public bool CanSetReferenceText(string text)
        {
            return true;
        }
        #endregion

        public override bool ReadOnly
        {
            get
            {
                return false;
            }
        }

        public override SciTextPositions GetPositions()
        {
            return new SciTextPositions(node.startLoc, node.endLoc);
        }

        protected override SourceObjectBase Copy()
        {
            return null;
        }
	}
}
