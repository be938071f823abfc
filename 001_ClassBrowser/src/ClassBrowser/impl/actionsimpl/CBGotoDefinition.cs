/*
 * Opens the editor at a member's definition, from the menu or by shift-double-click. Invoke casts
 * the element to a member and does nothing when it has no definition.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Utils;
using ClassBrowser.impl.actions;
using System.Windows.Forms;
using ClassBrowser.impl.view;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace ClassBrowser.impl.actionsimpl {
	/// <summary>
	/// ActionListener that upon shift-double click opens a editor with the cursor placed 
	/// at the definition of the current node.
	/// </summary>
	internal class CBGotoDefinition: CBMenuAction {
		public CBGotoDefinition()
				: base("image_menuitem_goto_definition", "text_menuitem_goto_definition", 110) {
		}
				
		public override void Invoke(SciElement context) {
			SciMemberDefinition definition = ((SciMember)context).Definition;
			if (definition != null) {
				IdeService.Instance.OpenSourceFile((SciObject)definition);
			}
		}
		
		/// <summary>
		/// Methods are always enabled, while fields and properties are enabled only when their
		/// Definition is non-null.
		/// </summary>
		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context)
				&& TVUtil.isMember(context)
				&& (context.Kind != SciElementKind.SCI_FIELD && context.Kind != SciElementKind.SCI_PROPERTY || ((SciMember)context).Definition != null);
		}

		/// <summary>
		/// With no selection the entry stays visible, and properties hide it.
		/// </summary>
		public override bool IsVisible(SciElement context) {
			if (context == null)
				return true;
			return context.Kind != SciElementKind.SCI_PROPERTY;
		}

		public override bool IsShiftDoubleClick() {
			return true;
		}
	}
}
