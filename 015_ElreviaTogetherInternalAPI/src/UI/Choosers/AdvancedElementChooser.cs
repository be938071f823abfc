/*
 * A dialog for picking model elements, built on AdvancedChooserDialog. The constructors that take
 * a title fill the list box with the preselected elements, rebuild the model tree, set button
 * states and then disable OK. Each list entry is an ElementListItem wrapping one Element. On OK,
 * the elements behind the dialog's SelectedItems are copied into mySelected, which
 * SelectedElements turns into an enumeration. Item equality and hashing rest on the element's
 * unique-name ID.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.UI.Trees;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.InternalAPI.UI.Choosers
{
	#region public class AdvancedElementChooser : AdvancedChooserDialog
	public class AdvancedElementChooser : AdvancedChooserDialog
	{
		/// <summary>
		/// Holds the Element objects taken from the chosen items when OK is clicked; before that it
		/// is empty, so SelectedElements yields an empty enumeration.
		/// </summary>
		private ArrayList mySelected = new ArrayList();
		
		#region public AdvancedElementChooser(...)

		/// <summary>
		/// The steps run in a fixed order: list box, then tree, then button states. OK is turned
		/// off last so the dialog opens with it disabled whatever SetButtonStates chose.
		/// </summary>
		public AdvancedElementChooser(string title, IElementCollection selectedElements, 
		                              int helpKeyword, Element anchor) : base(anchor)
		{
			this.Text = title;
			this.HelpKeyword = helpKeyword;
			this.InitListBox(selectedElements);
			this.ModelTree.Rebuild();
			this.SetButtonStates();
			this.myButtonOK.Enabled = false;
		}
		/// <summary>
		/// Passes a null anchor to the main constructor.
		/// </summary>
		public AdvancedElementChooser(string title, IElementCollection selectedElements, int helpKeyword)
			: this(title, selectedElements, helpKeyword, null)
		{
		}
		/// <summary>
		/// Runs the same setup as the anchor constructor, but the base dialog is built from the
		/// given tree instead of an anchor.
		/// </summary>
		public AdvancedElementChooser(string title, IElementCollection selectedElements, 
		                              int helpKeyword, Element element, ElementTreeView tree) : base(tree)
		{
			this.Text = title;
			this.HelpKeyword = helpKeyword;
			this.InitListBox(selectedElements);
			this.ModelTree.Rebuild();
			this.SetButtonStates();
			this.myButtonOK.Enabled = false;
		}
		/// <summary>
		/// Neither this constructor nor the tree-only one below fills the list box, rebuilds the
		/// tree or sets button states.
		/// </summary>
		public AdvancedElementChooser()
		{
		}
		public AdvancedElementChooser(ElementTreeView tree) : base(tree)
		{}
		#endregion

		#region public ElementEnumeration SelectedElements
		public ElementEnumeration SelectedElements
		{
			get {
				// Builds a new enumeration from mySelected on each read.
				return EnumerationConverter.CreateElementEnumeration(this.mySelected);
			}
		}
		#endregion

		#region private void InitListBox(IElementCollection selectedElements)
		private void InitListBox(IElementCollection selectedElements)
		{
			// A null collection means nothing is preselected, so the list box stays empty.
			if (selectedElements == null) {
				return;
			}
			foreach (Element anElement in selectedElements) {
				this.AddToListBox(anElement, true);
			}
		}
		#endregion

		#region protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
		/// <summary>
		/// Factory hook for the base dialog, so every entry it creates for an element is an
		/// ElementListItem.
		/// </summary>
		protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
		{
			return new AdvancedElementChooser.ElementListItem(element);
		}
		#endregion		

		#region protected override void OnButtonOKClick(object sender, EventArgs e)
		protected override void OnButtonOKClick(object sender, EventArgs e)
		{
			// The base handler runs first, then the chosen items are collected. Entries that are
			// not ElementListItem, or that hold no element, are skipped.
			base.OnButtonOKClick(sender, e);
			IEnumerator enumerator = this.SelectedItems.GetEnumerator();
			while (enumerator.MoveNext()) {
				AdvancedElementChooser.ElementListItem item =
					enumerator.Current as AdvancedElementChooser.ElementListItem;
				if (item != null && item.ModelElement != null) {
					this.mySelected.Add(item.ModelElement);
				}
			}
		}
		#endregion
		
		#region protected class ElementListItem : IAdvancedListBoxItem
		protected class ElementListItem : IAdvancedListBoxItem
		{
			private Element myElement;

			public ElementListItem(Element element)
			{
				this.myElement = element;
			}

			#region public Element ModelElement
			public Element ModelElement {
				get {
					return myElement;
				}
			}
			#endregion

			#region public Entity ModelElementAsEntity
			/// <summary>
			/// A Reference is resolved to its entity; any other element is cast to Entity, giving
			/// null if it is not one.
			/// </summary>
			public Entity ModelElementAsEntity {
				get {
					if (this.myElement is Reference) {
						return (this.myElement as Reference).getEntity();
					} else {
						return this.myElement as Entity;
					}
				}
			}
			#endregion
			
			#region public virtual string Text
			public virtual string Text {
				get {
					// Yields an empty string when ModelElementAsEntity is null, so sorting and
					// width measuring in the list box, which both go through ToString, still work.
					Entity anEntity = this.ModelElementAsEntity;
					return anEntity != null ? anEntity.getPropertyValue(
						"$name") : string.Empty;
				}
			}
			#endregion

			#region public virtual Image Image
			/// <summary>
			/// Each read loads a fresh bitmap for the element and makes pure green transparent.
			/// When the element is a Reference whose parent is a ReferenceCollection and it has the
			/// "$imported" property, the bitmap is replaced by its shortcut form.
			/// </summary>
			public virtual Image Image
			{
				get {
					Bitmap aResult = ResManager.GetImageResource("GreenSmall", this.myElement);
					if (aResult != null) {
						aResult.MakeTransparent(Color.FromArgb(0, 255, 0));
						if (this.myElement is Reference &&
						    (this.myElement as Reference).getParentReference() is ReferenceCollection &&
						    this.myElement.hasProperty("$imported")) {
							aResult = ShortcutImageUtil.createShortcut(aResult);
						}
					}
					return aResult;
				}
			}
			
			#endregion
			
			#region public override bool Equals(object obj)
			/// <summary>
			/// Two items are equal when both hold elements whose unique-name IDs match. An item
			/// with a null element equals nothing, not even itself.
			/// </summary>
			public override bool Equals(object obj)
			{
				return (obj is ElementListItem && this.ModelElement != null &&
				        ((ElementListItem)obj).ModelElement != null &&
				        ((ElementListItem)obj).ModelElement.getUniqueName().getID() ==
				        this.ModelElement.getUniqueName().getID());
			}
			#endregion
			#region public override int GetHashCode()
			/// <summary>
			/// Returns the same ID that Equals compares, so equal items hash alike; a null element
			/// hashes to 0.
			/// </summary>
			public override int GetHashCode()
			{
				if (this.ModelElement == null) {
					return 0;
				}
				return this.ModelElement.getUniqueName().getID();
			}
			#endregion
			#region public override string ToString()
			/// <summary>
			/// The list box sorts by ToString, and CheckHScroll measures it, so both use the entity
			/// name.
			/// </summary>
			public override string ToString()
			{
				return this.Text;
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
