using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions {
    /// <summary>
    /// Lets the user pick one of the create-diagram actions offered for the subject in the new
    /// diagram dialog area, and runs it on the subject. The created diagram is put on the context
    /// as "$result".
    /// </summary>
    public class AddNewDiagramAction : BaseDiagramAction {
        public AddNewDiagramAction(AbstractAction.ActionInitializer initializer)
            : base(initializer) {
        }

        public override void PostApply(IActionContext context) {
            IActionContext diagramContext = CreateDiagramContext(context);
            IList actions = GetCreateDiagramActions(diagramContext);
            if (actions.Count == 0) {
                return;
            }
            IAction action = ChooseAction(actions, diagramContext);
            if (action != null) {
                ActionsUtil.ExecuteUndoableAction(action, diagramContext);
                ActionsAccess.ContextCreator.AddContextParameter(context, "$result", diagramContext.GetParameter("$result"));
            }
        }

        /// <summary>
        /// Whether the new diagram's reference takes the location the user pointed at.
        /// </summary>
        protected virtual bool NeedSetLocation(IActionContext context) {
            return true;
        }

        private IActionContext CreateDiagramContext(IActionContext context) {
            // A diagram stands for its owner, where the create-diagram actions are offered.
            Element subject = context.Subject is ReferenceCollection ? context.Subject.getParent() : context.Subject;
            IActionContext diagramContext = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.InNewDiagramDialog, subject);
            Hashtable parameters = new Hashtable();
            parameters["$diagram"] = context.Diagram;
            parameters["$diagramRegistrationClass"] = context.DiagramRegistrationClass;
            parameters["$bounds"] = NeedSetLocation(context) ? context.GetParameter("$bounds") : null;
            ActionsAccess.ContextCreator.AddContextParameters(diagramContext, parameters);
            return diagramContext;
        }

        private static IList GetCreateDiagramActions(IActionContext context) {
            ArrayList result = new ArrayList();
            foreach (IAction action in ActionsAccess.ActionRegistry.GetActions(context)) {
                if (action is ICreateDiagramAction && action.IsApplicable(context) && action.CanApply(context)) {
                    result.Add(action);
                }
            }
            return result;
        }

        private static IAction ChooseAction(IList actions, IActionContext context) {
            using (Form form = new Form()) {
                form.Text = "New Diagram";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(300, 260);

                ListBox list = new ListBox();
                list.Location = new Point(12, 12);
                list.Size = new Size(276, 200);
                foreach (IAction action in actions) {
                    IActionUIDescriptor descriptor = action.GetUIDescriptor(context);
                    string text = (descriptor != null) ? descriptor.GetUIResourceText(ActionUIResource.MENU) : null;
                    list.Items.Add(text != null ? text : action.Id);
                }
                list.SelectedIndex = 0;

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(132, 226);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Location = new Point(213, 226);
                list.DoubleClick += delegate { form.DialogResult = DialogResult.OK; };

                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK && list.SelectedIndex >= 0) {
                    return (IAction) actions[list.SelectedIndex];
                }
            }
            return null;
        }
    }
}
