/*
 * Registers the QA commands under the "$qa_dialog" group: an audit and a metrics AuditAction, the
 * audit view command and the saved-audit loader.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.QAui.Actions
{
    public class QaActionExtensionProvider : ActionExtensionProvider
    {
        public const string QA_GROUP = "$qa_dialog";

        internal QaActionExtensionProvider(string group) : base(group)
        {
            base.AddActionGroup(new ActionGroup(QA_GROUP, 47));
            base.AddAction(new AuditAction(true));
            base.AddAction(new AuditAction(false));
            base.AddAction(new ShowViewAction());
            base.AddAction(new ShowAudits());
        }
    }

}
