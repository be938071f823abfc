/*
 * Shows a model support dialog and, when it is confirmed with OK, passes the chosen projects to
 * the project manager to update their support.
 */
using System.Collections.Specialized;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.IDEInterop;
using System.Windows.Forms;

namespace Elrevia.Studio.Together.Impl.Project
{
    internal class ModelSupportDialogAction : AbstractAction
    {
        public ModelSupportDialogAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        /// <summary>
        /// Reports success without doing any work; the dialog is shown in PostApply.
        /// </summary>
        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            MdlSupportDlg mdlSupportDlg = new MdlSupportDlg();

            // The IDE main window owns the dialog; any result other than OK leaves project support
            // unchanged.
            if (mdlSupportDlg.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
            {
                StringCollection projects = mdlSupportDlg.SupportedProjects;
                ProjectManagerAccess.Instance.UpdateProjectsSupport(projects);
            }
        }

        public override bool IsApplicable(IActionContext context)
        {
            // A non-null subject is cast to PropertyMap, and one carrying "$libraryImport" hides
            // this action.
            if ((object) context.Subject != null &&
                ((PropertyMap) context.Subject).hasProperty("$libraryImport"))
            {
                return false;
            }

            // Otherwise the action is offered only while the IDE group holds at least one project.
            return IdeCoreAccess.ProjectManager.IdeGroup.ProjectCount > 0;
        }
    }
}
