using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using System.Windows.Forms;

namespace Elrevia.Together.ModelView.Actions
{
    /// <summary>
    /// Apply must run before PostApply, because PostApply reselects the project by the name Apply
    /// stored. PostApply first asks the user to confirm a non-undoable operation. It then reloads
    /// the project found by name, clears the tree selection, and scans the top-level model entities
    /// for the stored name. On a match it selects that entity and activates its selection context.
    /// Only one subject is handled at a time, and library elements and design projects are
    /// excluded.
    /// </summary>
    internal class ReloadProjectAction : AbstractAction
    {
        /// <summary>
        /// Written by Apply and read by PostApply; it keeps its previous value when the subject is
        /// not an Entity.
        /// </summary>
        private string myProjectToReselect;

        public ReloadProjectAction(AbstractAction.ActionInitializer initializer):
            base(initializer)
        {
        }

        public override bool CanProcessSeveralSubjects
        {
            get { return false; }
        }

        public override bool IsApplicable(IActionContext objContext)
        {
            bool isApplicable = false;

            // Standard applicability check
            if (base.IsApplicable(objContext))
            {
                isApplicable = !LibraryUtils.IsLibraryElement(objContext.Subject) &&
                               !ProjectUtils.IsDesignProject(objContext.Subject);
            }

            return isApplicable;
        }

        public override bool Apply(IActionContext context)
        {
            Entity entity = context.Subject as Entity;
            if (entity != null)
            {
                // Read here, before PostApply reloads the project, so the name is taken from the
                // entity as it was before the reload.
                myProjectToReselect = entity.getPropertyValue("$name");
            }
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            string message = ResourcesAccess.ResManager.CoreResourceProvider().
                                                GetString("Alert.NotUndoabeOperation.Text");
            string caption = ResourcesAccess.ResManager.CoreResourceProvider().
                                                GetString("Alert.NotUndoabeOperation.Caption");
            // Cancel skips everything, leaving the project and the tree selection unchanged.
            if (MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                Entity subject = ModelSearchHelper.GetEntity(context.Subject);
                if (subject != null)
                {
                    string name = subject.getPropertyValue("$name");
                    // Looked up by name in the supported group; an unknown name means nothing is
                    // reloaded.
                    IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(name);
                    if (project != null)
                    {
                        ProjectManagerAccess.Instance.ReloadProject(project);
                        // Cleared before the search, so if no child matches the stored name the
                        // tree is left with nothing selected.
                        ModelViewAccess.GetInstance().ModelViewTree.Selection.ClearSelection();
                        var childs = ModelAccess.getInstance().childEntities();
                        while (childs.hasMoreElements())
                        {
                            Entity child = childs.next();
                            // String value comparison; the first match wins and the method
                            // returns, so later children with the same name are ignored.
                            if (child.getPropertyValue("$name") == myProjectToReselect)
                            {
                                // Selection is set by the child's unique-name ID, then the context
                                // is fired through a cast to the concrete ModelTree.
                                int uid = child.getUniqueName().getID();
                                ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(uid);
                                ((ModelTree)ModelViewAccess.GetInstance().ModelViewTree).SelectionContext.FireContextActivated();
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
