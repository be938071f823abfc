/*
 * Wraps one refactoring-service action, built for the current selection, as an item of the IDE
 * menu. Its enabled state is read once, at construction. The work runs in PostApply, while Apply
 * only returns false.
 */
using System;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
	internal class DynamicRefactoringAction : AbstractAction
	{
		private com.elrevia.refactoring.api.IAction action;
        private bool enabled;

		public DynamicRefactoringAction(AbstractAction.ActionInitializer initializer, com.elrevia.refactoring.api.IAction action)
            : base(initializer)
		{
            this.action = action;
            // Enabled is copied into the field now, so a later change in the wrapped action
            // doesn't reach CanApply.
            enabled = action.Enabled;
		}

		public override bool CanApply(Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
		{
            return enabled && ActionUtils.checkLicence();
		}

		public override bool IsApplicable(Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
		{
			return true;
		}

		public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
		{
            return false;
		}

        public override void PostApply(IActionContext objContext)
        {
            DoApply(objContext);
        }

		/// <summary>
		/// A RefactoringException is shown only when it asks to be reported; any other exception is
		/// logged, so nothing propagates out of PostApply.
		/// </summary>
		private void DoApply(IActionContext objContext)
		{
			try {
                action.actionPerformed();
			}
			catch (RefactoringException re) {
				if (re.doesNeedReport()) {
					UiUtils.messageBox(re.Message,
								ActionUtils.getDefaultErrorCaption(), MBType.ERROR);
				}
			}
			catch (Exception re) {
                Logger.getLogger().severe(re);
			}
		}
	}
}
