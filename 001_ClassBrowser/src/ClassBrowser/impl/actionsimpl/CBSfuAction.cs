/*
 * Menu entry at position 200, behind a separator, that starts a usage search for the selected
 * element. A SciElementWrapper is unwrapped to its inner element first. The entry is disabled for
 * programs and when nothing is selected.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using ClassBrowser.impl.actions;
using ClassBrowser.impl.view;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace ClassBrowser.impl.actionsimpl {
	/// <summary>
	/// Action that searches for usages of the selected element.
	/// </summary>
	internal class CBSfuAction: CBMenuAction {
		public CBSfuAction()
				: base("image_menuitem_sfu", "text_menuitem_sfu", -200) {
		}

		public override void Invoke(SciElement context) {
			SciObject sciObject = context is SciElementWrapper ? ((SciElementWrapper)context).AsSciElement : context;
			IdeService.Instance.SearchForUsages(sciObject);
		}

		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) && context.Kind != SciElementKind.SCI_PROGRAM;
		}
	}
}
