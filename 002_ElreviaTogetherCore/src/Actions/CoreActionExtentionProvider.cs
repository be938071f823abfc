/*
 * Adds a main-menu action that finds the code element at the caret in the active editor, selects
 * its model node in the model view tree and shows the model explorer. The provider's constructor
 * registers an action group and builds the action once. CanApply enables the action only when the
 * active document's project is found by the SCI helper and supported by the project manager. Apply
 * returns true without doing any work, and the lookup and selection run in PostApply.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.Core.Actions
{
    public class CoreActionExtentionProvider : ActionExtensionProvider
    {
        /// <summary>
        /// The group is registered before the action is added, and the action names
        /// "$ide_sce_group" as its UI group.
        /// </summary>
        public CoreActionExtentionProvider(string group)
            : base(group)
        {
            RegisterActionGroup();
            this.AddAction(CreateSynchronizeModelViewAction());
        }

        private void RegisterActionGroup()
        {
            this.AddActionGroup(new ActionGroup("$ide_global_group", 101));
        }

        private IAction CreateSynchronizeModelViewAction()
        {
            ActionUIDescriptor uiDesc = new ActionUIDescriptor("$ide_sce_group", 10);
            uiDesc.SetUIResourceText(ActionUIResource.NAME, "menu_text_synchronize_model_view", ResProvider);
            // "$synchronize_model_view" is the action's identifier, and the descriptor puts its
            // localized menu text from ResProvider in the main menu.
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$synchronize_model_view", uiDesc);
            initializer.UseAreas.Add(ActionUseArea.MAIN_MENU);
            //Initializes the language where the action can be executed
            initializer.Language = "delphi";
            initializer.Language = "csharp";
            initializer.Language = "design";
            initializer.Language = "msil";
            return new SynchronizeModelViewAction(initializer);
        }
    }

    class SynchronizeModelViewAction : AbstractAction
    {

        public SynchronizeModelViewAction(ActionInitializer initializer)
            : base(initializer)
        {

        }

        /// <summary>
        /// Applicability always holds, so whether the action is enabled is decided by CanApply
        /// alone.
        /// </summary>
        public override bool IsApplicable(IActionContext objContext)
        {
            return true;
        }

        public override bool Apply(IActionContext context)
        {
            return true;
        }


        public override void PostApply(IActionContext context)
        {
            // Every exception in the lookup chain is swallowed, so the action ends without
            // reporting an error; a failure after SetSelection leaves the selection changed.
            try
            {
                //synchronize the external changes
                ModelAccess.getInstance().synchronizeExternalChanges();

                // PostApply repeats the project lookup from CanApply, because the state may differ
                // by the time the action runs.
                String projectName = IdeService.Instance.GetActiveDocumentProjectName();
                SciProject sciProject = SciHelperAccess.SciHelper.FindSciProject(projectName, false);
                if (sciProject != null && IdeCoreAccess.ProjectManager.IsSupported(projectName))
                {
                    IIdeSourceCodeEditor editor = IdeCoreAccess.IdeSourceCodeEditor;
                    SciFile sciFile = sciProject.FindFile(editor.GetActiveDocumentFullName());
                    // The absolute character offset of the selection is used to find the object
                    // directly under the package, such as a class, that contains the caret.
                    int activeCarotOffset = editor.GetActiveDocumentSelectionAbsoluteCharOffset();
                    SciObject curSciObj = sciFile.ObjectAtPosition(SciObjectAtPositionLevel.IMMEDIATE_CHILDREN_OF_PACKAGE, activeCarotOffset);
                    if (curSciObj != null)
                    {
                        // A class part is replaced by its whole class, so that the lookup finds
                        // the class's model node and not the part's.
                        if (curSciObj is SciClassPart)
                        {
                            curSciObj = (curSciObj as SciClassPart).CorrespondingClass;
                        }
                        Element modelElement = SciHelperAccess.SciHelper.FindModelNode(curSciObj);
                        if (modelElement != null)
                        {
                            // The model view selects by the numeric ID of the element's unique
                            // name, not by the element object.
                            int elementId = modelElement.getUniqueName().getID();
                            ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(elementId);
                            IdeService.Instance.ShowModelExplorer(true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike PostApply, this checks the SCI helper for null, so a missing helper disables the
        /// action instead of throwing.
        /// </summary>
        public override bool CanApply(IActionContext objContext)
        {
            String projectName = IdeService.Instance.GetActiveDocumentProjectName();
            SciProject sciProject = null;

            if (SciHelperAccess.SciHelper != null)
            {
                sciProject = SciHelperAccess.SciHelper.FindSciProject(projectName, false);
            }

            return (sciProject != null) && IdeCoreAccess.ProjectManager.IsSupported(projectName);
        }

    }
}
