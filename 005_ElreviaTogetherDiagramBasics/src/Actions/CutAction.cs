/*
 * Cuts the selected elements to the model clipboard, reusing CopyAction.GetSubjects so links are
 * left out exactly as for copying. It adds a read-only check over every collected element before
 * asking the clipboard, and, like the copy action, does the clipboard work in PostApply.
 */
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions {
    internal class CutAction : CopyAction {
        public CutAction(ActionInitializer initializer) : base(initializer) {}

        public override bool IsApplicable(IActionContext context) {
            Entity entity = ModelSearchHelper.GetEntity(context.Subject);
            if (IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
                return false;
            return base.IsApplicable(context);
        }

        public override bool CanApply(IActionContext context) {
            bool canApply = false;

            Element[] elements = GetSubjects(context);
            bool elementIsReadOnly = false;
            // A single element whose $ReadOnly value equals bool.TrueString blocks the whole cut,
            // and CanCut is then never asked.
            for (int i = 0; i < elements.Length; i ++){
        	    if (bool.TrueString.Equals(elements[i].getPropertyValue("$ReadOnly"))){
        	 	    elementIsReadOnly = true;
        	 	    break;
        	    }
            }
            if (!elementIsReadOnly)
                canApply = ModelAccess.getInstance().getModelClipboard().CanCut(elements);
            return canApply;
        }

        public override bool Apply(IActionContext context) {
            return true;
        }

        public override void PostApply(IActionContext context) {
            Element[] elements = GetSubjects(context);
            ModelAccess.getInstance().getModelClipboard().Cut(elements);
        }
    }
}
