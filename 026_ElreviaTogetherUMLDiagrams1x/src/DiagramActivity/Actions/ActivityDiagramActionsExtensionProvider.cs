/*
 * Builds the activity-diagram part of the action catalogue: menu groups, concrete action objects
 * and the action-info entries that bind existing action ids to activity-diagram subjects. The
 * constructor runs three steps in a fixed order: groups, then actions, then infos. Each element
 * kind (activity, decision, signal receipt, signal sending, swimlane) is built in up to four
 * variants: under the license-gated package group, in the toolbox, on the diagram and popup, and
 * in the shortcuts popup chained after a link. Every action pairs an ActionUIDescriptor (parent
 * group id plus a number and resource texts and icons) with an ActionInitializer (id, kind, use
 * areas, diagrams, subjects). The static subject arrays at the end are shared by many info
 * entries.
 */
using System;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;

using Elrevia.Together.UMLDiagrams1x.Common;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions;

using Elrevia.Together.InternalAPI.License;

//******************************************************************************
namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Actions
{
    /// <summary>
    /// Provider registered under the name "Activity Diagram"; all its registration goes through the
    /// base class helpers AddActionGroup, AddAction, AddActionInfo and RegisterAlignmentActions.
    /// </summary>
    internal class ActivityDiagramActionsExtensionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// The base receives the fixed name "Activity Diagram" and the caller's group. Groups are
        /// added first, so the two groups created here are already present when the actions that
        /// name them as parent ("$diagram.activity.elements" and "$create_objectflow_link") are
        /// added, and the infos come last, after every action object exists.
        /// </summary>
        public ActivityDiagramActionsExtensionProvider(string group) : base("Activity Diagram", group)
        {
            RegisterActionGroups();
            RegisterActions();
            RegisterActionInfos();
        }

        //**********************************************************************
        private void RegisterActionGroups()
        {
            // Parent group for the five in-package actions, nested under "$diagram.elements" with
            // number 10. It is registered even when the license check in RegisterActions fails, in
            // which case nothing in this file is placed in it.
            AddActionGroup(new ActionGroup
            (
                "$diagram.activity.elements",
                10,
                true,
                ResProvider.GetString("menu_text_diagram.activity.elements"),
                "$diagram.elements"
            ));

            // Group under "$create" whose id is also the id of the object-flow toolbox link action
            // and the prefix of every "$create_objectflow_link$create_..." action. The with-link
            // factories pass this id as their descriptor parent, so those chained actions hang off
            // this group.
            AddActionGroup(new ActionGroup
            (
                "$create_objectflow_link",
                2115,
                true,
                ResProvider.GetString("menu_text_create_objectflow_link"),
                "$create"
            ));
        }

        //**********************************************************************
        private void RegisterActions()
        {
            // Only the five in-package actions depend on the license check, and the check runs
            // once, while this provider is being constructed; toolbox, diagram, popup and shortcut
            // variants are added whatever it returns.
            if (LicenseManagerAccess.LicenseManager.IsDiagramAllowed("Activity Diagram") == true)
            {
                // In-package actions have no Diagrams entry and take namespace or "Project"
                // subjects, so they create elements from the model side rather than inside an open
                // diagram.
                AddAction(CreateActivityInPackageAction());
                AddAction(CreateDecisionInPackageAction());
                AddAction(CreateSignalReceiptInPackageAction());
                AddAction(CreateSignalSendInPackageAction());
                AddAction(CreateSwimlaneInPackageAction());
            }

            // Toolbox variants, grouped under "$create" with numbers 10, 12, 14, 16 and 65.
            AddAction(CreateActivityFromToolboxAction());
            AddAction(CreateDecisionFromToolboxAction());
            AddAction(CreateSignalReceiptFromToolboxAction());
            AddAction(CreateSignalSendFromToolboxAction());
            AddAction(CreateSwimlaneFromToolboxAction());

            // Diagram and popup variants, all under "$diagram.basic.create_new" with numbers 910
            // to 975.
            AddAction(CreateAddActivityAction());
            AddAction(CreateAddDecisionAction());
            AddAction(CreateAddSignalReceiptAction());
            AddAction(CreateAddSignalSendAction());
            AddAction(CreateAddSwimlaneAction());

            AddAction(CreateActivityDiagramAction());

            // Toolbox link action for object flows; its id "$create_objectflow_link" is reused
            // below as the prefix of the chained shortcut actions.
            AddAction(CreateAddObjectFlowLinkToolboxAction());

            // Each call builds a separate action whose id is the link id followed by the element
            // id, e.g. "$create_objectflow_link" + "$create_activity" gives
            // "$create_objectflow_link$create_activity", so two calls with different link ids
            // never share an id. Decision is built for the transition link only and object for the
            // object-flow link only, matching the subject arrays CREATE_TRANSITION_LINK_SUBJECTS
            // and CREATE_OBJECTFLOW_LINK_SUBJECTS at the end of the class.
            AddAction(CreateActivityWithLinkAction("$create_objectflow_link"));
            AddAction(CreateActivityWithLinkAction("$create_transition_link"));
            AddAction(CreateSignalReceiptWithLinkAction("$create_objectflow_link"));
            AddAction(CreateSignalReceiptWithLinkAction("$create_transition_link"));
            AddAction(CreateDecisionWithLinkAction("$create_transition_link"));
            AddAction(CreateSignalSendWithLinkAction("$create_objectflow_link"));
            AddAction(CreateSignalSendWithLinkAction("$create_transition_link"));
            AddAction(CreateObjectWithLinkAction("$create_objectflow_link"));
            // The fork-with-link actions come from the state chart provider's static factories;
            // only the object-flow variants are added here, and their shortcut-popup infos are
            // registered at the end of RegisterActionInfos.
            AddAction(StateChartDiagramActionsExtensionProvider.CreateHForkWithLinkAction("$create_objectflow_link"));
            AddAction(StateChartDiagramActionsExtensionProvider.CreateVForkWithLinkAction("$create_objectflow_link"));
        }

        //**********************************************************************
        private void RegisterActionInfos()
        {
            // These entries attach existing command ids to the subject arrays declared at the end
            // of the class; the null third argument is in the same position as the string array
            // passed to "$create_note_link" below.
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
            AddActionInfo(new ActionInfo("$add_newitem", SUBJECTS_ADD_NEW_ITEM, null));

            // Two-string form: one action id and one subject name.
            AddActionInfo(new ActionInfo("$paste_shortcut", "Activity Diagram"));

            AddActionInfo(new ActionInfo("$create_note", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_note", "Swimlane"));
            // Three-argument form with "Activity Diagram" given twice, the same shape used for the
            // image-node and object toolbox entries.
            AddActionInfo(new ActionInfo("$create_note_toolbox", "Activity Diagram", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_note_toolbox", "Swimlane"));
            // The note link is allowed from any subject in CREATE_NOTE_LINK_SUBJECTS, which
            // includes "Note" and "Image Node" as well as the activity elements, with "Activity
            // Diagram" as the extra array argument.
            AddActionInfo(new ActionInfo("$create_note_link", CREATE_NOTE_LINK_SUBJECTS, new string[] { "Activity Diagram" }));

            AddActionInfo(new ActionInfo("$create_image_node", "Activity Diagram", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", "Activity Diagram", "Activity Diagram"));
            // Null subject list with "Activity Diagram" in third position; the same action id
            // receives CREATE_NOTE_LINK_SUBJECTS further down.
            AddActionInfo(new ActionInfo("$create_image_link", null, "Activity Diagram"));

            // Object creation is offered on the diagram and inside a swimlane; the toolbox entry
            // for the diagram carries the extra "Activity Diagram" argument, the swimlane one does
            // not.
            AddActionInfo(new ActionInfo("$create_object", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_object", "Swimlane"));
            AddActionInfo(new ActionInfo("$create_object_toolbox", "Activity Diagram", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_object_toolbox", "Swimlane"));

            // State chart element ids are reused for activity diagrams; the same five ids are
            // granted to "Swimlane" a few lines below.
            AddActionInfo(new ActionInfo("$create_state", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_start", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_end", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_hfork", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_vfork", "Activity Diagram"));

            AddActionInfo(new ActionInfo("$create_state_toolbox", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_start_toolbox", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_end_toolbox", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_hfork_toolbox", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$create_vfork_toolbox", "Activity Diagram"));

            // These two state chart commands are bound to the "Activity" element only, not to
            // decisions or signals.
            AddActionInfo(new ActionInfo("$create_internal_transition", "Activity"));
            AddActionInfo(new ActionInfo("$create_deferred_event", "Activity"));

            AddActionInfo(new ActionInfo("$create_state", "Swimlane"));
            AddActionInfo(new ActionInfo("$create_start", "Swimlane"));
            AddActionInfo(new ActionInfo("$create_end", "Swimlane"));
            AddActionInfo(new ActionInfo("$create_hfork", "Swimlane"));
            AddActionInfo(new ActionInfo("$create_vfork", "Swimlane"));

            // Both entries use SUBJECTS_ADD_AS_SHORTCUT, which is the same array object as
            // SUBJECTS_DELETE_FROM_VIEW.
            AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
            AddActionInfo(new ActionInfo("$rename_diagram", "Activity Diagram"));

            // Single-array form; expand, collapse and brief view apply to "Activity" elements,
            // while the "_all_" variants below are bound to the diagram.
            AddActionInfo(new ActionInfo("$expand_element", new string[] { "Activity" }));
            AddActionInfo(new ActionInfo("$collapse_element", new string[] { "Activity" }));
            AddActionInfo(new ActionInfo("$brief_view", new string[] { "Activity" }));
            AddActionInfo(new ActionInfo("$expand_all_elements", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$collapse_all_elements", "Activity Diagram"));
            AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "Activity Diagram"));

            AddActionInfo(new ActionInfo("$update_diagram", "Activity Diagram"));

            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));

            AddActionInfo(new ActionInfo("$select_all", "Activity Diagram"));

            // Hide uses SUBJECTS_HIDE, which lists "Object Flow" but not "Activity Diagram";
            // show/hide uses SUBJECTS_DELETE, which lists both.
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));

            // Alignment entries are produced by the base helper from SUBJECTS_ALIGNMENT; partial
            // layout below reuses the same array object through SUBJECTS_PARTIAL_LAYOUT.
            base.RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
            AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
            AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
            AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));

            // One variable is reassigned for each toolbar button; each ActionInfo takes the
            // descriptor current at its construction.
            UIDescriptorInfo uiDescriptorInfo;

            // Toolbox buttons for state chart actions on the activity diagram. The numbers passed
            // here (18, 20, 22, 24, 26, 55, 60, 70) fall between the 10, 12, 14, 16, 65 and 75
            // given to this file's own "$create" toolbox descriptors.
            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 18);
            AddActionInfo(new ActionInfo("$create_state_toolbox", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 20);
            AddActionInfo(new ActionInfo("$create_start_toolbox", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 22);
            AddActionInfo(new ActionInfo("$create_end_toolbox", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 24);
            // "$create_history" is given a toolbox button here, though no plain subject binding
            // for it appears above.
            AddActionInfo(new ActionInfo("$create_history", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 26);
            // The button is attached to "$create_object", not to "$create_object_toolbox", which
            // received only subject bindings earlier.
            AddActionInfo(new ActionInfo("$create_object", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 55);
            AddActionInfo(new ActionInfo("$create_hfork_toolbox", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 60);
            AddActionInfo(new ActionInfo("$create_vfork_toolbox", uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.Toolbox, "Activity Diagram", 70);
            // Toolbox button for transition links, followed by the source subjects for both link
            // types; the object-flow link action built in this file sets no Subjects of its own,
            // so these lists supply them.
            AddActionInfo(new ActionInfo("$create_transition_link", uiDescriptorInfo));
            AddActionInfo(new ActionInfo("$create_objectflow_link", CREATE_OBJECTFLOW_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$create_transition_link", CREATE_TRANSITION_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$create_note_link", CREATE_NOTE_LINK_SUBJECTS));

            // The combined id follows the same concatenation as the with-link factories, here
            // "$create_note_link" + "$create_note".
            AddActionInfo(new ActionInfo("$create_note_link$create_note", "Activity Diagram"));
            // Image links share the note-link subject array, so any element that can start a note
            // link can also start an image link.
            AddActionInfo(new ActionInfo("$create_image_link", CREATE_NOTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "Activity Diagram"));

            // Shortcut-popup entries for state chart elements created after a link; the numbers
            // 930 to 970 sit between the 910 to 975 used by this file's own with-link descriptors.
            // Each AddSubjects call here passes a one-element array, and three calls add "Activity
            // Diagram", "State" and "Swimlane".
            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 930);
            ActionInfo actionInfo = new ActionInfo("$create_transition_link$create_state", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 945);
            // History after a transition is bound to "State" only, unlike the other chained
            // entries that also list the diagram and swimlanes.
            actionInfo = new ActionInfo("$create_transition_link$create_history", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "State" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 935);
            actionInfo = new ActionInfo("$create_transition_link$create_start", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 940);
            actionInfo = new ActionInfo("$create_transition_link$create_end", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            // The transition and object-flow fork entries share number 965 (and the vfork pair
            // below shares 970); they differ only in the link prefix of the id.
            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 965);
            actionInfo = new ActionInfo("$create_transition_link$create_hfork", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 965);
            // Pairs with the action added from
            // StateChartDiagramActionsExtensionProvider.CreateHForkWithLinkAction("$create_objectflow_link")
            // in RegisterActions.
            actionInfo = new ActionInfo("$create_objectflow_link$create_hfork", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 970);
            actionInfo = new ActionInfo("$create_transition_link$create_vfork", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);

            uiDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ToolbarButton, ActionUseArea.ShortcutsPopup, "Activity Diagram", 970);
            // Pairs with the object-flow vfork action added in RegisterActions.
            actionInfo = new ActionInfo("$create_objectflow_link$create_vfork", uiDescriptorInfo);
            actionInfo.AddSubjects(new string[] { "Activity Diagram" });
            actionInfo.AddSubjects(new string[] { "State" });
            actionInfo.AddSubjects(new string[] { "Swimlane" });
            AddActionInfo(actionInfo);
        }

        //**********************************************************************
        private IAction CreateObjectWithLinkAction(string createLinkActionId)
        {
            // The descriptor parent is the link id itself, so for "$create_objectflow_link" the
            // item lands in the group registered at the top of the class, with number 960.
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 960);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "menu_text_create_object", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_object16", ResProvider);

            // For "$create_objectflow_link" the id becomes
            // "$create_objectflow_link$create_object". A CreateUmlNodeAction is used here instead
            // of BaseActivityDiagramAction, with "Object", "uml15" and the link id as arguments.
            return new CreateUmlNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_object", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup },
                Diagrams = { "Activity Diagram" },
                Subjects = { "Activity Diagram" }
            }, "Object", "uml15", createLinkActionId);
        }

        //**********************************************************************
        private IAction CreateAddActivityAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 910);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_activity", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_activity16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_activity16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_activity", ResProvider);

            // Offered in activity diagrams when the subject is the diagram, a State or a Swimlane;
            // the last argument is the element type the action creates.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_activity", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Activity");
        }

        //**********************************************************************
        private IAction CreateActivityWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 910);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_activity", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_activity16", ResProvider);

            // The id is the link id plus "$create_activity", e.g.
            // "$create_transition_link$create_activity", and the link id is also passed to the
            // action as its last argument; it is visible only in the shortcuts popup.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_activity", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Activity", createLinkActionId);
        }

        //**********************************************************************
        private IAction CreateActivityFromToolboxAction()
        {
            // ButtonText and Name read the same resource key; the number 10 places it first among
            // this file's "$create" descriptors.
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 10);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_activity", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_activity", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_activity16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_activity", ResProvider);

            // Besides the diagram, State and Swimlane subjects, the toolbox version also accepts
            // the two namespace subjects, unlike the diagram and popup version.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_activity_toolbox", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane", "rc:design:Namespace", "rc:Namespace"}
            }, "Activity");
        }

        //**********************************************************************
        private IAction CreateActivityInPackageAction()
        {
            // Parent is the group "$diagram.activity.elements" registered in RegisterActionGroups.
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.activity.elements", 910);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_activity", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_activity16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_activity16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_activity", ResProvider);

            // No Diagrams entry is set; the subjects are namespaces and "Project" only.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_activity_in_package", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Subjects = { "rc:design:Namespace", "rc:Namespace", "Project"}
            }, "Activity");
        }

        //**********************************************************************
        private IAction CreateAddDecisionAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 915);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_decision", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_decision16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_decision16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_decision", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_decision", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Decision");
        }

        //**********************************************************************
        private IAction CreateDecisionWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 915);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_decision", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_decision16", ResProvider);

            // E.g. "$create_transition_link" + "$create_decision" gives
            // "$create_transition_link$create_decision".
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_decision", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Decision", createLinkActionId);
        }

        //**********************************************************************
        private IAction CreateDecisionFromToolboxAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 12);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_decision", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_decision", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_decision16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_decision", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_decision_toolbox", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane", "rc:design:Namespace", "rc:Namespace"}
            }, "Decision");
        }

        //**********************************************************************
        private IAction CreateDecisionInPackageAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.activity.elements", 915);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_decision", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_decision16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_decision16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_decision", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_decision_in_package", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Subjects = { "rc:design:Namespace", "rc:Namespace", "Project"}
            }, "Decision");
        }

        //**********************************************************************
        private IAction CreateAddSignalReceiptAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 920);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_receipt", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalreceipt16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalreceipt16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_receipt", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_receipt", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Signal Receipt");
        }

        //**********************************************************************
        private IAction CreateSignalReceiptWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 920);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_receipt", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalreceipt16", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_signal_receipt", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Signal Receipt", createLinkActionId);
        }

        //**********************************************************************
        private IAction CreateSignalReceiptFromToolboxAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 14);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_signal_receipt", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_signal_receipt", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalreceipt16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_receipt", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_receipt_toolbox", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane", "rc:design:Namespace", "rc:Namespace"}
            }, "Signal Receipt");
        }

        //**********************************************************************
        private IAction CreateSignalReceiptInPackageAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.activity.elements", 920);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_receipt", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalreceipt16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalreceipt16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_receipt", ResProvider);

            // As with the other in-package actions, only namespace and "Project" subjects are
            // listed.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_receipt_in_package", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Subjects = { "rc:design:Namespace", "rc:Namespace", "Project" }
            }, "Signal Receipt");
        }

        //**********************************************************************
        private IAction CreateAddSignalSendAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 925);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_send", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalsend16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalsend16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_send", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_send", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Signal Sending");
        }

        //**********************************************************************
        private IAction CreateSignalSendWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 925);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_send", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalsend16", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_signal_send", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane"}
            }, "Signal Sending", createLinkActionId);
        }

        //**********************************************************************
        private IAction CreateSignalSendFromToolboxAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 16);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_signal_send", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_signal_send", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalsend16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_send", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_send_toolbox", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "State", "Swimlane", "rc:design:Namespace", "rc:Namespace"}
            }, "Signal Sending");
        }

        //**********************************************************************
        private IAction CreateSignalSendInPackageAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.activity.elements", 925);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_signal_send", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_signalsend16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_signalsend16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_signal_send", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_signal_send_in_package", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Subjects = { "rc:design:Namespace", "rc:Namespace", "Project"}
            }, "Signal Sending");
        }

        //**********************************************************************
        private IAction CreateAddSwimlaneAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 975);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_swimline", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_swimlane16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_swimlane16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_swimline", ResProvider);

            // Subjects are limited to the diagram, so swimlanes are not offered inside a State or
            // another Swimlane. Two colors follow the element type: an opaque gray with red, green
            // and blue each 200, and Color.Empty.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_swimline", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram"}
            }, "Swimlane", Color.FromArgb(200, 200, 200), Color.Empty);
        }

        //**********************************************************************
        private IAction CreateSwimlaneWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 975);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_swimline", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_swimlane16", ResProvider);

            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_swimline", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram"}
            }, "Swimlane", createLinkActionId, Color.FromArgb(200, 200, 200), Color.Empty);
        }

        //**********************************************************************
        private IAction CreateSwimlaneFromToolboxAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 65);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_swimline", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_swimline", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_swimlane16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_swimline", ResProvider);

            // Subjects are the diagram and the two namespace kinds; State and Swimlane are absent.
            // The same two colors as the diagram and popup variant are passed.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_swimline_toolbox", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"},
                Subjects = { "Activity Diagram", "rc:design:Namespace", "rc:Namespace"}
            }, "Swimlane", Color.FromArgb(200, 200, 200), Color.Empty);
        }

        //**********************************************************************
        private IAction CreateSwimlaneInPackageAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.activity.elements", 975);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "text_create_swimline", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_swimlane16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_swimlane16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_swimline", ResProvider);

            // Unlike the diagram and toolbox swimlane variants, no color arguments are passed
            // here.
            return new BaseActivityDiagramAction(new AbstractAction.ActionInitializer("$create_swimline_in_package", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Diagram, ActionUseArea.Popup},
                Subjects = { "rc:design:Namespace", "rc:Namespace", "Project"}
            }, "Swimlane");
        }

        //**********************************************************************
        private IAction CreateActivityDiagramAction()
        {
            // Placed under "$diagram.basic.create_other_diagram" with number 55; it sets a Label
            // and an alternate large icon rather than a Name.
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 55);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "activity_diagram16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateLargeIcon, "activity_diagram32", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Label, "label_create_activity_diagram", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_activity_diagram", ResProvider);

            // Uses BaseCreateDiagramAction with the diagram type "Activity Diagram" and the
            // NodesAndEdges use area.
            return new BaseCreateDiagramAction(new AbstractAction.ActionInitializer("$create_activity_diagram", ActionKind.Diagram, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.NodesAndEdges },
                Subjects = { "rc:Namespace", "rc:design:Namespace", "Project"}
            }, "Activity Diagram");
        }

        //**********************************************************************
        private IAction CreateAddObjectFlowLinkToolboxAction()
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 75);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.ButtonText, "tb_text_create_objectflow_link", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.Name, "tb_text_create_objectflow_link", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.LargeIcon, "tb_objectflow_link16", ResProvider);
            actionUiDescriptor.SetUIResourceImage(ActionUIResource.AlternateSmallIcon, "tb_objectflow_link16", ResProvider);
            actionUiDescriptor.SetUIResourceText(ActionUIResource.DescriptionInStatusBar, "action_description_create_objectflow_link", ResProvider);

            // Kind is ActionKind.Link and the link type is "Object Flow"; no Subjects are given
            // here, and the "$create_objectflow_link" subject binding comes from
            // CREATE_OBJECTFLOW_LINK_SUBJECTS in RegisterActionInfos.
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_objectflow_link", ActionKind.Link, actionUiDescriptor)
            {
                UseAreas = { ActionUseArea.Toolbox, ActionUseArea.ShortcutsPopup},
                Diagrams = { "Activity Diagram"}
            }, "Object Flow");
        }

        //**********************************************************************
        private static string[] SUBJECTS_CUT = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Activity Diagram" };
        /// <summary>
        /// Same array object as SUBJECTS_CUT, so a change to one element is seen through both
        /// names.
        /// </summary>
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        /// <summary>
        /// A separate array with the same six names as SUBJECTS_CUT; editing one does not change
        /// the other.
        /// </summary>
        private static string[] SUBJECTS_PASTE = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Activity Diagram" };
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Activity Diagram" };
        /// <summary>
        /// The only list among cut, paste and delete that includes "Object Flow" as well as
        /// "Activity Diagram"; several aliases below point to this array.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Object Flow", "Activity Diagram" };
        /// <summary>
        /// Includes "Object Flow" but not "Activity Diagram".
        /// </summary>
        private static string[] SUBJECTS_ARRANGE_LINKS = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Object Flow" };
        /// <summary>
        /// The five node element types; SUBJECTS_PARTIAL_LAYOUT shares this array object.
        /// </summary>
        private static string[] SUBJECTS_ALIGNMENT = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane" };
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
        /// <summary>
        /// Inner layout is bound only to the two element types listed.
        /// </summary>
        private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = new string[] { "Activity", "Swimlane" };
        private static string[] SUBJECTS_ADD_NEW_ITEM = new string[] { "Swimlane", "Activity Diagram" };
        /// <summary>
        /// Aliases the delete-from-view array, so add-as-shortcut and navigate-to-element share it.
        /// </summary>
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_HIDE = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Object Flow" };
        /// <summary>
        /// Edit custom properties, select in model view and show/hide all share the SUBJECTS_DELETE
        /// array object.
        /// </summary>
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;
        /// <summary>
        /// Used for "$open_diagram"; only the diagram type is listed.
        /// </summary>
        private static string[] SUBJECTS_OPEN_DIAGRAM = new string[] { "Activity Diagram" };
        private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        /// <summary>
        /// Same names as SUBJECTS_HIDE, but a distinct array.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Object Flow" };
        private static string[] SUBJECTS_RENAME = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Object Flow" };

        /// <summary>
        /// Used for both note links and image links; it lists "Note" and "Image Node" so those
        /// nodes can also start a link.
        /// </summary>
        private static string[] CREATE_NOTE_LINK_SUBJECTS = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Swimlane", "Note", "Image Node" };
        /// <summary>
        /// Object-flow sources: "Object" and "Synchronization Bar" appear but "Decision" does not,
        /// consistent with the decision chained action being built for the transition link only.
        /// </summary>
        private static string[] CREATE_OBJECTFLOW_LINK_SUBJECTS = new string[] { "Activity", "Signal Sending", "Object", "Synchronization Bar", "Signal Receipt" };
        /// <summary>
        /// Transition sources include start and end states but not "Object".
        /// </summary>
        private static string[] CREATE_TRANSITION_LINK_SUBJECTS = new string[] { "Activity", "Decision", "Signal Receipt", "Signal Sending", "Start State", "Synchronization Bar", "End State" };
    }
}
