/*
 * Registers the Communication 2.0 diagram's actions under the diagram type id
 * "CommunicationDiagram20". The constructor first adds a message-creation action group and five
 * actions. Each action is built from an ActionInitializer that names where it may appear (browser
 * tree, diagram, workspace, toolbox, palette) and which diagram or element kinds it applies to.
 * The constructor then adds ActionInfo entries that enable shared editing, note, image, navigation
 * and hyperlink actions for the same kinds. The static subject arrays at the end feed those
 * entries; being static, they are filled before the instance constructor runs.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Actions
{
    internal sealed class ActionProvider : BaseActionExtensionProvider
    {
        public ActionProvider(string group) :
            base("CommunicationDiagram20", group)
        {
            RegisterActions();
            RegisterActionInfos();
        }

        private void RegisterActions()
        {

            #region Context menu Actions

            // The group id "$communication.create_message" is also the id of the action built by
            // CreateMessageAction and is passed to CreateLifelineWithLinkAction below, so all
            // three must change together.
            AddActionGroup(new ActionGroup("$communication.create_message",
                                            2111,
                                            true,
                                            ActionProvider.ResProvider.GetString("menu_text_create_message20"),
                                            "$create"));

            AddAction(CreateCommunicationDiagramAction());

            AddAction(CreateLifelineAction());

            AddAction(CreateMessageAction());

            AddAction(CreateLifelineFromToolboxAction());
            // With this argument the lifeline action's id becomes
            // "$communication.create_message$communication.create_lifeline", and its descriptor is
            // placed under the message group.
            AddAction(CreateLifelineWithLinkAction("$communication.create_message"));

            #endregion
        }

        private void RegisterActionInfos()
        {
            // Cut, copy, paste, delete and delete-from-view take their subjects from the static
            // arrays below; delete also covers lifelines and messages, while the others list only
            // the diagram kind.
            AddActionInfo(new ActionInfo("$cut", ActionProvider.SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo("$copy", ActionProvider.SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo("$paste", ActionProvider.SUBJECTS_PASTE, null));
            AddActionInfo(new ActionInfo("$delete", ActionProvider.SUBJECTS_DELETE, null));
            AddActionInfo(new ActionInfo("$delete_from_view", ActionProvider.SUBJECTS_DELETE_FROM_VIEW, null));

            AddActionInfo(new ActionInfo("$paste_shortcut", "CommunicationDiagram20"));

            AddActionInfo(new ActionInfo("$create_note", "CommunicationDiagram20", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$create_note_toolbox", "CommunicationDiagram20", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$create_note_link", null, "CommunicationDiagram20"));

            AddActionInfo(new ActionInfo("$create_image_node", "CommunicationDiagram20", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", "CommunicationDiagram20", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_link", null, "CommunicationDiagram20"));

            AddActionInfo(new ActionInfo("$add_as_shortcut", ActionProvider.SUBJECTS_ADD_AS_SHORTCUT, null));

            // Navigate-to-element reuses the add-as-shortcut subjects, which alias the
            // delete-from-view array, so it lists only the diagram kind.
            AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));

            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
            AddActionInfo(new ActionInfo("$rename_diagram", "CommunicationDiagram20"));

            AddActionInfo(new ActionInfo("$update_diagram", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            AddActionInfo(new ActionInfo("$select_all", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));

            AddActionInfo(new ActionInfo("$hyperlinks", ActionProvider.SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlinks.dynamic",ActionProvider.SUBJECTS_HYPERLINKS, null));

            // Lifelines are the element kind enabled here for starting a message, note link or
            // image link, matching CreateMessageAction.CanAcceptSource.
            AddActionInfo(new ActionInfo("$create_message", "SD20_Lifeline"));
            AddActionInfo(new ActionInfo("$create_note_link", "SD20_Lifeline"));
            AddActionInfo(new ActionInfo("$create_image_link", "SD20_Lifeline"));

            // These combined ids join a link action id and a node action id, the same
            // concatenation CreateLifelineWithLinkAction uses for its own id.
            AddActionInfo(new ActionInfo("$create_note_link$create_note", "CommunicationDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "CommunicationDiagram20"));
        }

        /// <summary>
        /// Offers creation of a new communication diagram from the browser tree and the new-diagram
        /// dialog when a design namespace or the project is the subject;
        /// CreateInteractionDiagramAction receives the diagram type id it creates.
        /// </summary>
        private IAction CreateCommunicationDiagramAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 111);
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$create_communication_diagram_20", ActionKind.CREATE, descriptor);
            initializer.UseAreas.Add(ActionUseArea.BROWSER_TREE);
            initializer.UseAreas.Add(ActionUseArea.InNewDiagramDialog);
            initializer.Subjects.Add("rc:design:Namespace20");
            initializer.Subjects.Add("Project");

            return new CreateInteractionDiagramAction(initializer, "CommunicationDiagram20");
        }

        /// <summary>
        /// Creates a lifeline from the diagram and workspace areas; the toolbox and palette
        /// variants below build the same CreateLifelineAction type with other ids and areas.
        /// </summary>
        private IAction CreateLifelineAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 10);
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$communication.create_lifeline", ActionKind.CREATE, descriptor);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
            initializer.UseAreas.Add(ActionUseArea.WORKSPACE);
            initializer.Diagrams.Add("CommunicationDiagram20");
            initializer.Subjects.Add("CommunicationDiagram20");

            return new CreateLifelineAction(initializer);
        }

        /// <summary>
        /// Unlike the other lifeline actions, this one adds no Diagrams entry and appears only in
        /// the palette toolbox; the link action id serves as the descriptor group, as the id prefix
        /// and as a constructor argument to CreateLifelineAction.
        /// </summary>
        private IAction CreateLifelineWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 10);
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(createLinkActionId + "$communication.create_lifeline", ActionKind.CREATE, descriptor);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM_PALETTE_TOOLBOX);
            initializer.Subjects.Add("CommunicationDiagram20");
            return new CreateLifelineAction(initializer, createLinkActionId);
        }

        private IAction CreateLifelineFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 10);
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$communication.create_lifeline_toolbox", ActionKind.CREATE, descriptor);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM_TOOLBOX);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM_PALETTE_TOOLBOX);
            initializer.Diagrams.Add("CommunicationDiagram20");
            initializer.Subjects.Add("CommunicationDiagram20");
            return new CreateLifelineAction(initializer);
        }

        /// <summary>
        /// A CREATE_LINK action whose only subject is a lifeline; CreateMessageAction supplies
        /// "SD20_Message" as the link metaclass.
        /// </summary>
        private IAction CreateMessageAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 50);
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$communication.create_message", ActionKind.CREATE_LINK, descriptor);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM_TOOLBOX);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM_PALETTE_TOOLBOX);
            initializer.Diagrams.Add("CommunicationDiagram20");
            initializer.Subjects.Add("SD20_Lifeline");

            return new CreateMessageAction(initializer);
        }

        /// <summary>
        /// Assignments such as SUBJECTS_COPY = SUBJECTS_CUT share one array instance rather than
        /// copying it, so changing an element of one array changes every alias of it.
        /// </summary>
        private static string[] SUBJECTS_CUT = { "CommunicationDiagram20" };
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        private static string[] SUBJECTS_PASTE = { "CommunicationDiagram20" };
        private static string[] SUBJECTS_DELETE_FROM_VIEW = { "CommunicationDiagram20" };
        private static string[] SUBJECTS_DELETE = { "CommunicationDiagram20", "SD20_Lifeline", "SD20_Message" };
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
        private static string[] SUBJECTS_HIDE = { "SD20_Lifeline", "SD20_Message" };
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
        private static string[] SUBJECTS_OPEN_DIAGRAM = { "CommunicationDiagram20" };
        private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;
        private static string[] SUBJECTS_RENAME = { "SD20_Lifeline", "SD20_Message" };
        private static string[] SUBJECTS_HYPERLINKS = SUBJECTS_CUT;
    }
}
