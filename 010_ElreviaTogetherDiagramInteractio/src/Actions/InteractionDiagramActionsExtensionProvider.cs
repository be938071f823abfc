/*
 * Registers the menus, toolbox entries, actions and action bindings that sequence and
 * collaboration diagrams offer, by filling a BaseActionExtensionProvider. The constructor hands
 * both diagram type keys and a group name to the base class, then runs three registration passes
 * in a fixed order: groups, actions, action infos. Each factory method builds an
 * ActionUIDescriptor that places an entry in a named group at a numeric position and loads its
 * text and icons by resource key. It wraps that descriptor in an AbstractAction.ActionInitializer
 * that lists where the entry may appear, which element kinds it targets and which diagrams it
 * belongs to, then passes the initializer to a concrete action class. The action infos bind ids of
 * generic actions such as copy, delete or rename to this module's element kinds, mostly through
 * the shared static subject arrays at the end of the class.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Internal, so only this assembly can build it. It keeps no instance state of its own:
    /// everything it builds goes into the base class through AddActionGroup, AddAction and
    /// AddActionInfo, and nothing here reads it back.
    /// </summary>
    internal class InteractionDiagramActionsExtensionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// The array given to the base lists the two diagram type keys that recur throughout the
        /// file, and group is forwarded unchanged. The static subject arrays used later are ready
        /// before this body runs, because C# runs static field initializers before the first
        /// instance is created.
        /// </summary>
        public InteractionDiagramActionsExtensionProvider(string group) : base(new string[]
        {
            "rc:Sequence Diagram",
            "rc:Collaboration Diagram"
        }, group)
        {
            // Groups are registered first, so every group id named by a later action descriptor is
            // already known to the base class. The action infos, which only bind ids to subjects,
            // come last.
            this.RegisterActionGroups();
            this.RegisterActions();
            this.RegisterActionInfos();
        }
        private void RegisterActionGroups()
        {
            // The change-view group sits at position 38 and holds only the two show-as actions,
            // which take positions 1 and 2 inside it.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.change_view_type", 38));

            // Operation entries nest three levels deep: choose_operation_main at 11 holds
            // choose_operation, and choose_operation holds choose_operation_dynamic. Unlink, go-to
            // and select operation sit directly in the main group at positions 20, 25 and 7.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.choose_operation_main", 11));
            // This overload also takes a flag, a caption loaded from the resource provider and a
            // parent group id. So this group is a captioned child of choose_operation_main rather
            // than a top-level group.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.choose_operation", 2, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_choose_operation_group"), "$diagram.interaction.choose_operation_main"));
            // The dynamic group uses the shorter overload that has a parent but no caption, and it
            // sits at position 2 inside choose_operation. CreateChooseOperationDynamicAction
            // places its entry here.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.choose_operation_dynamic", 2, "$diagram.interaction.choose_operation"));

            // The branching group holds a captioned child group for the anchor choice.
            // CreateBranchWithPreviousAction and CreateBranchWithNoneAction fill that child at
            // positions 10 and 20.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.branching_main", 14));
            base.AddActionGroup(new ActionGroup("$diagram.interaction.choose_branching_anchor", 14, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_choose_branching_anchor_group"), "$diagram.interaction.branching_main"));

            // The object-to-class entries form a small tree under object_class_related at 11. It
            // has two children: the captioned object_choose_class at 1 and the plain basic.object
            // at 2. object_choose_class in turn holds the dynamic child at 1.
            base.AddActionGroup(new ActionGroup("$diagram.class.object_class_related", 11));
            base.AddActionGroup(new ActionGroup("$diagram.class.object_choose_class", 1, true, ActionExtensionProvider.ResProvider.GetString("text_choose_class_group"), "$diagram.class.object_class_related"));
            base.AddActionGroup(new ActionGroup("$diagram.basic.object", 2, "$diagram.class.object_class_related"));
            base.AddActionGroup(new ActionGroup("$diagram.class.object_choose_class_dynamic", 1, "$diagram.class.object_choose_class"));
            // The four link groups hang under the shared "$create" group at 2110, 2112, 2114 and
            // 2116. Each group id is the same string as a link tool action id, and the
            // object-with-link and actor-with-link factories use that string as their group. The
            // delivery group's caption key says "delivered" while its id says "delivery"; keep
            // both as written when renaming.
            base.AddActionGroup(new ActionGroup("$diagram.interaction.tbx.create_message_link", 2110, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_create_message_link"), "$create"));
            base.AddActionGroup(new ActionGroup("$diagram.interaction.tbx.create_delivery_message_link", 2112, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_create_delivered_message_link"), "$create"));
            base.AddActionGroup(new ActionGroup("$diagram.interaction.tbx.create_association_link", 2114, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_create_association_link"), "$create"));
            base.AddActionGroup(new ActionGroup("$diagram.interaction.tbx.create_aggregates_link", 2116, true, ActionExtensionProvider.ResProvider.GetString("dcm_menu_text_create_aggregates_link"), "$create"));
        }
        private void RegisterActions()
        {
            // Action order here does not set menu order. Placement comes from each descriptor's
            // group and position number, so a new action can be appended anywhere in this list.
            base.AddAction(this.CreateAddObjectAction());
            base.AddAction(this.CreateAddActorAction());
            // One toolbox entry for statement blocks comes first, and its block type is null.
            // After it comes one menu entry per statement type, so an empty type list leaves only
            // the toolbox entry.
            base.AddAction(this.CreateAddStatementBlockTbxAction());
            // The same type list is fetched again inside GetCreateStatementBlockPriority for each
            // type. The loop index therefore equals the position that method finds, as long as
            // both calls return the same order.
            string[] statementTypes = InteractionModelUtil.GetStatementTypes();
            for (int i = 0; i < statementTypes.Length; i++)
            {
                string blockType = statementTypes[i];
                base.AddAction(this.CreateAddStatementBlockAction(blockType));
            }
            // The two show-as actions are opposites: each one targets only the other diagram type,
            // so a given diagram offers exactly one of them.
            base.AddAction(this.CreateShowAsCollaborationAction());
            base.AddAction(this.CreateShowAsSequenceAction());
            base.AddAction(this.CreateAddCollaborationDiagramAction());
            base.AddAction(this.CreateAddSequenceDiagramAction());
            // The plain and dynamic choose-operation actions share the choose_operation group at
            // positions 10 and 0. The dynamic one carries no text or image resources of its own.
            base.AddAction(this.CreateChooseOperationAction());
            base.AddAction(this.CreateChooseOperationDynamicAction());
            base.AddAction(this.CreateUnlinkOperationAction());
            // Add operation and add design operation both land in "$diagram.basic.create_new" at
            // position 10 with the same text. Only the extra arguments given to
            // BaseAddOperationAction in the design factory tell them apart.
            base.AddAction(this.CreateAddOperationAction());
            base.AddAction(this.CreateAddConstructorAction());
            base.AddAction(this.CreateAddDestructorAction());
            base.AddAction(this.CreateBranchWithPreviousAction());
            base.AddAction(this.CreateBranchWithNoneAction());
            base.AddAction(this.CreateEditConditionAction());
            base.AddAction(this.CreateAddAssociationLinkToolboxAction());
            base.AddAction(this.CreateAddAggregatesLinkToolboxAction());
            base.AddAction(this.CreateAddMessageLinkToolboxAction());
            base.AddAction(this.CreateAddSelfMessageLinkToolboxAction());
            base.AddAction(this.CreateAddDeliveredMessageLinkToolboxAction());
            base.AddAction(this.CreateAddReturnLinkToolboxAction());
            base.AddAction(this.CreateAddClassForObjectAction());
            base.AddAction(this.CreateAddInterfaceForObjectAction());
            base.AddAction(this.CreateAddStructForObjectAction());
            base.AddAction(this.CreateAddModuleForObjectAction());
            base.AddAction(this.CreateAddDesignClassForObjectAction());
            base.AddAction(this.CreateAddDesignInterfaceForObjectAction());
            base.AddAction(this.CreateAddDesignOperationAction());
            base.AddAction(this.CreateAddDesignConstructorAction());
            base.AddAction(this.CreateImportClassAction());
            base.AddAction(this.CreateUnlinkClassAction());
            base.AddAction(this.CreateChooseClassDynamicAction());
            base.AddAction(this.CreateChooseClassAction());
            base.AddAction(this.CreateGotoClassAction());
            base.AddAction(this.CreateGoToOperationAction());
            base.AddAction(this.CreateSelectOperationAction());
            // These eight calls pair each of the four link ids with an object variant and an actor
            // variant. The literals must match the group ids registered at 38 to 41 character for
            // character, since each variant uses its link id as its group.
            base.AddAction(this.CreateObjectWithLinkAction("$diagram.interaction.tbx.create_message_link"));
            base.AddAction(this.CreateObjectWithLinkAction("$diagram.interaction.tbx.create_association_link"));
            base.AddAction(this.CreateObjectWithLinkAction("$diagram.interaction.tbx.create_aggregates_link"));
            base.AddAction(this.CreateObjectWithLinkAction("$diagram.interaction.tbx.create_delivery_message_link"));
            base.AddAction(this.CreateActorWithLinkAction("$diagram.interaction.tbx.create_message_link"));
            base.AddAction(this.CreateActorWithLinkAction("$diagram.interaction.tbx.create_association_link"));
            base.AddAction(this.CreateActorWithLinkAction("$diagram.interaction.tbx.create_aggregates_link"));
            base.AddAction(this.CreateActorWithLinkAction("$diagram.interaction.tbx.create_delivery_message_link"));
        }
        private void RegisterActionInfos()
        {
            // Bindings use three ActionInfo shapes: an id with a subject array and a null third
            // argument, an id with one subject, or an id with a subject and a diagram key. Here
            // copy, cut and paste are bound to the two diagram kinds through their arrays.
            base.AddActionInfo(new ActionInfo("$copy", InteractionDiagramActionsExtensionProvider.SUBJECTS_COPY, null));
            base.AddActionInfo(new ActionInfo("$cut", InteractionDiagramActionsExtensionProvider.SUBJECTS_CUT, null));
            base.AddActionInfo(new ActionInfo("$paste", InteractionDiagramActionsExtensionProvider.SUBJECTS_PASTE, null));
            base.AddActionInfo(new ActionInfo("$delete", InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE, null));
            base.AddActionInfo(new ActionInfo("$add_newitem", InteractionDiagramActionsExtensionProvider.SUBJECTS_ADD_NEW_ITEM, null));
            // Shortcut pasting is bound with the single-subject overload, once for each diagram
            // key rather than through an array.
            base.AddActionInfo(new ActionInfo("$paste_shortcut", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$paste_shortcut", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$delete_from_view", InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE_FROM_VIEW, null));
            // The note and image entries use the three-argument form, with the same diagram key as
            // subject and as diagram, so each diagram kind gets its own binding.
            base.AddActionInfo(new ActionInfo("$create_note", "rc:Sequence Diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_toolbox", "rc:Sequence Diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_link", null, "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note", "rc:Collaboration Diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_toolbox", "rc:Collaboration Diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_link", null, "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_node", "rc:Sequence Diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_node_toolbox", "rc:Sequence Diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_link", null, "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_node", "rc:Collaboration Diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_node_toolbox", "rc:Collaboration Diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_link", null, "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$add_as_shortcut", InteractionDiagramActionsExtensionProvider.SUBJECTS_ADD_AS_SHORTCUT, null));
            // Navigate-to-element reuses SUBJECTS_ADD_AS_SHORTCUT, which points to
            // SUBJECTS_DELETE_FROM_VIEW. So it binds only the two diagram kinds and no element
            // kinds.
            base.AddActionInfo(new ActionInfo("$navigate_to_element", InteractionDiagramActionsExtensionProvider.SUBJECTS_ADD_AS_SHORTCUT, null));
            base.AddActionInfo(new ActionInfo("$open_diagram", InteractionDiagramActionsExtensionProvider.SUBJECTS_OPEN_DIAGRAM, null));
            base.AddActionInfo(new ActionInfo("$show_elements_on_diagram", InteractionDiagramActionsExtensionProvider.SUBJECTS_SHOW_ON_DIAGRAM, null));
            base.AddActionInfo(new ActionInfo("$rename_element", InteractionDiagramActionsExtensionProvider.SUBJECTS_RENAME, null));
            base.AddActionInfo(new ActionInfo("$rename_diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$rename_diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$update_diagram", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$update_diagram", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$edit_custom_properties", InteractionDiagramActionsExtensionProvider.SUBJECTS_EDIT_CUSTOM_PROPERTY, null));
            base.AddActionInfo(new ActionInfo("$select_element_in_model_view", InteractionDiagramActionsExtensionProvider.SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            base.AddActionInfo(new ActionInfo("$select_all", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$select_all", "rc:Collaboration Diagram"));
            // Hide and show/hide differ. SUBJECTS_HIDE lists only the five element kinds, while
            // SUBJECTS_SHOW_HIDE points to SUBJECTS_DELETE, which adds the two diagram kinds.
            base.AddActionInfo(new ActionInfo("$hide", InteractionDiagramActionsExtensionProvider.SUBJECTS_HIDE));
            base.AddActionInfo(new ActionInfo("$show_hide", InteractionDiagramActionsExtensionProvider.SUBJECTS_SHOW_HIDE));
            // The plain, delivery and return message link tools share one subject set: Activation,
            // Conditional Block and Object.
            base.AddActionInfo(new ActionInfo("$diagram.interaction.tbx.create_message_link", InteractionDiagramActionsExtensionProvider.SUBJECTS_CREATE_MESSAGE_LINK));
            base.AddActionInfo(new ActionInfo("$diagram.interaction.tbx.create_delivery_message_link", InteractionDiagramActionsExtensionProvider.SUBJECTS_CREATE_MESSAGE_LINK));
            base.AddActionInfo(new ActionInfo("$diagram.interaction.tbx.create_return_message_link", InteractionDiagramActionsExtensionProvider.SUBJECTS_CREATE_MESSAGE_LINK));
            // Association and aggregates links are bound only to Object inside a collaboration
            // diagram. Their tool factories likewise list only "rc:Collaboration Diagram" under
            // Diagrams.
            base.AddActionInfo(new ActionInfo("$diagram.interaction.tbx.create_association_link", "Object", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$diagram.interaction.tbx.create_aggregates_link", "Object", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_link", InteractionDiagramActionsExtensionProvider.SUBJECTS_CREATE_NOTE_LINK));
            base.AddActionInfo(new ActionInfo("$create_image_link", InteractionDiagramActionsExtensionProvider.SUBJECTS_CREATE_NOTE_LINK));
            // Composite ids join a link id and a node id, such as "$create_note_link" followed by
            // "$create_note". This is the same concatenation pattern the with-link factories use
            // for their own ids.
            base.AddActionInfo(new ActionInfo("$create_note_link$create_note", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_note_link$create_note", "rc:Collaboration Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "rc:Sequence Diagram"));
            base.AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "rc:Collaboration Diagram"));
        }
        /// <summary>
        /// The object action gets two descriptors. The default one sits in
        /// "$diagram.basic.create_new" at 960. The toolbox one sits in "$create" at 10, ahead of
        /// the actor at 15 and every link tool.
        /// </summary>
        private IAction CreateAddObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 960);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_object", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_object16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_object16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_object", ActionExtensionProvider.ResProvider);
            // This descriptor is handed to SetUIDescriptor for the TOOLBOX area only. The other
            // use areas keep the descriptor given to the initializer.
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 10);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_object", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_object16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_object", ActionExtensionProvider.ResProvider);
            // The id "&create_interaction_object" is also the suffix of every object-with-link id.
            // For example, the message link variant becomes
            // "$diagram.interaction.tbx.create_message_link&create_interaction_object".
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("&create_interaction_object", ActionKind.TRIGGER, actionUIDescriptor);
            initializer.SetUIDescriptor(ActionUseArea.TOOLBOX, uIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.POPUP_MENU);
            initializer.UseAreas.Add(ActionUseArea.DRAW_TOOLBAR);
            initializer.UseAreas.Add(ActionUseArea.TOOLBOX);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
            // Each diagram key goes into both Diagrams and Subjects, so the action belongs to
            // either diagram and can target the diagram itself.
            initializer.Diagrams.Add("rc:Sequence Diagram");
            initializer.Subjects.Add("rc:Sequence Diagram");
            initializer.Diagrams.Add("rc:Collaboration Diagram");
            initializer.Subjects.Add("rc:Collaboration Diagram");
            return new CreateInteractionObjectAction(initializer);
        }
        /// <summary>
        /// Builds the object entry that appears inside a link group. Its group is the link id and
        /// its position is 960, the same as the standalone object entry. It only sets text and a
        /// menu image, and it is limited to the DIAGRAM use area.
        /// </summary>
        private IAction CreateObjectWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor(createLinkActionId, 960);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_object", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_object16", ActionExtensionProvider.ResProvider);
            // The link id goes both into the action id prefix and as a second constructor
            // argument, so the action can tell which link tool it pairs with.
            return new CreateInteractionObjectAction(new AbstractAction.ActionInitializer(createLinkActionId + "&create_interaction_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DIAGRAM
                },
                Subjects = {
                    "rc:Sequence Diagram",
                    "rc:Collaboration Diagram"
                }
            }, createLinkActionId);
        }
        /// <summary>
        /// Mirrors CreateAddObjectAction for actors: position 980 in create_new and 15 in
        /// "$create", with actor resource keys and the CreateActorAction class.
        /// </summary>
        private IAction CreateAddActorAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 980);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_object_actor", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_actor16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_actor16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_object_actor", ActionExtensionProvider.ResProvider);
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 15);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_object_actor", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_actor16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_object_actor", ActionExtensionProvider.ResProvider);
            // The actor id uses a "$" separator where the object id uses "&". The with-link
            // variants append to this id, so an id built from the message link reads
            // "...create_message_link$create_object_actor".
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer("$create_object_actor", ActionKind.TRIGGER, actionUIDescriptor);
            initializer.SetUIDescriptor(ActionUseArea.TOOLBOX, uIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.POPUP_MENU);
            initializer.UseAreas.Add(ActionUseArea.DRAW_TOOLBAR);
            initializer.UseAreas.Add(ActionUseArea.TOOLBOX);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
            initializer.Diagrams.Add("rc:Sequence Diagram");
            initializer.Subjects.Add("rc:Sequence Diagram");
            initializer.Diagrams.Add("rc:Collaboration Diagram");
            initializer.Subjects.Add("rc:Collaboration Diagram");
            return new CreateActorAction(initializer);
        }
        /// <summary>
        /// The actor counterpart of CreateObjectWithLinkAction, placed in the link group at 980 and
        /// limited to the DIAGRAM area and the two diagram subjects.
        /// </summary>
        private IAction CreateActorWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor(createLinkActionId, 980);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_object_actor", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_actor16", ActionExtensionProvider.ResProvider);
            return new CreateActorAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_object_actor", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DIAGRAM
                },
                Subjects = {
                    "rc:Sequence Diagram",
                    "rc:Collaboration Diagram"
                }
            }, createLinkActionId);
        }
        /// <summary>
        /// Builds the toolbox-only statement block entry, in "$create" at 50. It is limited to
        /// sequence diagrams and targets Activation or Conditional Block elements.
        /// </summary>
        private IAction CreateAddStatementBlockTbxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 50);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_statement_block", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_statement_block16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_statement_block", ActionExtensionProvider.ResProvider);
            // A null block type is passed here, unlike the per-type entries. The toolbox entry
            // therefore carries no statement type of its own.
            return new CreateStatementBlockAction(new AbstractAction.ActionInitializer("$create_statement_block", ActionKind.TRIGGER, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Sequence Diagram"
                },
                Subjects = {
                    "Activation",
                    "Conditional Block"
                }
            }, null);
        }
        /// <summary>
        /// Builds one popup and toolbar entry per statement type. Its id appends the raw type
        /// string to "$create_statement_block", so every type string must be unique or two actions
        /// would share an id.
        /// </summary>
        private IAction CreateAddStatementBlockAction(string blockType)
        {
            // The position comes from the type's index in InteractionModelUtil.GetStatementTypes,
            // which places these entries just above 230 inside create_new.
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", this.GetCreateStatementBlockPriority(blockType));
            // The text is the value from InteractionModelUtil.GetStatementName passed with a null
            // resource provider, unlike the other entries, which pass a resource key and
            // ActionExtensionProvider.ResProvider.
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, InteractionModelUtil.GetStatementName(blockType), null);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_statement_block16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_statement_block16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_statement_block", ActionExtensionProvider.ResProvider);
            return new CreateStatementBlockAction(new AbstractAction.ActionInitializer("$create_statement_block" + blockType, ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Sequence Diagram"
                },
                Subjects = {
                    "Activation",
                    "Conditional Block"
                }
            }, blockType);
        }
        /// <summary>
        /// Returns 230 plus one plus the type's index. For example, index 0 gives 231 and index 2
        /// gives 233. A type missing from the list makes Array.IndexOf return -1, which gives 230.
        /// </summary>
        private int GetCreateStatementBlockPriority(string blockType)
        {
            int priority = 230;
            string[] statementTypes = InteractionModelUtil.GetStatementTypes();
            priority += 1 + System.Array.IndexOf<string>(statementTypes, blockType);
            return priority;
        }
        /// <summary>
        /// Offered only on a sequence diagram subject in the popup menu, at position 2 of
        /// change_view_type. The initializer has no ActionKind argument, so the kind is whatever
        /// that two-argument constructor sets.
        /// </summary>
        private IAction CreateShowAsCollaborationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.change_view_type", 2);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_show_as_collaboration", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_show_as_collaboration", ActionExtensionProvider.ResProvider);
            return new ShowAsCollaborationAction(new AbstractAction.ActionInitializer("$diagram.interaction.show_as_collaboration", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "rc:Sequence Diagram"
                }
            });
        }
        /// <summary>
        /// The reverse of the previous action: offered only on collaboration diagrams, at position
        /// 1 of the same group.
        /// </summary>
        private IAction CreateShowAsSequenceAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.change_view_type", 1);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_show_as_sequence", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_show_as_sequence", ActionExtensionProvider.ResProvider);
            return new ShowAsSequenceAction(new AbstractAction.ActionInitializer("$diagram.interaction.show_as_sequence", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "rc:Collaboration Diagram"
                }
            });
        }
        /// <summary>
        /// Appears in the model tree and in the NodesAndEdges area for namespaces, design
        /// namespaces and projects. It sits at 53 in create_other_diagram, just after sequence
        /// diagram at 52. It also supplies a dialog title and a 32-pixel title bar icon.
        /// </summary>
        private IAction CreateAddCollaborationDiagramAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 53);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "collaboration_diagram16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.TITLEBAR_ICON, "collaboration_diagram32", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.DIALOG_TITLE, "label_create_collaboration_diagram", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_collaboration_diagram", ActionExtensionProvider.ResProvider);
            return new CreateCollaborationDiagramAction(new AbstractAction.ActionInitializer("$create_collaboration_diagram", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.MODEL_TREE,
                    ActionUseArea.NodesAndEdges
                },
                Subjects = {
                    "rc:Namespace",
                    "rc:design:Namespace",
                    "Project"
                }
            });
        }
        /// <summary>
        /// The sequence-diagram twin of the collaboration creator, differing only in its position,
        /// resource keys and action class.
        /// </summary>
        private IAction CreateAddSequenceDiagramAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 52);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "sequence_diagram16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.TITLEBAR_ICON, "sequence_diagram32", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.DIALOG_TITLE, "label_create_sequence_diagram", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_sequence_diagram", ActionExtensionProvider.ResProvider);
            return new CreateSequenceDiagramAction(new AbstractAction.ActionInitializer("$create_sequence_diagram", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.MODEL_TREE,
                    ActionUseArea.NodesAndEdges
                },
                Subjects = {
                    "rc:Namespace",
                    "rc:design:Namespace",
                    "Project"
                }
            });
        }
        /// <summary>
        /// A TOOL-kind toolbox entry for association links, in "$create" at 60 and limited to
        /// collaboration diagrams. Its label and icons come from BasicResProvider, while its
        /// tooltip comes from ActionExtensionProvider.ResProvider.
        /// </summary>
        private IAction CreateAddAssociationLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 60);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_association_link", this.BasicResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_association_link", this.BasicResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_association_link16", this.BasicResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_association_link16", this.BasicResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_association_link", ActionExtensionProvider.ResProvider);
            // The generic CollaborationDiagramAction receives the model type key
            // "rc:design:AssociationLink" as its second argument. The aggregates tool below uses
            // its own action class without such a key.
            return new CollaborationDiagramAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_association_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Collaboration Diagram"
                }
            }, "rc:design:AssociationLink");
        }
        /// <summary>
        /// Matches the association tool at position 65, with aggregates resource keys from the same
        /// two providers.
        /// </summary>
        private IAction CreateAddAggregatesLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 65);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_aggregates_link", this.BasicResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_aggregates_link", this.BasicResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_aggregates_link16", this.BasicResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_aggregates_link16", this.BasicResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_aggregates_link", ActionExtensionProvider.ResProvider);
            return new CreateAggregatesLinkAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_aggregates_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Collaboration Diagram"
                }
            });
        }
        /// <summary>
        /// The message link tool sits at 35 and is available in both diagram kinds. Unlike the
        /// other link tools, it lists no Subjects; subject bindings for its id come from
        /// RegisterActionInfos.
        /// </summary>
        private IAction CreateAddMessageLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 35);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_message_link", ActionExtensionProvider.ResProvider);
            return new CreateMessageLinkAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_message_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Sequence Diagram",
                    "rc:Collaboration Diagram"
                }
            });
        }
        /// <summary>
        /// The delivered-message tool sits at 45, between the self-message tool at 40 and the
        /// statement block at 50.
        /// </summary>
        private IAction CreateAddDeliveredMessageLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 45);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_delivery_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_delivery_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_delivered_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_delivered_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_delivery_message_link", ActionExtensionProvider.ResProvider);
            return new CreateDeliveredMessageLinkAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_delivery_message_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Diagrams = {
                    "rc:Sequence Diagram",
                    "rc:Collaboration Diagram"
                }
            });
        }
        /// <summary>
        /// Unlike the other link tools, the self-message tool has only the TOOLBOX use area and no
        /// DIAGRAM area. It lists Object and Activation as subjects in both diagram kinds.
        /// </summary>
        private IAction CreateAddSelfMessageLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 40);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_self_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_self_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_self_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_self_message_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_self_message_link", ActionExtensionProvider.ResProvider);
            return new CreateSelfMessageLinkAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_self_message_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX
                },
                Subjects = {
                    "Object",
                    "Activation"
                },
                Diagrams = {
                    "rc:Sequence Diagram",
                    "rc:Collaboration Diagram"
                }
            });
        }
        /// <summary>
        /// The return link tool sits at 55 and is limited to sequence diagrams and Activation
        /// subjects.
        /// </summary>
        private IAction CreateAddReturnLinkToolboxAction()
        {
            ActionUIDescriptor uIDescriptor = new ActionUIDescriptor("$create", 55);
            uIDescriptor.SetUIResourceText(ActionUIResource.TBX_LABEL, "tb_text_create_return_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "tb_text_create_return_message_link", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_return_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tb_return_link16", ActionExtensionProvider.ResProvider);
            uIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_return_message_link", ActionExtensionProvider.ResProvider);
            return new CreateReturnLinkAction(new AbstractAction.ActionInitializer("$diagram.interaction.tbx.create_return_message_link", ActionKind.TOOL, uIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DIAGRAM
                },
                Subjects = {
                    "Activation"
                },
                Diagrams = {
                    "rc:Sequence Diagram"
                }
            });
        }
        /// <summary>
        /// The dynamic companion of the choose-operation entry, at position 0 in choose_operation.
        /// It sets no text, tooltip or image on its descriptor.
        /// </summary>
        private IAction CreateChooseOperationDynamicAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_operation", 0);
            return new ChooseOperationDynamicAction(new AbstractAction.ActionInitializer("$diagram.interaction.choose_operation_dynamic", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Sits at position 10 in choose_operation, after the dynamic entry at 0. Both apply to
        /// Message Link subjects in the popup menu and draw toolbar.
        /// </summary>
        private IAction CreateChooseOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_operation", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_choose_operation", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_choose_operation", ActionExtensionProvider.ResProvider);
            return new ChooseOperationAction(new AbstractAction.ActionInitializer("$diagram.interaction.choose_operation", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Placed directly in choose_operation_main at 20, beside the choose_operation submenu
        /// rather than inside it.
        /// </summary>
        private IAction CreateUnlinkOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_operation_main", 20);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_unlink_operation", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_unlink_operation", ActionExtensionProvider.ResProvider);
            return new UnlinkOperationAction(new AbstractAction.ActionInitializer("$diagram.interaction.unlink_operation", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// BaseAddOperationAction is built here with only the initializer. The design variants pass
        /// a type key and true as well.
        /// </summary>
        private IAction CreateAddOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_add_operation", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_operation16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_add_operation", ActionExtensionProvider.ResProvider);
            return new BaseAddOperationAction(new AbstractAction.ActionInitializer("$diagram.interaction.add_operation", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Go-to operation sits at 25 in choose_operation_main and sets text only, with no tooltip.
        /// </summary>
        private IAction CreateGoToOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_operation_main", 25);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_go_to_operation", ActionExtensionProvider.ResProvider);
            return new GoToMethodAction(new AbstractAction.ActionInitializer("$diagram.interaction.go_to_operation", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Select operation sits at 7 and is the first entry of choose_operation_main.
        /// </summary>
        private IAction CreateSelectOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_operation_main", 7);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_select_operation", ActionExtensionProvider.ResProvider);
            return new SelectMethodAction(new AbstractAction.ActionInitializer("$diagram.interaction.select_operation", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Add constructor sits at 20 in create_new, between add operation at 10 and add destructor
        /// at 30, and uses the operation icon.
        /// </summary>
        private IAction CreateAddConstructorAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 20);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_add_constructor", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_operation16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_add_constructor", ActionExtensionProvider.ResProvider);
            return new AddConstructorAction(new AbstractAction.ActionInitializer("$diagram.interaction.add_constructor", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Add destructor sits at 30 with its own action class, but shares the operation icon with
        /// the other add entries.
        /// </summary>
        private IAction CreateAddDestructorAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 30);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_add_destructor", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_operation16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_add_destructor", ActionExtensionProvider.ResProvider);
            return new AddDestructorAction(new AbstractAction.ActionInitializer("$diagram.interaction.add_destructor", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Reuses the non-design add-operation text, icon and position. Only the id and the
        /// "rc:design:Operation" argument with true differ.
        /// </summary>
        private IAction CreateAddDesignOperationAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_add_operation", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_operation16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_add_operation", ActionExtensionProvider.ResProvider);
            return new BaseAddOperationAction(new AbstractAction.ActionInitializer("$diagram.interaction.add_design_operation", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            }, "rc:design:Operation", true);
        }
        /// <summary>
        /// The design constructor uses BaseAddOperationAction with "rc:design:Constructor", whereas
        /// the non-design constructor uses the separate AddConstructorAction class.
        /// </summary>
        private IAction CreateAddDesignConstructorAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 20);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_add_constructor", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_operation16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_add_constructor", ActionExtensionProvider.ResProvider);
            return new BaseAddOperationAction(new AbstractAction.ActionInitializer("$diagram.interaction.add_design_constructor", actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Message Link"
                }
            }, "rc:design:Constructor", true);
        }
        /// <summary>
        /// Branch-with-previous is a TOOL-kind popup entry at 10 in choose_branching_anchor,
        /// offered on Message Link subjects.
        /// </summary>
        private IAction CreateBranchWithPreviousAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_branching_anchor", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_branch_with_prev", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_branch_with_prev", ActionExtensionProvider.ResProvider);
            return new BranchWithPrevAction(new AbstractAction.ActionInitializer("$diagram.interaction.branch_with_prev", ActionKind.TOOL, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// Branch-with-none sits at 20 in the same captioned branching group, so it follows
        /// branch-with-previous.
        /// </summary>
        private IAction CreateBranchWithNoneAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.interaction.choose_branching_anchor", 20);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_branch_with_none", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_branch_with_none", ActionExtensionProvider.ResProvider);
            return new BranchWithNoneAction(new AbstractAction.ActionInitializer("$diagram.interaction.branch_with_none", ActionKind.TOOL, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Message Link"
                }
            });
        }
        /// <summary>
        /// This descriptor uses a three-argument constructor for the "$edit" group, with 50 and
        /// 113. The action targets only Conditional Block elements and appears only in the popup
        /// menu.
        /// </summary>
        private IAction CreateEditConditionAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$edit", 50, 113);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "dcm_menu_text_edit_condition", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_edit_condition", ActionExtensionProvider.ResProvider);
            return new EditConditionAction(new AbstractAction.ActionInitializer("$diagram.interaction.edit_contidion", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Conditional Block"
                }
            });
        }
        /// <summary>
        /// The create-for-object entries sit in create_new at 135 (class), 140 (interface), 145
        /// (struct) and 155 (module), and all target Object elements. The class entry passes the
        /// model type key "rc:Class" to BaseObjectCreateAction.
        /// </summary>
        private IAction CreateAddClassForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 135);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_class16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_class", ActionExtensionProvider.ResProvider);
            return new BaseObjectCreateAction(new AbstractAction.ActionInitializer("$create_class_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            }, "rc:Class");
        }
        /// <summary>
        /// Interface creation uses its own ObjectCreateInterfaceAction class, with no type key
        /// argument.
        /// </summary>
        private IAction CreateAddInterfaceForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 140);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_interface", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "t_interface", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_interface", ActionExtensionProvider.ResProvider);
            return new ObjectCreateInterfaceAction(new AbstractAction.ActionInitializer("$create_interface_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// The struct entry sits at 145 with its own action class and the "t_structure" image key.
        /// </summary>
        private IAction CreateAddStructForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 145);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_struct", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "t_structure", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_interface", ActionExtensionProvider.ResProvider);
            return new ObjectCreateStructAction(new AbstractAction.ActionInitializer("$create_struct_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// The module entry sits at 155, the highest of the create-for-object positions.
        /// </summary>
        private IAction CreateAddModuleForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 155);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_module", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_module16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_module", ActionExtensionProvider.ResProvider);
            return new CreateModuleAction(new AbstractAction.ActionInitializer("$create_module_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Shares text, icon and position 135 with the plain class entry. It differs in its id and
        /// in passing "rc:design:Class" with true to BaseObjectCreateAction.
        /// </summary>
        private IAction CreateAddDesignClassForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 135);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "tb_class16", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_class", ActionExtensionProvider.ResProvider);
            return new BaseObjectCreateAction(new AbstractAction.ActionInitializer("$create_design_class_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            }, "rc:design:Class", true);
        }
        /// <summary>
        /// The design interface goes through BaseObjectCreateAction with "rc:design:Interface" and
        /// true, while the plain interface entry uses ObjectCreateInterfaceAction.
        /// </summary>
        private IAction CreateAddDesignInterfaceForObjectAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 140);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_create_interface", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.MENUIMAGE, "t_interface", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_create_interface", ActionExtensionProvider.ResProvider);
            return new BaseObjectCreateAction(new AbstractAction.ActionInitializer("$create_design_interface_for_object", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.DRAW_TOOLBAR,
                    ActionUseArea.POPUP_MENU
                },
                Subjects = {
                    "Object"
                }
            }, "rc:design:Interface", true);
        }
        /// <summary>
        /// The class-link entries for an object sit in the basic.object group: unlink class at 10,
        /// import class at 15 and go to class at 20.
        /// </summary>
        private IAction CreateImportClassAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.object", 15);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_import_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_import_class", ActionExtensionProvider.ResProvider);
            return new ImportClassAction(new AbstractAction.ActionInitializer("$import_class", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Unlink class is the first entry of basic.object, at 10.
        /// </summary>
        private IAction CreateUnlinkClassAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.object", 10);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_unlink_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_unlink_class", ActionExtensionProvider.ResProvider);
            return new UnlinkClassAction(new AbstractAction.ActionInitializer("$unlink_class", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Go to class comes last in basic.object, at 20.
        /// </summary>
        private IAction CreateGotoClassAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.object", 20);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_goto_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_goto_class", ActionExtensionProvider.ResProvider);
            return new GoToClassAction(new AbstractAction.ActionInitializer("$diagram.interaction.go_to_class", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Sits at 0 in object_choose_class and has no text or image, like the dynamic operation
        /// entry.
        /// </summary>
        private IAction CreateChooseClassDynamicAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.class.object_choose_class", 0);
            return new ChooseClassDynamicAction(new AbstractAction.ActionInitializer("$diagram.interaction.choose_class_dynamic", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Position 1000 puts the fixed choose-class entry after the dynamic entry at 0 in
        /// object_choose_class.
        /// </summary>
        private IAction CreateChooseClassAction()
        {
            ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor("$diagram.class.object_choose_class", 1000);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TEXT, "text_choose_class", ActionExtensionProvider.ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "action_description_choose_class", ActionExtensionProvider.ResProvider);
            return new ChooseClassAction(new AbstractAction.ActionInitializer("$diagram.interaction.choose_class", ActionKind.TRIGGER, actionUIDescriptor)
            {
                UseAreas = {
                    ActionUseArea.POPUP_MENU,
                    ActionUseArea.DRAW_TOOLBAR
                },
                Subjects = {
                    "Object"
                }
            });
        }
        /// <summary>
        /// Each read calls ResourcesAccess.ResManager.AssemblyResourceProvider again for the
        /// assembly that holds DiagramCreateAction. Only the association and aggregates tools use
        /// it, for their labels and images.
        /// </summary>
        protected IResProvider BasicResProvider
        {
            get
            {
                return ResourcesAccess.ResManager.AssemblyResourceProvider(typeof(DiagramCreateAction).Assembly);
            }
        }
        /// <summary>
        /// Copy, cut, paste, add-new-item and open-diagram each have their own array, but all hold
        /// the same two diagram keys.
        /// </summary>
        private static string[] SUBJECTS_COPY = new string[]
        {
            "rc:Collaboration Diagram",
            "rc:Sequence Diagram"
        };
        private static string[] SUBJECTS_CUT = new string[]
        {
            "rc:Collaboration Diagram",
            "rc:Sequence Diagram"
        };
        private static string[] SUBJECTS_PASTE = new string[]
        {
            "rc:Collaboration Diagram",
            "rc:Sequence Diagram"
        };
        /// <summary>
        /// Besides both diagram kinds, delete covers the link, activation, conditional block and
        /// return link elements. Three other fields point at this same array.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new string[]
        {
            "Collaboration Link",
            "Message Link",
            "Activation",
            "Conditional Block",
            "rc:Sequence Diagram",
            "rc:Collaboration Diagram",
            "Return Link"
        };
        /// <summary>
        /// These two fields and SUBJECTS_SHOW_HIDE hold a reference to the SUBJECTS_DELETE array,
        /// not a copy, so changing an element of one changes all four. Static initializers run in
        /// textual order, so moving these lines above SUBJECTS_DELETE would leave them null.
        /// </summary>
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE;
        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTY = InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE;
        /// <summary>
        /// The same five element kinds as SUBJECTS_DELETE, but without the diagram keys, so hiding
        /// never applies to a diagram itself.
        /// </summary>
        private static string[] SUBJECTS_HIDE = new string[]
        {
            "Collaboration Link",
            "Message Link",
            "Activation",
            "Conditional Block",
            "Return Link"
        };
        /// <summary>
        /// Both diagram keys, with no element kinds. SUBJECTS_ADD_AS_SHORTCUT points at this array,
        /// and it must stay declared above that field.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[]
        {
            "rc:Sequence Diagram",
            "rc:Collaboration Diagram"
        };
        private static string[] SUBJECTS_ADD_NEW_ITEM = new string[]
        {
            "rc:Collaboration Diagram",
            "rc:Sequence Diagram"
        };
        /// <summary>
        /// This alias feeds both add-as-shortcut and navigate-to-element, so editing
        /// SUBJECTS_DELETE_FROM_VIEW changes all three bindings.
        /// </summary>
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_OPEN_DIAGRAM = new string[]
        {
            "rc:Collaboration Diagram",
            "rc:Sequence Diagram"
        };
        private static string[] SUBJECTS_SHOW_HIDE = InteractionDiagramActionsExtensionProvider.SUBJECTS_DELETE;
        /// <summary>
        /// The same five element kinds as SUBJECTS_HIDE, but Return Link comes third. The order
        /// differs while the set of kinds is the same.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = new string[]
        {
            "Collaboration Link",
            "Message Link",
            "Return Link",
            "Activation",
            "Conditional Block"
        };
        /// <summary>
        /// Rename covers only the three link kinds, not Activation or Conditional Block.
        /// </summary>
        private static string[] SUBJECTS_RENAME = new string[]
        {
            "Message Link",
            "Collaboration Link",
            "Return Link"
        };
        /// <summary>
        /// The elements a message link can start from. All three message link tool ids are bound to
        /// this array.
        /// </summary>
        private static string[] SUBJECTS_CREATE_MESSAGE_LINK = new string[]
        {
            "Activation",
            "Conditional Block",
            "Object"
        };
        /// <summary>
        /// Extends the message link set with Message Link, Return Link, Note and Image Node. Both
        /// note links and image links use it.
        /// </summary>
        private static string[] SUBJECTS_CREATE_NOTE_LINK = new string[]
        {
            "Activation",
            "Conditional Block",
            "Object",
            "Message Link",
            "Return Link",
            "Note",
            "Image Node"
        };
    }
}
