/*
 * Lists the attributes held by a Delphi attribute section node, building DelphiAttribute wrappers
 * on first request and caching them until Dispose. A usable node is an NAttributes binary node
 * with a null left side and a non-null right side. Any other node gives an empty list. The right
 * side is walked as a chain of NAttrSeq nodes, and every attribute goes through the same cache
 * whether it is read as the section's Attributes or as the container's Objects.
 */
using System.Collections;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	internal class DelphiAttributeSection : SourceObjectBase, SciAttributeSection
	{		                                                                                  
		public readonly Node node;
		private ArrayList cashed_attributes;

		internal DelphiAttributeSection(Node node, SourceFile file, SourceObjectBase owner) : base(file, owner)
		{
			this.node = node;
        }

        public override void Dispose()
        {
            // Clearing and nulling the cache means a later GetAttributes call would rebuild the
            // wrappers from the node.
            if (cashed_attributes != null)
            {
                cashed_attributes.Clear();
                cashed_attributes = null;
            }
            base.Dispose();
        }
        
        public IEnumerable GetAttributes()
		{
			// The same ArrayList instance is returned on every call until Dispose.
			if (cashed_attributes != null)
			{
				return cashed_attributes;
			}
            
			// The cache is assigned before validation, so a malformed node leaves an empty cached
			// list. Later calls then return it without checking the node again.
			cashed_attributes = new ArrayList();
            if (node == null || node.kind != Node.Kind.NAttributes ||
                ((BinaryOp)node).left != null ||
                ((BinaryOp)node).right == null)
            {
                return cashed_attributes;
            }
            
            // At each NAttrSeq the right child is taken as an attribute, then the walk moves left.
            // For NAttrSeq(left=A1, right=A2) this adds A2 and then A1 below, so the list follows
            // the chain from its right end.
            Node current_attr = ((BinaryOp)node).right;
            while (current_attr != null && current_attr.kind == Node.Kind.NAttrSeq)
            { // New attribute definition
                if (((BinaryOp)current_attr).right != null && 
                    ((BinaryOp)current_attr).right.kind != Node.Kind.NAttribute)
                {
                    // Wrappers get the section's Owner rather than the section itself. Right
                    // children of kind NAttribute are skipped.
                    cashed_attributes.Add(new DelphiAttribute(((BinaryOp)current_attr).right, file, Owner));
                }
                current_attr = ((BinaryOp)current_attr).left;        
            }
            
            // Add last attribute {[Attr1, Attr2]} 
            if (current_attr != null && current_attr.kind != Node.Kind.NAttribute)
            {
                cashed_attributes.Add(new DelphiAttribute(current_attr, file, Owner));    
            }
            
            return cashed_attributes;
		}

        private IEnumerable Attributes
        {
            get
            {
                return GetAttributes();
            }
        }

        #region Implementation of SciAttributeSection

        SciObject SciAttributeSection.Owner
        {
            get
            {
                return Owner;
            }
        }

        string SciAttributeSection.TargetSpecifier
        {
            get
            {
                return "none";
            }
            set
            {
            }
        }

        bool SciAttributeSection.CanSetTargetSpecifier(string value)
        {
            return false;
        }
        
        IEnumerable SciAttributeSection.Attributes
        {
            get
            {
                return Attributes;
            }
        }
        #endregion

        #region Implementation of SciContainer
        public bool CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return false;
        }

        public SciObject Paste(SciObject obj, SciObject anchor, bool before)
        {
            return null;
        }

        public IEnumerable Objects
        {
            get
            {
                return Attributes;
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
    }
}
