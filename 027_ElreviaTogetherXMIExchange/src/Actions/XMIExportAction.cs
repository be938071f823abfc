using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.XMIExchange.Wizards;

namespace Elrevia.Together.XMIExchange.Actions
{
	/// <summary>
	/// Action which is used for invoke XMI Export Project dialog.
	/// </summary>
    class XMIExportAction : AbstractAction
    {
	    /// <summary>
	    /// Constructor.
	    /// </summary>
        public XMIExportAction(ActionInitializer objInitializer)
            : base(objInitializer)
        {
        }

		/// <summary>
		/// Test whether the action is enabled on the given context.
		/// </summary>
		public override bool IsApplicable(IActionContext objContext)
        {
            // When no enclosing Project can be found, the action is hidden rather than shown
            // disabled.
            Entity project = getProject(objContext);
            if(project == null)
                return false;
            // Library projects and projects that do not use the uml15 profile are excluded even
            // when the base test passes.
            return (base.IsApplicable(objContext)
                && !LibraryUtils.IsLibraryElement(project)
                && isImplementedFor(project));
        }

        /// <summary>
        /// Tests whether the action can be applied on the given context.
        /// </summary>
        public override bool CanApply(IActionContext objContext)
        {
            bool result = false;
            // The licence check is made first. The base CanApply runs only when the feature is
            // allowed and the project uses uml15, and result stays false otherwise.
            if(LicenseManagerAccess.LicenseManager.IsFeatureAllowed(
                "license.export.xmi")
                && isImplementedFor(getProject(objContext)))
                result = base.CanApply(objContext);
            return result;
        }

		/// <summary>
		/// Applies the action on the given context (aka performs the action).
		/// Any changes to the model are done within the method. 
		/// Any UI operations are done after the commands are executed (PostApply()).
		/// </summary>
        public override bool Apply(IActionContext objContext)
        {
            // Nothing changes the model here. The whole export runs from PostApply after the
            // dialog.
            return true;
        }

		/// <summary>
		/// Performs the UI part of the action after it has been applied
		/// successfully on the given context.
		/// </summary>
        public override void PostApply(IActionContext objContext)
        {
            // CanApply is checked again because the licence or the profile may have changed since
            // the menu was built.
            if(!CanApply(objContext))
                return;
            Entity project = getProject(objContext);
            if(project != null)
            {
                // Unlike import, this dialog is shown without an owner window.
                XMIExportDialog dialog = new XMIExportDialog(project);
                if(dialog.ShowDialog() == DialogResult.OK)
                {
                    // The command is executed only when the user confirms with OK. Cancel leaves
                    // nothing to undo.
                    CommandProcessorAccess.CommandProcessor.ExecuteCommand(new XMIExportCommand());
                }
            }
        }

        /// <summary>
        /// Returns the project the object in the context belongs to.
        /// </summary>
        private Entity getProject(IActionContext objContext)
        {
            // When the subject does not resolve to an entity, the result is null, and callers
            // treat that as "not applicable".
            Entity entity = ModelSearchHelper.GetEntity(objContext.Subject);
            if(entity != null)
                return ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            return null;
        }

        private bool isImplementedFor(Entity project)
        {
            // A null project or any entity whose metaclass is not "Project" counts as unsupported.
            if(project != null && "Project".Equals(project.getUniqueName().getMetaclass()))
            {
                string profile = ProjectUtils.GetProfile(project);
                // Only the exact profile string "uml15" is accepted. Any other profile, or null,
                // disables the action.
                if("uml15".Equals(profile))
                    return true;
            }
            return false;
        }
    }
}
