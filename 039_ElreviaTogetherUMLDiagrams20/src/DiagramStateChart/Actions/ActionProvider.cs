/*
 * Registers the menu groups, creation actions and per-command subject lists for the UML 2.0
 * state-chart diagram type "StateDiagram20". The constructor passes that type id and a
 * caller-supplied group to the base provider, then fills it in three steps: two action groups,
 * then the action objects, then ActionInfo entries that bind shared editing, layout and link
 * commands to lists of element type ids. Most element kinds get three sibling factories: an "Add"
 * variant for shortcuts and the subdiagram toolbar, a "FromToolbox" variant for the palette, and a
 * "WithLink" variant whose id is prefixed with the transition-link action id. The static string
 * arrays at the end are the subject lists read during ActionInfo registration, and several names
 * there are aliases of one shared array.
 */
using System;
using System.Drawing;
using System.Text;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Actions
{
    /// <summary>
    /// Holds no instance fields of its own. Everything it sets up is handed to the base class
    /// through AddActionGroup, AddAction and AddActionInfo during construction, so the full
    /// configuration exists as soon as the constructor returns.
    /// </summary>
    class ActionProvider : BaseActionExtensionProvider
    {
        #region Constructor
        /// <summary>
        /// The base receives "StateDiagram20" as this provider's diagram type id, and the same
        /// literal recurs throughout as a Diagrams filter and a subject. The three calls run in a
        /// fixed order. Groups come first because the in-package action and every WithLink action
        /// give one of these two group ids as their descriptor's first argument. The static subject
        /// arrays read by RegisterActionInfos are set up by their field initializers before any
        /// instance is built.
        /// </summary>
        public ActionProvider(string group)
            : base("StateDiagram20", group)
        {
            RegisterActionGroups();
            RegisterActions();
            RegisterActionInfos();
        }
        #endregion

        #region Registration
        /// <summary>
        /// Adds two groups. Each ActionGroup gets an id, a number, a flag, display text fetched
        /// from ResProvider.GetString by resource key, and a parent group id ("$diagram.elements"
        /// and "$create"). Nothing else in this class reads the number or the flag.
        /// </summary>
        private void RegisterActionGroups()
        {
            // The in-package state machine action names this id as its descriptor group, so that
            // action shows up under this group instead of "$diagram.basic.create_new".
            AddActionGroup(new ActionGroup("$diagram.state_machine20.elements", 70, true, ResProvider.GetString("menu_text_diagram.state_machine20.elements"), "$diagram.elements"));
            // This id is the same string as the transition-link action built in
            // CreateAddTransitionLinkAction, and the same prefix passed to every WithLink factory
            // below. Renaming it in one place and not the others would split the group from its
            // member actions and change the compound ids.
            AddActionGroup(new ActionGroup("$create_transition_link_20", 2132, true, ResProvider.GetString("menu_text_create_transition_link20"), "$create"));
        }

        /// <summary>
        /// Adds actions in three blocks. The first holds the "Add" variants, plus the in-package
        /// state machine, the transition link and the new-diagram action. The second holds the
        /// palette ("FromToolbox") variants. The third holds the WithLink variants, all built
        /// against "$create_transition_link_20".
        /// </summary>
        private void RegisterActions()
        {
            // Unlike the other creation actions, this one has no Diagrams filter. Its subjects are
            // "Project" and "rc:design:Namespace20", not elements inside a state diagram.
            AddAction(CreateStateMachineInPackageAction());
            AddAction(CreateAddStateMachineAction());
            AddAction(CreateAddInternalTransitionAction());
            AddAction(CreateAddStateAction());
            AddAction(CreateAddEntryPointAction());
            AddAction(CreateAddExitPointAction());
            AddAction(CreateAddEntryPointReferenceAction());
            AddAction(CreateAddExitPointReferenceAction());
            AddAction(CreateAddInitialAction());
            AddAction(CreateAddRegionAction());
            AddAction(CreateAddFinalAction());
            AddAction(CreateAddTerminateAction());
            AddAction(CreateAddShallowHistoryAction());
            AddAction(CreateAddDeepHistoryAction());
            AddAction(CreateAddForkAction());
            AddAction(CreateAddJoinAction());
            AddAction(CreateAddChoiceAction());
            AddAction(CreateAddJunctionAction());
            // This is the only action here built with ActionKind.Asynch. Every node-creation
            // action uses ActionKind.SynchShortcut.
            AddAction(CreateAddTransitionLinkAction());
            // Registered into ActionUseArea.NewDiagramMenu. It creates the "StateDiagram20"
            // diagram itself, not an element on one.
            AddAction(CreateStateChartDiagramAction());

            // Palette variants use ids ending in "_toolbox" and reuse the descriptor number of the
            // matching "Add" variant, under the "$create" group.
            AddAction(CreateStateMachineFromToolboxAction());
            AddAction(CreateStateFromToolboxAction());
            AddAction(CreateEntryPointFromToolboxAction());
            AddAction(CreateExitPointFromToolboxAction());
            AddAction(CreateEntryPointReferenceFromToolboxAction());
            AddAction(CreateExitPointReferenceFromToolboxAction());
            AddAction(CreateInitialFromToolboxAction());
            AddAction(CreateFinalFromToolboxAction());
            AddAction(CreateTerminateFromToolboxAction());
            AddAction(CreateShallowHistoryFromToolboxAction());
            AddAction(CreateDeepHistoryFromToolboxAction());
            AddAction(CreateForkFromToolboxAction());
            AddAction(CreateJoinFromToolboxAction());
            AddAction(CreateChoiceFromToolboxAction());
            AddAction(CreateJunctionFromToolboxAction());

            // Each call passes the transition-link id, so the resulting action id is that id
            // followed by the node id. For example, the state action becomes
            // "$create_transition_link_20$create_state_20", and the link id also serves as the
            // descriptor group.
            AddAction(CreateStateWithLinkAction("$create_transition_link_20"));
            AddAction(CreateInitialWithLinkAction("$create_transition_link_20"));
            AddAction(CreateFinalWithLinkAction("$create_transition_link_20"));
            AddAction(CreateShallowHistoryWithLinkAction("$create_transition_link_20"));
            AddAction(CreateDeepHistoryWithLinkAction("$create_transition_link_20"));
            AddAction(CreateForkWithLinkAction("$create_transition_link_20"));
            AddAction(CreateJoinWithLinkAction("$create_transition_link_20"));
            AddAction(CreateChoiceWithLinkAction("$create_transition_link_20"));
            AddAction(CreateJunctionWithLinkAction("$create_transition_link_20"));
            AddAction(CreateTerminateWithLinkAction("$create_transition_link_20"));
        }

        /// <summary>
        /// Binds action ids, most of them not created in this class, to the element types they
        /// apply to. Several ActionInfo constructor shapes are used: an id with a subject array and
        /// null, an id with one type id string, an id with two strings, and an id with null
        /// followed by a string. The arrays are passed by reference, so an ActionInfo sees the same
        /// array object as any alias field.
        /// </summary>
        private void RegisterActionInfos()
        {
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
            AddActionInfo(new ActionInfo("$add_newitem", SUBJECTS_ADD_NEW_ITEM, null));
            // Commands given only the single type id "StateDiagram20" act on the diagram as a
            // whole and not on individual elements.
            AddActionInfo(new ActionInfo("$paste_shortcut", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$create_note", "StateDiagram20", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$create_note_toolbox", "StateDiagram20", "StateDiagram20"));
            // "$create_note_link" is registered here with a null first argument. It is registered
            // again further down with SUBJECTS_NOTE_LINK as its subject list; "$create_image_link"
            // follows the same pattern.
            AddActionInfo(new ActionInfo("$create_note_link", null, "StateDiagram20"));

            // supported in regions
            AddActionInfo(new ActionInfo("$create_note", "Region20"));
            AddActionInfo(new ActionInfo("$create_note_toolbox", "Region20"));

            // Mirrors the three note registrations above for image nodes, with the same argument
            // shapes.
            AddActionInfo(new ActionInfo("$create_image_node", "StateDiagram20", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", "StateDiagram20", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_link", null, "StateDiagram20"));
            // Both this id and "$navigate_to_element" use SUBJECTS_ADD_AS_SHORTCUT, which is the
            // same array as SUBJECTS_DELETE_FROM_VIEW. That list has no internal transitions and
            // no transition links.
            AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
            // SUBJECTS_RENAME covers transition links and internal transitions but not
            // "StateDiagram20". The diagram itself is renamed through the separate
            // "$rename_diagram" entry.
            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
            AddActionInfo(new ActionInfo("$rename_diagram", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$update_diagram", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            AddActionInfo(new ActionInfo("$select_all", "StateDiagram20"));
            // "$hide" omits "StateDiagram20" from its list. "$show_hide" uses SUBJECTS_SHOW_HIDE,
            // which aliases SUBJECTS_DELETE and therefore includes the diagram type.
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
            // All three hyperlink ids share SUBJECTS_HYPERLINKS, which is the SUBJECTS_CUT array
            // itself.
            AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, null));

            // Alignment
            RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
            // Partial layout uses the alignment array, through the SUBJECTS_PARTIAL_LAYOUT alias.
            // Inner-substructure layout is limited to the container types State20, StateMachine
            // and Region20.
            AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
            AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
            AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));
            AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));

            // Routing the selected links is enabled by node types. Routing a single link and
            // deleting a link point are enabled only by "TransitionLink20", through
            // ROUTE_LINK_SUBJECTS.
            AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
            AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));

            // These three whole-diagram commands take only the diagram type id, like select-all
            // and update.
            AddActionInfo(new ActionInfo("$expand_all_elements", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$collapse_all_elements", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "StateDiagram20"));

            // The transition-link action was created without a Subjects filter. This entry
            // supplies its source types, which exclude StateMachine, Region20 and
            // InternalTransition20.
            AddActionInfo(new ActionInfo("$create_transition_link_20", SUBJECTS_TRANSITION_LINK));
            AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
            AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));

            // These compound ids follow the same "link id followed by node id" scheme the WithLink
            // factories build by string concatenation. Here they are enabled on the diagram type.
            AddActionInfo(new ActionInfo("$create_note_link$create_note", "StateDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "StateDiagram20"));
        }
        #endregion

        #region Actions
        /// <summary>
        /// Internal transitions have only this "Add" variant, with no palette or link form. The
        /// action applies to a selected "State20" and creates element type "InternalTransition20".
        /// </summary>
        private IAction CreateAddInternalTransitionAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 10);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_internal_transition_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20" }
            }, "InternalTransition20");
        }


        /// <summary>
        /// StateCreateAction is called without an element type string, unlike BaseCreateNodeAction.
        /// Its subject "Region20" means states are created inside a region.
        /// </summary>
        private IAction CreateAddStateAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 20);
            return new StateCreateAction(new AbstractAction.ActionInitializer("$create_state_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            });
        }

        /// <summary>
        /// WithLink variants drop the Diagrams filter and appear only in
        /// ActionUseArea.NavigationMenu. The createLinkActionId is used three times: as the
        /// descriptor group, as the id prefix, and as the last constructor argument. With
        /// "$create_transition_link_20", the id becomes
        /// "$create_transition_link_20$create_state_20".
        /// </summary>
        private IAction CreateStateWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 20);
            return new StateCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_state_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, createLinkActionId);
        }

        /// <summary>
        /// Palette entry for states. It is enabled both in the palette and in the navigation menu,
        /// and only for regions of a "StateDiagram20".
        /// </summary>
        private IAction CreateStateFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 20);
            return new StateCreateAction(new AbstractAction.ActionInitializer("$create_state_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            });
        }

        /// <summary>
        /// In the shortcut form, a state machine is added only when the diagram itself
        /// ("StateDiagram20") is the subject.
        /// </summary>
        private IAction CreateAddStateMachineAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 15);
            return new StateMachineCreateAction(new AbstractAction.ActionInitializer("$create_state_machine_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "StateDiagram20" }
            });
        }

        /// <summary>
        /// Follows the StateCreateAction WithLink shape: no Diagrams filter, NavigationMenu only,
        /// and the link id passed both as the prefix and as the final constructor argument.
        /// </summary>
        private IAction CreateStateMachineWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 15);
            return new StateMachineCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_state_machine_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "StateDiagram20" }
            }, createLinkActionId);
        }

        /// <summary>
        /// The palette form also accepts "rc:design:Namespace20" as a subject, on top of the
        /// diagram type that the shortcut form allows.
        /// </summary>
        private IAction CreateStateMachineFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 15);
            return new StateMachineCreateAction(new AbstractAction.ActionInitializer("$create_state_machine_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "StateDiagram20", "rc:design:Namespace20" }
            });
        }

        /// <summary>
        /// Placed in the "$diagram.state_machine20.elements" group registered above, so
        /// RegisterActionGroups must run before this action is added. It has no Diagrams filter, so
        /// it applies wherever a "Project" or namespace element is the subject.
        /// </summary>
        private IAction CreateStateMachineInPackageAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.state_machine20.elements", 15);
            return new StateMachineCreateAction(new AbstractAction.ActionInitializer("$create_state_machine_20_in_package", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Subjects = { "Project", "rc:design:Namespace20" }
            });
        }

        /// <summary>
        /// BaseCreateNodeAction receives the element type id to create, here
        /// "rc:pseudostate:entryPoint". Entry points may be added to either a "State20" or a
        /// "StateMachine".
        /// </summary>
        private IAction CreateAddEntryPointAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 30);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_entrypoint_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:entryPoint");
        }

        /// <summary>
        /// For BaseCreateNodeAction, the WithLink form passes null as the third argument and the
        /// link id as the fourth. ForkJoinCreateAction instead takes the link id directly as its
        /// third argument.
        /// </summary>
        private IAction CreateEntryPointWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 30);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_entrypoint_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:entryPoint", null, createLinkActionId);
        }

        private IAction CreateEntryPointFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 30);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_entrypoint_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:entryPoint");
        }

        /// <summary>
        /// Same shape as the entry point action, with type "rc:pseudostate:exitPoint" and
        /// descriptor number 35. The same number is used by the exit point's WithLink and palette
        /// forms.
        /// </summary>
        private IAction CreateAddExitPointAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 35);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_exitpoint_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:exitPoint");
        }


        /// <summary>
        /// Exit point WithLink form, built the same way as the entry point one: no Diagrams filter,
        /// null third argument, and the link id last.
        /// </summary>
        private IAction CreateExitPointWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 35);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_exitpoint_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:exitPoint", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of the exit point, with the same subjects as its "Add" counterpart.
        /// </summary>
        private IAction CreateExitPointFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 35);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_exitpoint_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20", "StateMachine" }
            }, "rc:pseudostate:exitPoint");
        }

        /// <summary>
        /// References use the "rc:cpreference" type family instead of "rc:pseudostate". They are
        /// allowed only on a "State20", not on a StateMachine.
        /// </summary>
        private IAction CreateAddEntryPointReferenceAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 40);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_entrypoint_reference_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20" }
            }, "rc:cpreference:entryPoint");
        }


        /// <summary>
        /// WithLink form of the entry point reference, restricted like its siblings to "State20"
        /// subjects.
        /// </summary>
        private IAction CreateEntryPointReferenceWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 40);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_entrypoint_reference_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "State20" }
            }, "rc:cpreference:entryPoint", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of the entry point reference, with descriptor number 40 to match the other
        /// two variants.
        /// </summary>
        private IAction CreateEntryPointReferenceFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 40);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_entrypoint_reference_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20" }
            }, "rc:cpreference:entryPoint");
        }

        /// <summary>
        /// Exit point reference, with type "rc:cpreference:exitPoint" and number 45 across all
        /// three variants.
        /// </summary>
        private IAction CreateAddExitPointReferenceAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 45);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_exitpoint_reference_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20" }
            }, "rc:cpreference:exitPoint");
        }


        /// <summary>
        /// WithLink form of the exit point reference, again with null before the link id.
        /// </summary>
        private IAction CreateExitPointReferenceWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 45);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_exitpoint_reference_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "State20" }
            }, "rc:cpreference:exitPoint", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of the exit point reference.
        /// </summary>
        private IAction CreateExitPointReferenceFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 45);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_exitpoint_reference_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20" }
            }, "rc:cpreference:exitPoint");
        }

        /// <summary>
        /// Regions have only the "Add" variant. They can be added to a State20 or a StateMachine,
        /// and most node actions below in turn take "Region20" as their subject.
        /// </summary>
        private IAction CreateAddRegionAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 50);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_region_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "State20", "StateMachine" }
            }, "Region20");
        }

        /// <summary>
        /// BaseCreateNodeActionWithSpecColors adds three arguments after the type id: the string
        /// "uml20" and two System.Drawing colors. Color.Black is the second, and Color.Empty, the
        /// "no color" value, is the third. Junctions use the same arguments.
        /// </summary>
        private IAction CreateAddInitialAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 60);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_initial_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:initial",
            "uml20", Color.Black, Color.Empty);
        }

        /// <summary>
        /// In the colored WithLink form, the link id is inserted between "uml20" and the two
        /// colors, instead of following a null as in BaseCreateNodeAction.
        /// </summary>
        private IAction CreateInitialWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 20);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer(createLinkActionId + "$create_initial_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:initial",
            "uml20", createLinkActionId, Color.Black, Color.Empty);
        }

        /// <summary>
        /// Palette form of the initial pseudostate, with the same "uml20" and color arguments as
        /// the "Add" form.
        /// </summary>
        private IAction CreateInitialFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 60);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_initial_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:initial",
            "uml20", Color.Black, Color.Empty);
        }

        /// <summary>
        /// Final states use the plain type id "FinalState20", not a pseudostate id, but are created
        /// with the same BaseCreateNodeAction as pseudostates.
        /// </summary>
        private IAction CreateAddFinalAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 70);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_final_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            },
            "FinalState20");
        }

        /// <summary>
        /// WithLink final state. It uses the BaseCreateNodeAction WithLink shape, with null before
        /// the link id.
        /// </summary>
        private IAction CreateFinalWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 70);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_final_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "FinalState20", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of the final state.
        /// </summary>
        private IAction CreateFinalFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 70);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_final_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "FinalState20");
        }

        /// <summary>
        /// Terminate pseudostate, created inside a region, with descriptor number 80 across its
        /// variants.
        /// </summary>
        private IAction CreateAddTerminateAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 80);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_terminate_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:terminate");
        }


        /// <summary>
        /// WithLink form of terminate.
        /// </summary>
        private IAction CreateTerminateWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 80);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_terminate_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:terminate", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of terminate.
        /// </summary>
        private IAction CreateTerminateFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 80);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_terminate_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:terminate");
        }

        /// <summary>
        /// Shallow history uses type "rc:pseudostate:shallowhistory" in lower case. That exact
        /// spelling must match the entries in the subject arrays below.
        /// </summary>
        private IAction CreateAddShallowHistoryAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 90);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_shallow_history_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:shallowhistory");
        }


        /// <summary>
        /// WithLink form of shallow history.
        /// </summary>
        private IAction CreateShallowHistoryWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 90);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_shallow_history_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:shallowhistory", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of shallow history.
        /// </summary>
        private IAction CreateShallowHistoryFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 90);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_shallow_history_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:shallowhistory");
        }

        /// <summary>
        /// Deep history, with type "rc:pseudostate:deephistory" and number 100 across its variants.
        /// </summary>
        private IAction CreateAddDeepHistoryAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 100);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_deep_history_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:deephistory");
        }


        /// <summary>
        /// WithLink form of deep history.
        /// </summary>
        private IAction CreateDeepHistoryWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 100);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_deep_history_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:deephistory", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of deep history.
        /// </summary>
        private IAction CreateDeepHistoryFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 100);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_deep_history_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:deephistory");
        }

        /// <summary>
        /// Fork and join use ForkJoinCreateAction instead of BaseCreateNodeAction. The same class
        /// handles both, told apart only by the type id passed here.
        /// </summary>
        private IAction CreateAddForkAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 110);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer("$create_fork_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:fork");
        }


        /// <summary>
        /// ForkJoinCreateAction takes the link id as its third argument, with no null placeholder
        /// before it.
        /// </summary>
        private IAction CreateForkWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 110);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_fork_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:fork", createLinkActionId);
        }

        /// <summary>
        /// Palette form of fork.
        /// </summary>
        private IAction CreateForkFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 110);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer("$create_fork_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:fork");
        }

        /// <summary>
        /// Join shares the fork action class, with type "rc:pseudostate:join" and number 120.
        /// </summary>
        private IAction CreateAddJoinAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 120);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer("$create_join_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:join");
        }

        /// <summary>
        /// WithLink form of join, using the same three-argument shape as the fork one.
        /// </summary>
        private IAction CreateJoinWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 120);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_join_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:join", createLinkActionId);
        }

        /// <summary>
        /// Palette form of join.
        /// </summary>
        private IAction CreateJoinFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 120);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer("$create_join_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:join");
        }
         
        /// <summary>
        /// Choice is a plain BaseCreateNodeAction. Unlike junction, it gets no color arguments.
        /// </summary>
        private IAction CreateAddChoiceAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 125);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_choice_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:choice");
        }

        /// <summary>
        /// WithLink form of choice.
        /// </summary>
        private IAction CreateChoiceWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 125);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_choice_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:choice", null, createLinkActionId);
        }

        /// <summary>
        /// Palette form of choice.
        /// </summary>
        private IAction CreateChoiceFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 125);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_choice_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:choice");
        }

        /// <summary>
        /// Junction uses the colored action class with the same "uml20", Color.Black and
        /// Color.Empty arguments as the initial pseudostate.
        /// </summary>
        private IAction CreateAddJunctionAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 127);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_junction_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Shortcuts, ActionUseArea.SubdiagramToolbar },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:junction",
            "uml20", Color.Black, Color.Empty);
        }

        /// <summary>
        /// WithLink form of junction, with the link id placed before the colors.
        /// </summary>
        private IAction CreateJunctionWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 127);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer(createLinkActionId + "$create_junction_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NavigationMenu },
                Subjects = { "Region20" }
            }, "rc:pseudostate:junction",
            "uml20", createLinkActionId, Color.Black, Color.Empty);
        }

        /// <summary>
        /// Palette form of junction.
        /// </summary>
        private IAction CreateJunctionFromToolboxAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 127);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_junction_20_toolbox", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" },
                Subjects = { "Region20" }
            }, "rc:pseudostate:junction",
            "uml20", Color.Black, Color.Empty);
        }

        /// <summary>
        /// Sits under "$diagram.basic.create_other_diagram", not a state-element group. It is
        /// offered from the new-diagram menu when a namespace or project is the subject, and
        /// CreateUml20DiagramAction receives the diagram type id to create.
        /// </summary>
        private IAction CreateStateChartDiagramAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 115);
            return new CreateUml20DiagramAction(new AbstractAction.ActionInitializer("$create_statechart_diagram_20", ActionKind.SynchShortcut, descriptor)
            {
                UseAreas = { ActionUseArea.NewDiagramMenu },
                Subjects = { "rc:design:Namespace20", "Project" },
            }, "StateDiagram20");
        }

        /// <summary>
        /// Creates "TransitionLink20" connections. Its initializer sets no Subjects; the allowed
        /// source types come from the "$create_transition_link_20" ActionInfo bound to
        /// SUBJECTS_TRANSITION_LINK.
        /// </summary>
        private IAction CreateAddTransitionLinkAction()
        {
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 130);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_transition_link_20", ActionKind.Asynch, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.NavigationMenu },
                Diagrams = { "StateDiagram20" }
            }, "TransitionLink20");
        }
        #endregion

        #region Subjects
        /// <summary>
        /// The broadest element list: every state-chart node type, plus "InternalTransition20",
        /// "Region20" and the diagram type itself, 18 entries in all. It does not include
        /// transition links. SUBJECTS_COPY and SUBJECTS_HYPERLINKS point at this same array.
        /// </summary>
        private static string[] SUBJECTS_CUT = new[]{"State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "InternalTransition20",
                "Region20", "StateDiagram20"
            };
        /// <summary>
        /// An alias, not a copy: both names refer to one array instance, so a change to an element
        /// through either name is seen by every ActionInfo given either. Static initializers run in
        /// textual order, so an alias must be declared after the field it copies, or it would read
        /// null.
        /// </summary>
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        /// <summary>
        /// Same contents as SUBJECTS_CUT minus "InternalTransition20", in a separate array.
        /// </summary>
        private static string[] SUBJECTS_PASTE = new[]{"State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "Region20", "StateDiagram20" 
            };

        /// <summary>
        /// Has the same 17 entries as SUBJECTS_PASTE but is its own array. SUBJECTS_ADD_AS_SHORTCUT
        /// aliases this one.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "Region20", "StateDiagram20" 
            };

        /// <summary>
        /// The widest list: SUBJECTS_CUT plus "TransitionLink20", 19 entries. It is shared by
        /// SUBJECTS_SHOW_ELEMENT_INFO, SUBJECTS_EDIT_CUSTOM_PROPERTIES,
        /// SUBJECTS_SELECT_IN_MODEL_VIEW and SUBJECTS_SHOW_HIDE.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "InternalTransition20", "Region20",
                "TransitionLink20", "StateDiagram20" 
            };

        /// <summary>
        /// Limited to node types handled by alignment. It leaves out the two history kinds, entry
        /// and exit points, their references, internal transitions and the diagram.
        /// SUBJECTS_PARTIAL_LAYOUT is this same array.
        /// </summary>
        private static string[] SUBJECTS_ALIGNMENT = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:terminate", "Region20"
            };

        /// <summary>
        /// The alignment types plus "TransitionLink20", kept in a separate array so adding a link
        /// type here does not change alignment.
        /// </summary>
        private static string[] SUBJECTS_ARRANGE_LINKS = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:terminate", "Region20",
                "TransitionLink20"
            };
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

        /// <summary>
        /// Only container types are listed here: states, state machines and regions.
        /// </summary>
        private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = new[]{"State20", "StateMachine", 
                "Region20"
        };

        /// <summary>
        /// Node types plus the diagram, without "InternalTransition20", "Region20" or
        /// "TransitionLink20".
        /// </summary>
        private static string[] SUBJECTS_ADD_NEW_ITEM = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "StateDiagram20"
            };

        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;
        /// <summary>
        /// SUBJECTS_DELETE without "StateDiagram20", so the diagram itself cannot be hidden through
        /// "$hide".
        /// </summary>
        private static string[] SUBJECTS_HIDE = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "InternalTransition20", "Region20",
                "TransitionLink20"
            };
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
        /// <summary>
        /// Only the diagram type, used by "$open_diagram".
        /// </summary>
        private static string[] SUBJECTS_OPEN_DIAGRAM = new[] { "StateDiagram20" };

        private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        /// <summary>
        /// Same entries as SUBJECTS_HIDE, but a separate array, so either can change without
        /// affecting the other.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "InternalTransition20",
                "Region20",
                "TransitionLink20"
            };
        /// <summary>
        /// Also has the same entries as SUBJECTS_HIDE, in its own array. Renaming the diagram is
        /// handled by "$rename_diagram".
        /// </summary>
        private static string[] SUBJECTS_RENAME = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "InternalTransition20", "Region20",
                "TransitionLink20" 
            };
        private static string[] SUBJECTS_HYPERLINKS = SUBJECTS_CUT;

        /// <summary>
        /// SUBJECTS_PASTE without the diagram type. ROUTE_SEL_LINKS_SUBJECTS below holds the same
        /// 16 entries in a separate array.
        /// </summary>
        private static string[] OPTIMIZE_SIZE_SUBJECTS = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "Region20"
            };
        /// <summary>
        /// Same contents as OPTIMIZE_SIZE_SUBJECTS, used for routing the links attached to selected
        /// nodes.
        /// </summary>
        private static string[] ROUTE_SEL_LINKS_SUBJECTS = new[] { "State20", "StateMachine",
                "FinalState20", "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "Region20"
            };
        /// <summary>
        /// Single-link routing and link-point deletion apply only to transition links.
        /// </summary>
        private static string[] ROUTE_LINK_SUBJECTS = new[] { "TransitionLink20" };
        /// <summary>
        /// Transition-link ends are allowed only on state, final and pseudostate or reference
        /// types. StateMachine, Region20, internal transitions and the diagram are left out.
        /// </summary>
        private static string[] SUBJECTS_TRANSITION_LINK = new[] { "State20", "FinalState20",
                "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate"
        };
        /// <summary>
        /// Node types plus "Region20", "Note" and "Image Node". It serves both "$create_note_link"
        /// and "$create_image_link", so notes and images can be linked to each other as well as to
        /// state-chart elements.
        /// </summary>
        private static string[] SUBJECTS_NOTE_LINK = new[] { "State20", "StateMachine",
                "FinalState20",
                "rc:pseudostate:initial",
                "rc:pseudostate:deephistory", "rc:pseudostate:shallowhistory",
                "rc:pseudostate:join", "rc:pseudostate:fork",
                "rc:pseudostate:junction", "rc:pseudostate:choice",
                "rc:pseudostate:entryPoint", "rc:pseudostate:exitPoint",
                "rc:cpreference:entryPoint", "rc:cpreference:exitPoint",
                "rc:pseudostate:terminate", "Region20",
                "Note",
                "Image Node" 
            };
        #endregion
    }
}
