/*
 * Context actions on message links that assign an operation to the link. OperationAssignmentAction
 * holds the shared checks: the action is offered only when a diagram exists and the link has an
 * instantiated class, and it runs only on a subject not marked read-only. ChooseOperationAction
 * opens ChooseOperationDlg on that class and stores the picked operation's unique ID in the link's
 * @OperationId property.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Action for assigning operation to anonymous messages.
    /// </summary>
    abstract class OperationAssignmentAction : BaseDiagramAction
    {
        public OperationAssignmentAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool IsApplicable(IActionContext context)
        {
            bool applicable = false;
            // The base check comes first; the instantiated-class lookup runs only after it passes
            // and only with both a diagram and a subject.
            if (base.StandardIsApplicable(context))
            {
                ReferenceCollection root = context.Diagram;
                if (root != null)
                {
                    Entity subject = GetRealSubject(context);
                    if (subject != null)
                    {
                        Entity instantiatedClass =
                            ActionUtil.GetInstantiatedClassForMessageLink(subject);
                        applicable = instantiatedClass != null;
                    }
                }
            }
            return applicable;
        }

        public override  bool CanApply(IActionContext context)
        {
            bool applicable = false;
            Entity subject = GetRealSubject(context);
            // Example: a $ReadOnly of "True" (Boolean.TrueString) blocks the action; any other
            // value, including null or "true", allows it.
            if ((subject != null)&&
                !(Boolean.TrueString.Equals(subject.getPropertyValue("$ReadOnly"))))
            {
                applicable = true;
            }
            return applicable;
        }
    }

    /// <summary>
    /// Action opens ChooseOperationDlg for binding class's operation for anonimous objects.
    /// </summary>
    class ChooseOperationAction : OperationAssignmentAction
    {
        public ChooseOperationAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool Apply(IActionContext context)
        {
            bool applied = false;
            Entity subject = GetRealSubject(context);
            if (subject != null)
            {
                Entity instantiatedClass = ActionUtil.GetInstantiatedClassForMessageLink(subject);
                // The link's source class is the caller in the dialog; if it is null, only public
                // members and members with an unlisted visibility are offered.
                Entity sourceClass = ActionUtil.GetSourceClassObjectForLink(subject);
                if (instantiatedClass != null)
                {
                    // Preselects the operation the link is currently bound to, if any.
                    Entity selected = ActionUtil.FindBindedOperation(subject);
                    ChooseOperationDlg dlg = new ChooseOperationDlg(instantiatedClass, selected, sourceClass);
                    if (dlg.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
                    {
                        Entity op = dlg.SelectedElement as Entity;
                        if (op != null)
                        {
                            try
                            {
                                // The ID is stored in string form; a VetoException leaves the link
                                // unchanged.
                                subject.setPropertyValue("@OperationId", op.getUniqueName().getID().ToString());
                            }
                            catch (VetoException) { }

                        }
                    }
                }
            }
            // applied is never set to true, so this returns false on every path.
            return applied;
        }
    }
}
