/*
 * Renames a note and labels the action according to where it is used. In the diagram area it is
 * labelled as editing the note's text; elsewhere it is labelled as renaming. The four fields are
 * resource keys, resolved through the caller's resource provider.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	internal class NoteRenameAction : RenameAction
	{
		private static readonly string EDIT_TEXT = "rename_note.edit_text";
		private static readonly string RENAME = "rename_note.rename";
		private static readonly string DESCRIPTION_EDIT_TEXT = "action_description.note.edit_text";
		private static readonly string DESCRIPTION_RENAME = "action_description.note.rename";

		public NoteRenameAction( ActionInitializer initializer )
			: base( initializer )
		{
		}

		public override IActionUIDescriptor GetUIDescriptor( IActionContext context )
		{
			IActionUIDescriptor baseDescr = base.GetUIDescriptor(context);
			// Captions are replaced only when the base descriptor is an ActionUIDescriptor; any
			// other descriptor is returned unchanged. Since descr and baseDescr are the same
			// object, the new captions show in the returned value.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor descr = baseDescr as Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor;

			if (descr != null)
			{
				IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();

				if (context.UseArea == ActionUseArea.DiagramArea)
				{
					descr.SetUIResourceText(ActionUIResource.CHECK_BOX_TEXT, EDIT_TEXT, resProvider);
					descr.SetUIResourceText(ActionUIResource.DESCRIPTION, DESCRIPTION_EDIT_TEXT, resProvider);
				}
				else
				{
					descr.SetUIResourceText(ActionUIResource.CHECK_BOX_TEXT, RENAME, resProvider);
					descr.SetUIResourceText(ActionUIResource.DESCRIPTION, DESCRIPTION_RENAME, resProvider);
				}
			}

			return baseDescr;
		}
	}
}
