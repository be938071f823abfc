/*
 * Registers the hyperlink module's three actions, the action infos that bind each action id to a
 * shared list of subject names, and the menu groups the actions appear in. The constructor runs
 * the three registration steps in a fixed order, each through the base provider's Add methods.
 * Each action's initializer id matches one of the info ids, and each UI descriptor names one of
 * the registered groups. All three actions are offered in the main menu and the tree shortcut
 * area.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.HyperLinks.Actions {

    /// <summary>
    /// Registeres all actions that belong to a specified group and are part of the Hyperlinks module.
    /// </summary>
    internal class HyperLinkActionsExtensionProvider : ActionExtensionProvider {
        public HyperLinkActionsExtensionProvider(string group)
            : base(group) {

            RegisterActions();
            RegisterActionInfos();
            RegisterActionGroup();
        }

        /// <summary>
        /// Adds all actions included in this plug-in
        /// </summary>
        private void RegisterActions() {

            // Each action's initializer id is the key of an ActionInfo added in
            // RegisterActionInfos.
            AddAction(CreateEditHyperLinkAction());
            AddAction(CreateGoToHyperLinkAction());

            // This action shares the "$hyperlink.edit" group with the edit action, but its UI
            // descriptor gets 1 where the edit action's gets 2.
            AddAction(CreateAddHyperLinkToNewDiagramAction());
        }

        /// <summary>
        /// Adds action infos for this plug-in
        /// </summary>
        private void RegisterActionInfos() {
            AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, null));

            // SUBJECTS_HYPERLINKS is static, so its initializer has already run by the time the
            // constructor calls this method, even though the field is declared at the end of the
            // class.
            AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, null));
        }

        /// <summary>
        /// Adds the action groups included in this plug-in
        /// </summary>
        private void RegisterActionGroup() {
            // Only this top-level group is given display text, from the "dcm_text_hyperlinks"
            // resource. Each group below it names "$hyperlink" as its parent in the third
            // argument.
            AddActionGroup(new ActionGroup("$hyperlink", 49, true, ResProvider.GetString("dcm_text_hyperlinks")));
            AddActionGroup(new ActionGroup("$hyperlink.edit", 100, "$hyperlink"));

            // The goto entries are split into three sibling groups, "$hyperlink.goto",
            // "$hyperlink.goto.file" and "$hyperlink.goto.url", all under "$hyperlink".
            AddActionGroup(new ActionGroup("$hyperlink.goto", 180, "$hyperlink"));
            AddActionGroup(new ActionGroup("$hyperlink.goto.file", 160, "$hyperlink"));
            AddActionGroup(new ActionGroup("$hyperlink.goto.url", 170, "$hyperlink"));

            AddActionGroup(new ActionGroup("$hyperlink.more", 1000, "$hyperlink"));
        }

        /// <summary>
        /// Creates the <see cref="HyperLinkEditAction">Edit hyperlink</see> action
        /// </summary>
        /// <returns>The created action</returns>
        private IAction CreateEditHyperLinkAction() {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$hyperlink.edit", 2);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.Text, "dcm_text_hyperlinks_edit", ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.HintInfo, "action_description_hyperlink_edit", ResProvider);

            AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$hyperlinks", actionUIDescriptor);
            actionInitializer.UseAreas.Add( Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu);
            actionInitializer.UseAreas.Add( Elrevia.Together.OpenAPI3.Actions.ActionUseArea.TreeShortcut);

            return new HyperLinkEditAction(actionInitializer);
        }

        private IAction CreateAddHyperLinkToNewDiagramAction() {
            // The text resource differs from the edit action's. The hint reuses
            // "action_description_hyperlink_edit", the same key the nested command in
            // AddHyperlinkToNewDiagramAction uses for its undo description.
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$hyperlink.edit", 1);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.Text, "dcm_text_hyperlinks_add_to_new_diagram", ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.HintInfo, "action_description_hyperlink_edit", ResProvider);

            AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$hyperlink_to_new_diagram", actionUIDescriptor);
            actionInitializer.UseAreas.Add(Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu);
            actionInitializer.UseAreas.Add(Elrevia.Together.OpenAPI3.Actions.ActionUseArea.TreeShortcut);

            return new AddHyperlinkToNewDiagramAction(actionInitializer);
        }


        /// <summary>
        /// Creates the <see cref="HyperLinkGoToActions">Goto hyperlink</see> action
        /// </summary>
        /// <returns>The created action</returns>
        private IAction CreateGoToHyperLinkAction() {
            // Unlike the other two actions, no text or hint resources are set on this descriptor,
            // and its initializer id is "$hyperlinks.dynamic".
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$hyperlink.goto", 0);
            AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$hyperlinks.dynamic", actionUIDescriptor);
            actionInitializer.UseAreas.Add( Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu);
            actionInitializer.UseAreas.Add( Elrevia.Together.OpenAPI3.Actions.ActionUseArea.TreeShortcut);
            return new HyperLinkGoToActions(actionInitializer);
        }

        /// <summary>
        /// This list is shared by all three action infos in RegisterActionInfos. Its strings,
        /// including those with an "rc:" prefix, are passed on as written.
        /// </summary>
        private static string[] SUBJECTS_HYPERLINKS = 
                                    {
										"Activation",
										"Activity",
										"Actor",
										"Component",
										"Decision",
										"Activity Diagram",
                                        "Component Diagram",
										"Deployment Diagram",
										"rc:Sequence Diagram",
										"rc:Collaboration Diagram",
										"State Diagram",
                                        "Use Case Diagram",
										"End State",
										"Extension Point",
										"Synchronization Bar",
										"History",
										"Node",
										"Note",
										"Object",
										"Signal Receipt",
										"Signal Sending",
										"Start State",
										"State",
										"Conditional Block",
										"Subsystem",
										"Swimlane",
										"System Boundary",
										"Use Case",
										"Subsystem",
										"Component",
										"Deferred Event",
										"Internal Transition",
                                        "Image Node"
									};
    }
}
