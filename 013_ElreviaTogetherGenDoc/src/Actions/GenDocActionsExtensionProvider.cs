/*
 * Registers one documentation action and the menu group it belongs to. The action's descriptor
 * places it in "$gen_doc_group", with menu text and image taken from the provider's resources. Its
 * initializer restricts it to the browser and the diagram editors, and to a fixed list of subject
 * kinds.
 */
#region Using directives

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

#endregion

namespace Elrevia.Together.GenDoc.Actions
{
    class GenDocActionsExtensionProvider : ActionExtensionProvider
    {

        public GenDocActionsExtensionProvider(string group) : base(group)
        {
            AddAction(CreateGenerateDocumentationAction());
            // This is the same group id that the action's ActionUIDescriptor names, so the action
            // lands in this group.
            AddActionGroup(new ActionGroup("$gen_doc_group", 10, "$export"));
        }

        private IAction CreateGenerateDocumentationAction()
        {
            ActionUIDescriptor uiDescriptor =  new ActionUIDescriptor("$gen_doc_group", 1);
            uiDescriptor.SetUIResourceText(ActionUIResource.MenuText, "menu_text_generate_documentation", ResProvider);
            uiDescriptor.SetUIResourceImage(ActionUIResource.CompositeMenuText, "mn_gendoc", ResProvider);

            // The action id and the descriptor travel together in the initializer, which
            // GenDocAction passes to its base.
            AbstractAction.ActionInitializer ai = new AbstractAction.ActionInitializer("$generate_documentation", uiDescriptor);
            // The action is offered in the model browser and in both active and inactive diagram
            // editors.
            ai.UseAreas.Add(ActionUseArea.Browser);
            ai.UseAreas.Add(ActionUseArea.DiagramActiveEditor);
            ai.UseAreas.Add(ActionUseArea.DiagramInactiveEditor);

			// setting the elements this action can work on
			ai.Subjects.Add("Project");

			// Most kinds are listed in two or more spellings (plain, rc:-prefixed,
			// rc:design:-prefixed or with a 20 suffix), and each spelling is added separately.
			ai.Subjects.Add("rc:Namespace");
			ai.Subjects.Add("rc:design:Namespace");
			ai.Subjects.Add("rc:design:Namespace20");

			ai.Subjects.Add("Class Diagram");
			ai.Subjects.Add("Package Diagram");
			ai.Subjects.Add("rc:Design Class Diagram");
			ai.Subjects.Add("rc:Design Class Diagram 20");
			ai.Subjects.Add("rc:Design Package Diagram");
			ai.Subjects.Add("rc:Design Package Diagram 20");

			ai.Subjects.Add("Activity Diagram");
			ai.Subjects.Add("ActivityDiagram20");

			ai.Subjects.Add("rc:Collaboration Diagram");
			ai.Subjects.Add("CommunicationDiagram20");

			ai.Subjects.Add("Component Diagram");
			ai.Subjects.Add("ComponentDiagram20");

			ai.Subjects.Add("CompositeStructureDiagram20");

			ai.Subjects.Add("Deployment Diagram");
			ai.Subjects.Add("DeploymentDiagram20");

			ai.Subjects.Add("rc:Sequence Diagram");
			ai.Subjects.Add("SequenceDiagram20");

			ai.Subjects.Add("State Diagram");
			ai.Subjects.Add("StateDiagram20");

			ai.Subjects.Add("Use Case Diagram");
			ai.Subjects.Add("UseCaseDiagram20");

            // The subject and use-area lists are fixed here; the returned action holds them
            // through its initializer.
            return new GenDocAction(ai);
        }

    }
}
