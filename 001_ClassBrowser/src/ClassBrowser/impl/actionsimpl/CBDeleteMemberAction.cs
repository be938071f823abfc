/*
 * Deletes a member once the user confirms its name in a dialog, then fires the model change event.
 * The entry shows only for members and is enabled only for writable ones. Order -40 puts it at
 * position 40 behind a separator.
 */
using System;
using ClassBrowser.impl.actions;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using ClassBrowser.impl.actionsimpl.dialogs;
using System.Windows.Forms;
using ClassBrowser.impl.view;

namespace ClassBrowser.impl.actionsimpl {
	/// <summary>
	/// Action that asks for confirmation and deletes the selected member.
	/// </summary>
	internal class CBDeleteMemberAction: CBMenuAction {
		public CBDeleteMemberAction()
				: base("image_menuitem_delete_member", "text_menuitem_delete_member", -40) {
		}

		public override void Invoke(SciElement context) {
			DialogResult userDecision = new DeleteConfirmationDialog(context.Name).ShowDialog();
			if (userDecision == DialogResult.OK) {
				context.Delete();
				SciModelAccess.Model.FireChangeEvent();
			}
		}

		public override bool IsEnabled(SciElement context) {
			return context != null && !context.ReadOnly && TVUtil.isMember(context);
		}

		public override bool IsVisible(SciElement context) {
			return TVUtil.isMember(context);
		}
	}
}
