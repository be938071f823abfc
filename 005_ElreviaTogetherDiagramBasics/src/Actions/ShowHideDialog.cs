/*
 * Dialog for choosing which descendants of one element are hidden on a diagram. The constructor
 * fills the tree with the element's non-internal children and fills the list with elements already
 * hidden on the diagram under that element. After the dialog closes, the caller reads
 * ToHideElements and ToUnhideElements, which are built from the base chooser's added and removed
 * items, and stores the hidden flag for each element. List entries are ShowHideListItem objects,
 * each showing a dotted path of names.
 */
using System.Collections;
using System.Text;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Allows you to show only a range of related nodes of a node or to show all nodes 
   /// in a diagram.
   /// </summary>
   internal class ShowHideDialog : AdvancedElementChooser
   {
      /// <summary>
      /// Creates a new instance on ShowHideDialog.
      /// </summary>
      /// <param name="diagram">The diagram.</param>
      /// <param name="element">The element.</param>
      public ShowHideDialog(IDiagramDrawing diagram, Reference element)
         : base(new ElementTreeView())
      {
         myDiagram = diagram;
         myElement = element;

         this.ModelTree.ShowDiagramContent = true;
         this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("dialog.title.showhide");
         this.HelpKeyword = 15039;
         myModelElementsTabPage.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("dialog.text.diagramelements");
         mySelectedTabPage.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("dialog.text.hiddenelements");

         // Button states are set only after both controls are filled. OK is then switched off
         // explicitly, so the dialog opens with OK disabled whatever SetButtonStates decided.
         this.fillTreeView();
         this.fillListBox();

         this.SetButtonStates();
         myButtonOK.Enabled = false;
      }

      /// <summary>
      /// Gets the list of <see cref="Reference">model elements</see> which should be hidden in the diagram.
      /// </summary>
      public IList ToHideElements
      {
         get
         {
            // The list is built on the first read from AddedItems and then cached. Later reads
            // return the cached list even if the items have changed since. Entries that are null
            // or have no ModelElement are skipped.
            if (myToHide == null)
            {
               myToHide = new ArrayList();
               foreach (ElementListItem item in this.AddedItems)
               {
                  if (item != null && item.ModelElement != null)
                  {
                     myToHide.Add(item.ModelElement);
                  }
               }
            }
            // Returns a copy, so callers can change the result without touching the cache.
            return new ArrayList(myToHide);
         }
      }
      /// <summary>
      /// Gets the list of <see cref="Reference">model elements</see> which should be unhidden in the diagram.
      /// </summary>
      public IList ToUnhideElements
      {
         get
         {
            // Uses the same caching as ToHideElements, but builds from RemovedItems.
            // ShowHideAction marks these elements as not hidden.
            if (myToUnhide == null)
            {
               myToUnhide = new ArrayList();
               foreach (ElementListItem item in this.RemovedItems)
               {
                  if (item != null && item.ModelElement != null)
                  {
                     myToUnhide.Add(item.ModelElement);
                  }
               }
            }
            return new ArrayList(myToUnhide);
         }
      }

      private void fillTreeView()
      {
         ReferenceEnumeration enumeration = myElement.references();
         while (enumeration.hasMoreElements())
         {
            Reference child = enumeration.next();
            // Children whose meta info is marked internal are left out. Each root is added by its
            // model id, and the tree is rebuilt once after the loop.
            if (!MetaInfoUtils.GetMetaInfo(child).IsInternal)
            {
               this.ModelTree.TreeModel.AddRoot(child.getUniqueName().getID());
            }
         }
         this.ModelTree.Rebuild();
      }
      private void fillListBox()
      {
         IDiagramElement[] des = myDiagram.DiagramVisibility.hiddenElements();
         // When the diagram returns null for its hidden elements, the list stays empty.
         if (des == null)
         {
            return;
         }

         for (int i = 0; i < des.Length; i++)
         {
            Reference r = des[i].ElementReference;
            // Lists only hidden elements inside the dialog element's subtree, and skips property
            // references.
            if (this.CheckForParent(r) && !r.IsPropertyReference)
            {
               this.AddToListBox(r, true);
            }
         }
      }
      /// <summary>
      /// Walks up from reff through getParentReference, starting with reff itself, and returns true
      /// if any step has myElement's id. Example: for the chain r → P → E with myElement E, the
      /// walk checks r, then P, then E, and returns true. Without a match, the walk ends at null
      /// and returns false.
      /// </summary>
      private bool CheckForParent(Reference reff)
      {
         bool result = false;
         for (Reference ancestor = reff; ancestor != null; ancestor = ancestor.getParentReference())
         {
            if (ancestor.getUniqueName().getID() == myElement.getUniqueName().getID())
            {
               result = true;
               break;
            }
         }
         return result;
      }

      /// <summary>
      /// Makes the base chooser create ShowHideListItem entries, so the list shows the qualified
      /// names built below.
      /// </summary>
      protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
      {
         return new ShowHideListItem(element);
      }

      /// <summary>
      /// Provides the list item behavior. Displays the Model Element name.
      /// </summary>
      protected class ShowHideListItem : AdvancedElementChooser.ElementListItem
      {
         public ShowHideListItem(Element element)
            : base(element)
         {
         }

         public Entity ModelEntity
         {
            get
            {
               // Resolved through ModelSearchHelper on every access; the entity is not stored.
               return ModelSearchHelper.GetEntity(this.ModelElement);
            }
         }
         public override string Text
         {
            get
            {
               // Builds the entity's name with each ancestor's entity name in front, outermost
               // first, because every parent is inserted at position 0. Example: item C under B
               // under A gives "A.B.C". An element that is not a Reference shows only its own
               // name.
               StringBuilder builder = new StringBuilder();
               builder.Append(this.ModelEntity.getPropertyValue("$name"));

               Reference r = this.ModelElement as Reference;
               if (r != null)
               {
                  Reference parent = r.getParentReference();
                  while (parent != null)
                  {
                     builder.Insert(0, ModelSearchHelper.GetEntity(parent).getPropertyValue("$name") + ".");
                     parent = parent.getParentReference();
                  }
               }
               return builder.ToString();
            }
         }
      }

      #region Attributes -------------------
      /// <summary>
      /// Stays null until the matching property is first read, and then holds the cached list.
      /// </summary>
      private ArrayList myToHide;
      private ArrayList myToUnhide;

      private IDiagramDrawing myDiagram;
      private Reference myElement;
      #endregion --------------------
   }
}
