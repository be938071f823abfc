using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Utils;
using ClassBrowser.impl.actions;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace ClassBrowser.impl.actionsimpl {
	/// <summary>
	/// ActionListener that upon double click opens a editor with the cursor placed 
	/// at the declaration of the current node.
	/// </summary>
	internal class CBGotoDeclaration: CBMenuAction {
		public CBGotoDeclaration()
				: base("image_menuitem_goto_declaration", 
					 "text_menuitem_goto_declaration", -100) {
		}

		/// <summary>
		/// The cast assumes every element reaching here is also a SciObject.
		/// </summary>
		public override void Invoke(SciElement context) {
			IdeService.Instance.OpenSourceFile((SciObject)context);
		}

		/// <summary>
		/// Namespaces have no single source location to open, so they are excluded.
		/// </summary>
		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) && context.Kind != SciElementKind.SCI_NAMESPACE;
		}

		/// <summary>
		/// Marks this as the plain double-click action of the browser.
		/// </summary>
		public override bool IsDoubleClick() {
			return true;
		}
	}
}
