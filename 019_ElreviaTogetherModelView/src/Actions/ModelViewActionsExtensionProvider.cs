/*
 * Registers the model view's menu and toolbar actions with the action framework. The constructor
 * creates two action groups and then adds six actions. Each action comes from a Create method that
 * builds an ActionUIDescriptor and an ActionInitializer. The descriptor holds a group id, a
 * priority, optional special-usage flags, and text, tooltip or icon keys. The initializer holds
 * the action id and the UI areas where the action may appear. Resource keys resolve through
 * CoreResProvider or through the inherited ResProvider, so each key must exist in the provider it
 * is paired with.
 */
namespace Elrevia.Together.ModelView.Actions
{
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Actions.Utils;
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
    using Elrevia.Together.OpenAPI3.Resources;


    internal class ModelViewActionsExtensionProvider : ActionExtensionProvider
    {
        public ModelViewActionsExtensionProvider(string group)
          : base(group)
        {
            // Group id that CreateReloadProjectAction's descriptor names, at priority 100.
            AddActionGroup(new OpenAPI3.Actions.Utils.ActionGroup("reload_project_group", 100));
            // Takes extra arguments: a boolean flag, a caption from the core resources, and
            // "$source_navigation", the same group string that ShowOnDiagramAction returns for its
            // single-action case. ShowOnDiagramAction's descriptor places it in this group.
            AddActionGroup(new OpenAPI3.Actions.Utils.ActionGroup(
                  "show_element_on_diagram_group",
                  200,
                  true,
                  CoreResProvider.GetString("mv_menu_text_show_element_on_diagram"),
                  "$source_navigation"));

            // Open_Diagram
            AddAction(CreateOpenDiagramAction());

            //ShowOnDiagram_destination
            AddAction(CreateShowOnDiagramDestinationAction());

            //Add_as_shortcut
            AddAction(CreateAddShortcutAction());

            //Refresh_ModelView
            AddAction(CreateRefreshModelViewAction());

            //Reload_Project
            AddAction(CreateReloadProjectAction());

            //Show_on_Diagram
            AddAction(CreateShowOnDiagramAction());
        }

        #region Actions
        #region Open_Diagram
        private IAction CreateOpenDiagramAction()
        {
            // Priority 1 in "$wizards", flagged with both DEFAULT_EDIT_NODE_SUBJECT and
            // DOUBLE_CLICK; the flags are combined with bitwise OR.
            var actionUIDescriptor = new ActionUIDescriptor("$wizards", 1,
                ActionSpecialUsage.DEFAULT_EDIT_NODE_SUBJECT | ActionSpecialUsage.DOUBLE_CLICK);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT,
                                                "mv_menu_text_open_diagram",
                                                 CoreResProvider);
            var initializer = new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$open_diagram", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TREE);
            // Also offered on the selection toolbar; OpenDiagramAction.IsApplicable rejects that
            // area when the subject is a ReferenceCollection.
            initializer.UseAreas.Add(ActionUseArea.TOOLBAR_SELECTION);
            return new OpenDiagramAction(initializer);
        }
        #endregion
        #region Reload_Project
        private IAction CreateReloadProjectAction()
        {
            // REMOVE_SEPARATOR_BEFORE_ACTION_IN_MENU is combined with the default-edit flag for
            // this entry.
            var actionUIDescriptor = new ActionUIDescriptor("reload_project_group", 1,
                ActionSpecialUsage.DEFAULT_EDIT_NODE_SUBJECT | ActionSpecialUsage.REMOVE_SEPARATOR_BEFORE_ACTION_IN_MENU);
            // Uses the inherited ResProvider, not CoreResProvider, so
            // "mv_menu_text_reload_project" must be defined there.
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT,
                                                "mv_menu_text_reload_project",
                                                ResProvider);
            var initializer =  new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$reload_project", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TREE);
            // Adds "Project" to the initializer's subject list; ReloadProjectAction.IsApplicable
            // then also excludes library elements and design projects.
            initializer.Subjects.Add("Project");
            return new ReloadProjectAction(initializer);
        }
        #endregion
        #region Show_on_Diagram
        private IAction CreateShowOnDiagramAction()
        {
            // No text resource is set here; ShowOnDiagramAction returns its own caption when it
            // acts as a single action.
            var actionUIDescriptor = new ActionUIDescriptor("show_element_on_diagram_group", 1);
            var initializer = new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$show_elements_on_diagram", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TREE);
            return new ShowOnDiagramAction(initializer);
        }
        #endregion
        #region ShowOnDiagram_destination
        private IAction CreateShowOnDiagramDestinationAction()
        {
            // Priority 16 in the "$select" group, with text from the core resources.
            var actionUIDescriptor = new ActionUIDescriptor("$select", 16);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT,
                                                "mv_menu_text_show_link_destination_on_diagram",
                                                CoreResProvider);

            var initializer = new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$show_link_destination_on_diagram", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TREE);
            return new ShowOnDiagramDestinationAction(initializer);
        }
        #endregion
        #region Add_as_shortcut
        private IAction CreateAddShortcutAction()
        {
            var actionUIDescriptor = new ActionUIDescriptor("$edit", 100);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT,
                                                "mv_menu_text_add_as_shortcut",
                                                CoreResProvider);
            // TEXT and DESCRIPTION come from different providers: the menu text from the core
            // resources, the description from ResProvider.
            actionUIDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                                "action_description_paste_shortcut",
                                                ResProvider);
            var initializer = new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$add_as_shortcut", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TREE);
            return new AddShortcutAction(initializer);
        }
        #endregion
        #region Refresh_ModelView
        private IAction CreateRefreshModelViewAction()
        {
            // Only a tooltip and an icon are set, with no menu text, matching its use on the model
            // view toolbar alone.
            var actionUIDescriptor = new ActionUIDescriptor("$default", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP,
                                                "mv_toolbar_text_refresh_model_view",
                                                CoreResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.ICON,
                                                "mv_toolbar_refresh_model_view",
                                                CoreResProvider);
            var initializer =  new OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$refresh_model_view", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.MODEL_VIEW_TOOLBAR);
            return new RefreshModelTreeAction(initializer);
        }
        #endregion
        #endregion Actions

        /// <summary>
        /// Fetched from the global resource manager on every access rather than cached.
        /// </summary>
        protected IResProvider CoreResProvider
        {
            get { return ResourcesAccess.ResManager.CoreResourceProvider(); }
        }
    }
}
