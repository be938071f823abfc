/*
 * Wraps a model element in a WinForms tree node whose text comes from a node UI provider and whose
 * image index is resolved through the owning tree view. The constructor applies both once, and
 * SetTreeNodeProperties can be called again to refresh them, returning whether anything changed.
 */
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	internal class ModelTreeNode : System.Windows.Forms.TreeNode, IModelTreeNode
	{
		private ElementTreeView myTree;
		private Element myModelElement;
		private INodeUIProvider myUIProvider;

		private int myElementId;
		private bool myExplored;
		private NodeKind myNodeKind;

		internal ModelTreeNode(Element elem, ElementTreeView tree, INodeUIProvider provider, NodeKind kind) : base()
		{
			myTree = tree;
			myModelElement = elem;
			myUIProvider = provider;
			myNodeKind = kind;
			// Tree and provider must be assigned first, since this call uses both.
			SetTreeNodeProperties();
		}
		internal ModelTreeNode(Element elem, ElementTreeView tree, INodeUIProvider provider): this(elem, tree, provider, NodeKind.RegularNode)
		{
		}

		internal bool SetTreeNodeProperties()
		{
			bool modified = false;
			int imageIndex = myTree.GetImageIndex(myUIProvider.GetNodeImageData(this));
			// A negative index leaves the current image untouched.
			if (imageIndex >= 0 && imageIndex != this.ImageIndex) {
				this.ImageIndex = imageIndex;
				// Matching the selected image keeps the icon from changing on selection.
				this.SelectedImageIndex = this.ImageIndex;
				modified = true;
			}

			string text = myUIProvider.GetNodeText(this);
			if (this.Text != text) {
				this.Text = text;
				modified = true;
			}
			return modified;
		}

		#region IModelTreeNode Members

		public System.Windows.Forms.TreeNode Node
		{
			get { return this; }
		}

		public Element ModelElement
		{
			get { return myModelElement; }
		}

		public Entity ModelElementAsEntity
		{
			get 
			{
				// A Reference yields its target entity; any other non-Entity element yields null.
				if(myModelElement is Reference)
					return (myModelElement as Reference).getEntity();
				else
					return myModelElement as Entity; 
			}
		}

		public int ElementId
		{
			get { 
				// Zero means not yet fetched, so an element whose ID is zero is queried again on
				// every read.
				if (myElementId == 0 && myModelElement != null) {
					myElementId = myModelElement.getUniqueName().getID();
				}
				return myElementId;
			}
		}

		#endregion

		internal bool Explored
		{
			get
			{
				return myExplored;
			}
			set
			{
				myExplored = value;
			}
		}

		internal NodeKind Kind
		{
			get { return myNodeKind; }
		}

		internal ElementTreeView Tree
		{
			get { return myTree; }
		}
	}
}
