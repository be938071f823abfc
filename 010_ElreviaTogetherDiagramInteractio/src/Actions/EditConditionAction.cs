/*
 * Opens the in-place editor on the selected diagram element unless the element is read-only. Apply
 * does nothing and reports success, and the editor is shown afterwards in PostApply.
 */
using System;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using static Elrevia.Together.OpenAPI3.Actions.ActionsAccess;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramInteraction.Util;


namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Action for creating edit condition dialog
    /// </summary>
    internal class EditConditionAction : BaseDiagramAction
    {
        public EditConditionAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }

        #region action processing
        /// <summary>
        /// Only the exact text True in $ReadOnly blocks the action, so any other value counts as
        /// writable; a null subject also disables it.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            // can notbe applied to read-only models
            Element subject = context.Subject;
            return subject != null && !bool.TrueString.Equals( subject.getPropertyValue("$ReadOnly") );
        }

        public override bool Apply(IActionContext objContext)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
	        Element subject = context.Subject;
	        if (subject != null)
            {
	            Element diagram = context.Diagram;
		        diagram.getUniqueName().getID();
	            subject.getUniqueName().getID();
				// The subject is cast with as, so a subject that is not a Reference reaches the
				// editor manager as null.
				DiagramDrawingManagerAccess.Manager.InplaceEditorManager.ShowInplaceEditor(subject as Reference);
	        }
        }
        #endregion
    }
}
