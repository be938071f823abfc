/*
 * Supplies the rename action for constraints with its own menu text. It reuses the descriptor
 * built by the base rename action and replaces only its UI text. One resource key is used when the
 * action is shown in the editor and another key is used in every other use area.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    internal class ConstraintRenameAction : RenameAction
    {
        private static readonly string EDIT_TEXT = "rename_constraint.edit_text";
        private static readonly string RENAME = "rename_constraint.rename";

        public ConstraintRenameAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        #region IUIDescriptor Members
        public override IActionUIDescriptor GetUIDescriptor(IActionContext context)
        {
            // If the base returns a descriptor of another type, the cast gives null, the text is
            // not set, and null is returned.
            ActionUIDescriptor uiDescriptor = base.GetUIDescriptor(context) as ActionUIDescriptor;
            if (uiDescriptor != null)
            {
                IResProvider resManager = ResourcesAccess.ResManager.CallerResourceProvider();
                if (context.UseArea == ActionUseArea.Editor)
                {
                    uiDescriptor.SetUIResourceText(ActionUIResource.UITEXT, EDIT_TEXT, resManager);
                }
                else
                {
                    uiDescriptor.SetUIResourceText(ActionUIResource.UITEXT, RENAME, resManager);
                }
            }
            return uiDescriptor;
        }
        #endregion
    }
}
