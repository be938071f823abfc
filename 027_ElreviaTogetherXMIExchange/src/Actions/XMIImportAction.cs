using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.XMIExchange.Wizards;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.XMIExchange.Actions
{
	/// <summary>
	/// Action which is used for invoke XMI Import Project dialog.
	/// </summary>
    class XMIImportAction : AbstractAction
    {
	    /// <summary>
	    /// Constructor.
	    /// </summary>
        public XMIImportAction(ActionInitializer objInitializer)
            : base(objInitializer)
        {
        }

		/// <summary>
		/// Test whether the action is enabled on the given context.
		/// </summary>
        public override bool IsApplicable(IActionContext objContext)
        {
            // When no enclosing Project can be found, the import action is hidden.
            Entity project = getProject(objContext);
            if(project == null)
                return false;
            // This uses the same checks as export: no library projects and the uml15 profile only.
            return (base.IsApplicable(objContext)
                && !LibraryUtils.IsLibraryElement(project)
                && isImplementedFor(project));
        }

		/// <summary>
		/// Applies the action on the given context (aka performs the action).
		/// Any changes to the model are done within the method.
		/// Any UI operations are done after the commands are executed (PostApply()).
		/// </summary>
        public override bool Apply(IActionContext objContext)
        {
            // Apply changes nothing. The import happens in PostApply through XMIImportCommand.
            return true;
        }

		/// <summary>
		/// Performs the UI part of the action after it has been applied
		/// successfully on the given context.
		/// </summary>
        public override void PostApply(IActionContext objContext)
        {
            // The licence and profile are checked again before the dialog opens.
            if(!CanApply(objContext))
                return;
            Entity project = getProject(objContext);
            if(project != null)
            {
                XMIImportDialog dialog = new XMIImportDialog(project);
                // The dialog is owned by the IDE main window, so it stays modal on top of that
                // window.
                if(dialog.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
                {
                    // The command runs only after OK, and it rebuilds the model from the chosen
                    // XMI.
                    CommandProcessorAccess.CommandProcessor.ExecuteCommand(new XMIImportCommand());
                }
            }
        }

        /// <summary>
        /// Tests whether the action can be applied on the given context.
        /// </summary>
        public override bool CanApply(IActionContext objContext)
        {
            bool result = false;
            // The import uses its own licence feature, separate from export, so one can be allowed
            // without the other.
            if(LicenseManagerAccess.LicenseManager.IsFeatureAllowed(
                "license.import.xmi")
                && isImplementedFor(getProject(objContext)))
                result = base.CanApply(objContext);
            return result;
        }

        /// <summary>
        /// Returns the project the object in the context belongs to.
        /// </summary>
        private Entity getProject(IActionContext objContext)
        {
            // A subject that does not resolve to an entity yields null.
            Entity entity = ModelSearchHelper.GetEntity(objContext.Subject);
            if(entity != null)
                return ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            return null;
        }

        private bool isImplementedFor(Entity project)
        {
            // A null project is rejected here, so CanApply can pass getProject's result directly.
            if(project != null && "Project".Equals(project.getUniqueName().getMetaclass()))
            {
                string profile = ProjectUtils.GetProfile(project);
                // Only the "uml15" profile enables import.
                if("uml15".Equals(profile))
                    return true;
            }
            return false;
        }
    }
}
