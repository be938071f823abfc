/*
 * Code-editor command that brings forward the message pane holding audit results, offered only
 * while that pane has entries. Every check reads the pane size for the QA manager's audit type,
 * and PostApply activates that same pane.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.QAui.Gate;

namespace Elrevia.Together.QAui.Actions
{
    class ShowViewAction : AbstractAction
    {

        internal ShowViewAction()
        {
            ActionInitializer initializer = this.CreateInitializer();
            this.Initialize(initializer);
        }

        private ActionInitializer CreateInitializer()
        {
            ActionInitializer initializer = new ActionInitializer();

            ActionUIDescriptor uid = new ActionUIDescriptor("$qa_dialog", 40);
            uid.SetUIResourceText(ActionUIResource.DISPLAY_LABEL, QAResources.GetString("dcm_text_show_audit_view"));
            uid.SetUIResourceText(ActionUIResource.DESCRIPTION, QAResources.GetString("action_description_show_audit_view"));

            initializer.UIDescriptor = uid;
            initializer.Id = "$show_audit_view";

            initializer.Kind = ActionKind.FUNCTIONAL;
            initializer.UseAreas.Add(ActionUseArea.IDE);
            return initializer;
        }

        /// <summary>
        /// Does nothing; the pane is activated in PostApply.
        /// </summary>
        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            MessagePaneManager.Instance.ActivatePane(null, QAManagerAccess.Manager.AuditType);
        }

        /// <summary>
        /// IsApplicable and CanApply use the same test and ignore the context, so the command is
        /// both shown and enabled exactly when the audit pane holds at least one entry.
        /// </summary>
        public override bool IsApplicable(IActionContext objContext)
        {
            return MessagePaneManager.Instance.GetSize(QAManagerAccess.Manager.AuditType) > 0;
        }

        public override bool CanApply(IActionContext context)
        {
            return MessagePaneManager.Instance.GetSize(QAManagerAccess.Manager.AuditType) > 0;
        }
    }
}
