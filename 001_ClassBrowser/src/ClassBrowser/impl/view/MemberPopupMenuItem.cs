using System;
using System.Windows.Forms;
using Elrevia.SCI;
using ClassBrowser.impl.actions;

namespace ClassBrowser.impl.view {
/// a MemberPopupMenuItem is supposed to have one specific CBMenuAction
/// to open the PopupMenu in the position where the Mouse is (and also 
/// not the insertion point) 
internal  class MemberPopupMenuItem:ToolStripMenuItem {

   /// the action is needed to determine the item's
   /// visibility and enabled-state
   public MemberPopupMenuItem (CBMenuAction action, SelectionAccessor accessor)
                               : base(action.MenuText, action.Icon  )
   {
      this.action = action;
      this.GetSelectedElement = accessor;

      // The selection is read when the click happens, not when the item is built.
      Click += new EventHandler(   delegate(Object sender, EventArgs e){
         this.Invoke();
      } );
   }

   public  void Invoke()
   {
     SciElement e = this.GetSelectedElement();
     action.Invoke(e);
   }

   public override Boolean Enabled
   {
      // Recomputed from the current selection on every read.
      get { return action.IsEnabled(this.GetSelectedElement());  }
   }

   /// we need to encapsulate all the "visible and not projectless"-stuff
   public Boolean IsActionVisible
   {
       get { return action.IsVisible(this.GetSelectedElement()); }
   }

   private CBMenuAction action;
   private SelectionAccessor GetSelectedElement;

   
   /// where do we put the separator before this MenuItem?
   private ToolStripItem burden;

   public Boolean SeparatorBeforeVisible
   {
       // Does nothing when no separator has been assigned.
       set {   if ( burden != null )  burden.Visible = value;  }
   }

   internal void setBurden(ToolStripItem burden)
   {
      this.burden = burden;
   }
  }
}
