/*
 * A main-menu entry for one refactoring, created once for each refactoring the manager lists. The
 * entry is shown only when the active document's project is in the IDE group and its language
 * allows the entry. It is enabled when the license allows it and either a text editor is active or
 * the refactoring's action is enabled for the current context. PostApply performs the refactoring
 * after checking that context again.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
    public class StaticRefactoringAction : AbstractAction
    {
        private IRefactoring refactoring;

        public StaticRefactoringAction(IRefactoring refactoring, int priority)
        {
            this.refactoring = refactoring;
            Initialize(CreateInitializer(priority));
        }

        private ActionInitializer CreateInitializer(int priority)
        {
            // The label comes from the refactoring's action for a null context, so it doesn't
            // depend on the selection.
            com.elrevia.refactoring.api.IAction action = refactoring.getAction(null);
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(
            RefactoringActionsIDs.REFACTORING_MENU_GROUP, priority);
            uiDescriptor.SetUIResourceText(ActionUIResource.Text, action.Text, null);
            // For the id Rename, the action id becomes "$refactoring.tools.Rename".
            String actionID = RefactoringActionsIDs.STATIC_REFACTORING_ID_PREFIX + refactoring.Id;
            ActionInitializer initializer = new ActionInitializer(actionID, uiDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MainMenu);
            return initializer;
        }

        /// <summary>
        /// Hides the entry for any "cpp" project. It also hides ChangeParameters and ExtractMethod
        /// from the main menu for "delphi" projects.
        /// </summary>
        private bool Invisible(string id, string language, ActionUseArea useArea )
        {
            if ("cpp".Equals(language))
                return true;

            return (id.Equals("ChangeParameters") || id.Equals("ExtractMethod")) &&
                (useArea == ActionUseArea.MainMenu && language.Equals("delphi"));
        }

        public override bool IsApplicable(IActionContext objContext)
        {
            // Without a project for the active document, the entry is hidden. The first IDE
            // project with a matching name decides visibility, and if no project matches, the
            // entry is hidden.
            String projectName = IdeService.Instance.GetActiveDocumentProjectName();
            if (projectName != null) {
                IIdeProjectEnumerator projects = ProjectManagerAccess.Instance.IdeGroup.ProjectEnumerator;
                while (projects.MoveNext()) {
                    if (projects.CurrentProject.Name.Equals(projectName))
                        return !Invisible(refactoring.Id, projects.CurrentProject.Language, objContext.UseArea);
                }
            }
            return false;
        }

        public override bool CanApply(IActionContext objContext)
        {
            // Any exception while checking leaves the entry disabled instead of failing the menu.
            try {
                if (!ActionUtils.checkLicence()) {
                    return false;
                }
                // An active text editor enables the entry without building a context; checkContext
                // in DoApply later checks the file's language.
                if (IdeService.Instance.IsTextEditorActive()) {
                    return true;
                }
                RefactoringInvocationContext context = ActionUtils.getRefactoringInvocationContext();
                if (context != null) {
                    com.elrevia.refactoring.api.IAction action = refactoring.getAction(context);
                    return (action.Enabled && ActionUtils.checkLicence());
                }
            }
            catch (Exception) {
            }
            return false;
        }

        public override bool Apply(IActionContext objContext)
        {
            return false;
        }

        public override void PostApply(IActionContext objContext)
        {
            try {
                DoApply(objContext);
            }catch(Exception e){
                Logger.getLogger().severe(
						new Exception("PostApply", e));
            }
        }

        /// <summary>
        /// Rebuilds the context when the action runs rather than reusing the one from CanApply.
        /// checkContext reports a rejected context itself.
        /// </summary>
        private void DoApply(IActionContext objContext)
        {
            RefactoringInvocationContext context = ActionUtils.getRefactoringInvocationContext();
            if (ActionUtils.checkContext(context, refactoring)) {
                com.elrevia.refactoring.api.IAction action = refactoring.getAction(context);
                // With an editor active, the refactoring runs even when its action reports
                // disabled, which matches CanApply.
                if (action.Enabled || IdeService.Instance.IsTextEditorActive()) {
                    // A RefactoringException is shown only when it asks to be reported, and other
                    // failures are logged. PostApply logs anything that escapes the earlier steps.
                    try {
                        action.actionPerformed();
                    }
                    catch (RefactoringException re) {
                        if (re.doesNeedReport()) {
                            UiUtils.messageBox(re.Message,
                                ActionUtils.getDefaultErrorCaption(), MBType.ERROR);
                        }
                    }
                    catch (Exception e) {
                        Logger.getLogger().severe(
                            new Exception("DoApply", e));
                    }
                }
            }
        }
    }
}
