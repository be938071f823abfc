/*
 * Registers the activity 2.0 diagram's menu groups, creation actions and per-action availability
 * rules with a base action provider. The constructor runs three steps in a fixed order: groups,
 * then actions, then action infos. Each Create… method pairs an ActionUIDescriptor (a menu or
 * toolbox path plus a number) with an ActionInitializer (action ID, use areas, diagram kinds,
 * subject kinds) and wraps them in a creation action for one element kind. Most element kinds come
 * in three variants: popup menu, toolbox, and "with link", where the last is built once per link
 * group inside a loop. The static string arrays list element kinds and are handed to ActionInfo
 * entries that attach shared commands such as cut, delete or layout to those kinds.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Actions
{
    /// <summary>
    /// Provider for the activity 2.0 diagram. It keeps no instance state of its own: everything it
    /// builds is passed to the base through AddActionGroup, AddAction and AddActionInfo. Its only
    /// shared data are the static subject arrays below, several of which are aliases of one
    /// another.
    /// </summary>
    internal class ActionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// Adds the three menu groups that other registrations refer to by ID. Two of these IDs,
        /// Create.Group_ControlFlow and Create.Group_Activity_ObjectFlowLink, are used three times:
        /// as group IDs here, as the loop values in RegisterActions, and as ActionInfo IDs in
        /// RegisterActionInfos. Renaming one means changing all three uses together.
        /// </summary>
        private void RegisterActionGroups()
        {
            // Element group, with display text from the resource key and parent path
            // "$diagram.elements". CreateActivityInPackageAction passes this group's ID as its
            // descriptor path, so that action is placed inside this group.
            AddActionGroup(new ActionGroup(Create.Group_Activity_Activity20_Elements, 10, true, ActionExtensionProvider.ResProvider.GetString("menu_text_diagram.activity20.elements"), "$diagram.elements"));
            // Group for creating a node at the end of a control flow link. Each with-link action
            // built for this ID also passes the ID as its descriptor path, so those actions are
            // placed under this group, which itself hangs under Create.GROUP.
            AddActionGroup(new ActionGroup(Create.Group_ControlFlow, 2137, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_control_flow_link20"), Create.GROUP));
            // Same as the control flow group, but for object flow links. The loop in
            // RegisterActions builds a second, separate set of with-link actions keyed by this ID.
            AddActionGroup(new ActionGroup(Create.Group_Activity_ObjectFlowLink, 2138, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_object_flow_link20"), Create.GROUP));
        }

        /// <summary>
        /// The base receives the fixed name "ActivityDiagram20" together with the caller's group
        /// string. The three register calls then run in order, so the base has groups, then
        /// actions, then infos added to it.
        /// </summary>
        public ActionProvider(String group)
            : base("ActivityDiagram20", group)
        {
            // Groups are added first. That way every group ID that a later action descriptor names
            // as its path has already been added by the time that action is.
            RegisterActionGroups();
            RegisterActions();
            // Runs last and reads the static subject arrays. C# completes static field
            // initializers before any instance constructor body runs, so none of those arrays is
            // null here.
            RegisterActionInfos();
        }


        /// <summary>
        /// Builds every creation action and adds it to the base. The list runs in this order: popup
        /// creators, the diagram creator, the two link creators, then the toolbox creators. After
        /// that, the loop adds the with-link creators once per link group. Each creator returns a
        /// new IAction, so nothing is shared between calls.
        /// </summary>
        private void RegisterActions()
        {
            // Creates an activity inside a namespace or project. Unlike the other popup creators,
            // this one is placed in the activity elements group rather than on the basic
            // create-new path.
            AddAction(CreateActivityInPackageAction());
            AddAction(CreateAddActivityAction());
            // The sub-partition creator is registered ahead of the horizontal and vertical
            // partition creators. Its descriptor number, 17, sorts after theirs, 15 and 16, so
            // insertion order here does not match the descriptor numbers.
            AddAction(CreateAddActivitySubPartitionAction());
            AddAction(CreateAdd_H_ActivityPartitionAction());
            AddAction(CreateAdd_V_ActivityPartitionAction());
            AddAction(CreateAddActivityParameterAction());
            AddAction(CreateAddActionAction());
            AddAction(CreateAddInitialAction());
            AddAction(CreateAddActivityFinalAction());
            AddAction(CreateAddDecisionAction());
            AddAction(CreateAddMergeAction());
            AddAction(CreateAddForkAction());
            AddAction(CreateAddJoinAction());
            AddAction(CreateAddFlowFinalAction());
            AddAction(CreateAddInputPinAction());
            AddAction(CreateAddOutputPinAction());
            AddAction(CreateAddValuePinAction());
            AddAction(CreateAddObjectNodeAction());
            AddAction(CreateAddCentralBufferAction());
            AddAction(CreateAddDataStoreAction());
            AddAction(CreateAddAcceptEventAction());
            AddAction(CreateAddAcceptTimeEventAction());
            AddAction(CreateAddSendSignalAction());
            // Creator for a new activity 2.0 diagram, offered on an empty-surface popup and not on
            // the diagram itself.
            AddAction(CreateActivityDiagramAction());
            // Control flow and object flow link creators. Both are built with
            // ACTIONKIND_CONTAINER, while every node creator in this class uses ACTIONKIND_NORMAL.
            AddAction(CreateAddContolFlowAction());
            AddAction(CreateAddObjectFlowAction());
            // Toolbox variants follow. Each one carries the same descriptor number as its popup
            // counterpart, but on the diagram-create path and with an ID taken from a *_Toolbox
            // constant or a literal ending in "_toolbox".
            AddAction(CreateActivityFromToolboxAction());
            AddAction(CreateActivitySubPartitionFromToolboxAction());
            AddAction(CreateActivityParameterFromToolboxAction());
            AddAction(CreateActionFromToolboxAction());
            AddAction(CreateInitialFromToolboxAction());
            AddAction(CreateActivityFinalFromToolboxAction());
            AddAction(CreateDecisionFromToolboxAction());
            AddAction(CreateMergeFromToolboxAction());
            AddAction(CreateForkFromToolboxAction());
            AddAction(CreateJoinFromToolboxAction());
            AddAction(CreateFlowFinalFromToolboxAction());
            AddAction(CreateInputPinFromToolboxAction());
            AddAction(CreateOutputPinFromToolboxAction());
            AddAction(CreateValuePinFromToolboxAction());
            AddAction(CreateObjectNodeFromToolboxAction());
            AddAction(CreateCentralBufferFromToolboxAction());
            AddAction(CreateDataStoreFromToolboxAction());
            AddAction(CreateAcceptEventFromToolboxAction());
            AddAction(CreateAcceptTimeEventFromToolboxAction());
            AddAction(CreateSendSignalFromToolboxAction());

            // The two link group IDs. Each one produces a complete set of with-link creators, so
            // element kinds reachable from a control flow end and from an object flow end get
            // separate actions.
            String[] _CREATE_LINK_ACTION_IDS = new String[] { Create.Group_ControlFlow, Create.Group_Activity_ObjectFlowLink };
            // Every creator called in this loop runs twice. For example,
            // CreateActionWithLinkAction produces one action with ID Group_ControlFlow + Action20
            // and one with ID Group_Activity_ObjectFlowLink + Action20. Both are placed under
            // their own group path, and their IDs differ only by prefix. Adding an element kind
            // here gives it an entry in both groups.
            foreach (String _CREATE_LINK_ACTION_ID in _CREATE_LINK_ACTION_IDS)
            {
                // Each with-link creator builds its action ID by concatenation: link group ID
                // first, then the element's create ID. Two element IDs must therefore not share a
                // suffix that could make two concatenations equal.
                AddAction(CreateActivityParameterWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateActionWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateInitialWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateActivityFinalWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateDecisionWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateMergeWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateForkWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateJoinWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateFlowFinalWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateInputPinWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateOutputPinWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateValuePinWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateObjectNodeWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateCentralBufferWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateDataStoreWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateAcceptEventWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateAcceptTimeEventWithLinkAction(_CREATE_LINK_ACTION_ID));
                AddAction(CreateSendSignalWithLinkAction(_CREATE_LINK_ACTION_ID));
            }
        }


        /// <summary>
        /// Attaches shared commands to element kinds. Each ActionInfo receives an action ID, a
        /// subject array or a single diagram kind, and in some cases a third argument: either null
        /// or DiagramConstants.ACTIVITYDIAGRAM20. Whether an entry uses two arguments or three is
        /// taken exactly as written. Several IDs appear more than once with different subjects, and
        /// the alignment IDs are registered through a base helper.
        /// </summary>
        private void RegisterActionInfos()
        {
            // Copy shares the cut array instance, so both commands apply to the same kinds. Paste
            // is narrower: among nodes it lists only activity, the plain and event/signal actions,
            // and the anonymous object node.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_CUT, SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_COPY, SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_PASTE, SUBJECTS_PASTE, null));
            // Delete uses the widest node list, which also covers partitions, pins, the parameter
            // node and both flow kinds. Delete-from-view omits pins, the parameter node,
            // partitions and flows.
            AddActionInfo(new ActionInfo(Create.Delete, SUBJECTS_DELETE, null));
            AddActionInfo(new ActionInfo(Create.DeleteFromView, SUBJECTS_DELETE_FROM_VIEW, null));
            // Paste-shortcut, rename-diagram, update-diagram and select-all take a single diagram
            // kind instead of an array. This is the two-argument ActionInfo form.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_PASTE_SHORTCUT, DiagramConstants.ACTIVITYDIAGRAM20));
            // Note creation is registered here for the diagram kind as both subject and third
            // argument. It is registered again below for the activity20 kind with no third
            // argument, so the same action ID carries two infos.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE, DiagramConstants.ACTIVITYDIAGRAM20, DiagramConstants.ACTIVITYDIAGRAM20));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE_FROM_TOOBOX, DiagramConstants.ACTIVITYDIAGRAM20, DiagramConstants.ACTIVITYDIAGRAM20));
            // Note link creation has a null subject and the diagram kind as third argument. A
            // second info for the same ID, further down, supplies SUBJECTS_NOTE_LINK as its
            // subjects.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE_LINK, null, DiagramConstants.ACTIVITYDIAGRAM20));
            // Second registration of the note ID and its toolbox twin, this time with activity20
            // as subject and no third argument.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE_FROM_TOOBOX, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20));
            // Image creation mirrors the note registrations for the diagram kind. Unlike notes, it
            // gets no activity20 entry.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE, DiagramConstants.ACTIVITYDIAGRAM20, DiagramConstants.ACTIVITYDIAGRAM20));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE_FROM_TOOBOX, DiagramConstants.ACTIVITYDIAGRAM20, DiagramConstants.ACTIVITYDIAGRAM20));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE_LINK, null, DiagramConstants.ACTIVITYDIAGRAM20));
            // Add-as-shortcut and navigate-to-element both use SUBJECTS_ADD_AS_SHORTCUT, which is
            // the same array instance as SUBJECTS_DELETE_FROM_VIEW.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_ADD_AS_SHORTCUT, SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_NAVIGATE_TO_ELEMENT, SUBJECTS_ADD_AS_SHORTCUT, null));
            // Open-diagram applies only to the diagram kind. Show-elements-on-diagram uses the
            // hide array, so it covers every node kind plus partitions and both flows, but not the
            // diagram.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_OPEN_DIAGRAM, SUBJECTS_OPEN_DIAGRAM, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_SHOW_ELEMENTS_ON_DIAGRAM, SUBJECTS_SHOW_ON_DIAGRAM, null));
            // Rename covers the same element kinds as hide, listed in a different order.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_RENAME, SUBJECTS_RENAME, null));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_RENAME_DIAGRAM, DiagramConstants.ACTIVITYDIAGRAM20));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_UPDATE_DIAGRAM, DiagramConstants.ACTIVITYDIAGRAM20));
            // Custom properties and select-in-model-view both reuse the delete array, so all three
            // commands cover the same kinds, including the diagram kind.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_EDIT_CUSTOM_PROPERTIES, SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_SELECT_IN_MODEL_VIEW, SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_SELECT_ALL, DiagramConstants.ACTIVITYDIAGRAM20));
            // Hide and show/hide use the two-argument form with arrays. Show/hide points at the
            // delete array, so it includes the diagram kind, which the hide array does not.
            AddActionInfo(new ActionInfo(Utils.Actions.IDS_HIDE, SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_SHOW_HIDE, SUBJECTS_SHOW_HIDE));
            // The static hyperlinks, dynamic hyperlinks and create-diagram-and-hyperlink actions
            // share one subject array: every node kind, partitions and the diagram, but no flows.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_HYPERLINKS, SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_HYPERLINKS_DYNAMIC, SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATENEWDIAGRAMANDADDHYPERLINK, SUBJECTS_HYPERLINKS, null));
            // Alignment infos are added by a base helper rather than one AddActionInfo call per
            // ID. It receives the alignment array, which holds node kinds only, with no
            // partitions, parameter node, pins, flows or diagram.
            RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
            // Partial layout shares the alignment array instance. Inner-substructure layout
            // applies only to activities and partitions, and arrange-links adds both flow kinds to
            // the alignment kinds.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_PARTIAL_LAYOUT, SUBJECTS_PARTIAL_LAYOUT, null));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_LAYOUT_INNER_SUBSTRUCTURE, SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_ARRANGE_LINKS, SUBJECTS_ARRANGE_LINKS, null));
            // Optimize-size covers nodes and partitions. Route-selected-links covers nodes without
            // partitions. Both leave out flows.
            AddActionInfo(new ActionInfo(IDConstants.ACTIONID_OPTIMIZE_SELECTED_SIZE, OPTIMIZE_SIZE_SUBJECTS));
            AddActionInfo(new ActionInfo(IDConstants.ACTIONID_ROUTE_SEL_LINKS, ROUTE_SEL_LINKS_SUBJECTS));
            // Route-link and delete-link-point share the same two-entry array of control flow and
            // object flow, so they are offered only on links.
            AddActionInfo(new ActionInfo(IDConstants.ACTIONID_ROUTE_Sel_LINK, ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo(IDConstants.ACTIONID_DELETE_LINK_POINT, ROUTE_LINK_SUBJECTS));
            // The two link group IDs get their own infos. Their subject arrays are distinct
            // instances with identical contents: every node kind except partitions, plus image and
            // note.
            AddActionInfo(new ActionInfo(Create.Group_ControlFlow, SUBJECTS_NOTE_LINK));
            AddActionInfo(new ActionInfo(Create.Group_Activity_ObjectFlowLink, SUBJECTS_OBJECTFLOW_LINK));
            // Note link and image link get a second info each, with subjects from
            // SUBJECTS_NOTE_LINK, in addition to the null-subject entries registered earlier.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE_LINK, SUBJECTS_NOTE_LINK));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE_LINK, SUBJECTS_NOTE_LINK));
            // These IDs follow the same concatenation scheme as the with-link actions: link ID
            // followed by node ID. For example, ACTIONID_CREATE_NOTE_LINK + ACTIONID_CREATE_NOTE
            // names the note creator offered at a note link's end, limited to the diagram kind.
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE_LINK + Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_NOTE, DiagramConstants.ACTIVITYDIAGRAM20));
            AddActionInfo(new ActionInfo(Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE_LINK + Elrevia.Together.Diagram.Basics.IDConstants.ACTIONID_CREATE_IMAGE, DiagramConstants.ACTIVITYDIAGRAM20));
        }

        /// <summary>
        /// Base list of node kinds plus the diagram kind. It has no partition and no flow entries.
        /// Cut and copy use it directly, and several other arrays are defined by adding to or
        /// removing from this same set of kinds.
        /// </summary>
        static String[] SUBJECTS_CUT = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            DiagramConstants.ACTIVITYDIAGRAM20
        };

        /// <summary>
        /// Plain reference assignment, so SUBJECTS_COPY is the very same array object as
        /// SUBJECTS_CUT. C# runs static initializers in textual order, so moving this line above
        /// SUBJECTS_CUT would leave it null.
        /// </summary>
        static String[] SUBJECTS_COPY = SUBJECTS_CUT;

        /// <summary>
        /// Paste targets: activity, the three event/signal action kinds, the plain action, the
        /// anonymous object node and the diagram. The trailing comma in the initializer is legal C#
        /// and adds no element.
        /// </summary>
        static String[] SUBJECTS_PASTE = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            DiagramConstants.ACTIVITYDIAGRAM20,
        };

        /// <summary>
        /// The cut list without the parameter node and the three pin kinds.
        /// SUBJECTS_ADD_AS_SHORTCUT refers to this same instance.
        /// </summary>
        static String[] SUBJECTS_DELETE_FROM_VIEW = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            DiagramConstants.ACTIVITYDIAGRAM20
        };

        /// <summary>
        /// The widest list in the class: every node kind, partitions, both flow kinds and the
        /// diagram. It is aliased by the show-element-info, custom-properties, select-in-model-view
        /// and show/hide arrays, so any edit here changes all of them.
        /// </summary>
        static String[] SUBJECTS_DELETE = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            DiagramConstants.ACTIVITYDIAGRAM20
        };

        /// <summary>
        /// The delete-from-view list without the diagram kind. It is passed to
        /// RegisterAlignmentActions and aliased by SUBJECTS_PARTIAL_LAYOUT.
        /// </summary>
        static String[] SUBJECTS_ALIGNMENT = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
        };

        /// <summary>
        /// The alignment kinds plus control flow and object flow, so arrange-links can also be
        /// applied with a flow selected.
        /// </summary>
        static String[] SUBJECTS_ARRANGE_LINKS = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20,
        };

        /// <summary>
        /// Alias sharing the alignment array instance. It must stay below SUBJECTS_ALIGNMENT so
        /// that, in textual initialization order, it does not read null.
        /// </summary>
        static String[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

        /// <summary>
        /// Only the two container kinds, activity and partition, are listed for inner-substructure
        /// layout.
        /// </summary>
        static String[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = new String[]{ 
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, 
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition 
        }; 

        /// <summary>
        /// Three aliases follow. Each copies a reference, not the contents, so every alias reflects
        /// its source array, and each source must be declared above its alias.
        /// </summary>
        static String[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        static String[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
        /// <summary>
        /// Custom properties reuse the delete array, so the diagram kind and both flows are
        /// included.
        /// </summary>
        static String[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

        /// <summary>
        /// Every node kind, partitions and both flows, but not the diagram. This is the delete list
        /// without ACTIVITYDIAGRAM20. SUBJECTS_SHOW_ON_DIAGRAM aliases it.
        /// </summary>
        static String[] SUBJECTS_HIDE = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20
        };

        /// <summary>
        /// Select-in-model-view shares the delete array instance.
        /// </summary>
        static String[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

        /// <summary>
        /// Single-entry array, so open-diagram is registered for the diagram kind alone.
        /// </summary>
        static String[] SUBJECTS_OPEN_DIAGRAM = new String[]{ DiagramConstants.ACTIVITYDIAGRAM20 };
        /// <summary>
        /// Show/hide shares the delete array, so, unlike hide, it includes the diagram kind.
        /// </summary>
        static String[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        /// <summary>
        /// Show-on-diagram shares the hide array instance.
        /// </summary>
        static String[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;
        /// <summary>
        /// The same kinds as the hide array, listed in a different order, in a separate array
        /// instance. Editing one does not change the other.
        /// </summary>
        static String[] SUBJECTS_RENAME = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20,
        };

        /// <summary>
        /// Nodes and partitions, without flows or the diagram. This is the rename list minus the
        /// two flow kinds.
        /// </summary>
        static String[] OPTIMIZE_SIZE_SUBJECTS = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20
        };

        /// <summary>
        /// The cut list minus the diagram kind: every node kind, no partitions, no flows.
        /// </summary>
        static String[] ROUTE_SEL_LINKS_SUBJECTS = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20
        };

        /// <summary>
        /// Link-only subjects for routing a single link and deleting a link point.
        /// </summary>
        static String[] ROUTE_LINK_SUBJECTS = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20,
         };

         /// <summary>
         /// The cut list plus activityPartition, so the three hyperlink actions cover every node
         /// kind, partitions and the diagram.
         /// </summary>
         static String[] SUBJECTS_HYPERLINKS = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            DiagramConstants.ACTIVITYDIAGRAM20
         };

        /// <summary>
        /// The route-selected-links kinds plus image and note. It is used for the control flow
        /// group, note link and image link infos.
        /// </summary>
        static String[] SUBJECTS_NOTE_LINK = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.image,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.note
         };

        /// <summary>
        /// Same contents as SUBJECTS_NOTE_LINK, but a separate instance. Only the object flow
        /// group's info reads it, so changes here do not reach the control flow group.
        /// </summary>
        static String[] SUBJECTS_OBJECTFLOW_LINK = new String[]{
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.image,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.note
        };



        /// <summary>
        /// Popup creator for an activity on the activity diagram. It is a BaseCreateNodeAction that
        /// creates the activity20 kind, placed on the basic create-new path with number 10. Its
        /// only subject is the diagram kind itself, while most other popup creators list activity20
        /// or activityPartition as subjects.
        /// </summary>
        private IAction CreateAddActivityAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 10);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.Activity20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { DiagramConstants.ACTIVITYDIAGRAM20 }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20
            );
        }
        /// <summary>
        /// With-link variant for activities. The ID is the link group ID + Create.Activity20, the
        /// descriptor path is the link group ID with number 910, and the only use area is the link
        /// end point. There is no Diagrams list. BaseCreateNodeAction receives the kind, then null,
        /// then the link group ID.
        /// </summary>
        private IAction CreateActivityWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 910);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.Activity20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { DiagramConstants.ACTIVITYDIAGRAM20 },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, null, createLinkActionId);
        }
        /// <summary>
        /// Toolbox creator for activities, sharing number 10 with the popup variant. Its subjects
        /// add rc_design_namespace20 to the diagram kind, and it is offered at link end points as
        /// well as in the toolbox.
        /// </summary>
        private IAction CreateActivityFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 10);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.Activity20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { DiagramConstants.ACTIVITYDIAGRAM20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.rc_design_namespace20 },
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20
            );
        }
        /// <summary>
        /// Creates an activity through CreateUmlNodeAction, with subjects of namespace or project
        /// and the extra UML argument. Its descriptor path is the elements group added in
        /// RegisterActionGroups, and it sets no Diagrams list, unlike the diagram-bound creators.
        /// </summary>
        private IAction CreateActivityInPackageAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Create.Group_Activity_Activity20_Elements, 10);
            return new CreateUmlNodeAction(new AbstractAction.ActionInitializer(Create.Activity20_In_Package, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.rc_design_namespace20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.project }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.UML
            );
        }

        /// <summary>
        /// Popup creator for activity parameter nodes. It lists only activity20 as a subject, so a
        /// partition is not offered as a target for this action.
        /// </summary>
        private IAction CreateAddActivityParameterAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 20);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ActivityParameterNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20
            );
        }
        /// <summary>
        /// With-link parameter node creator, number 920, with the same activity-only subject rule
        /// as the popup variant. It follows the BaseCreateNodeAction argument pattern: kind, null,
        /// link group ID.
        /// </summary>
        private IAction CreateActivityParameterWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 920);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.ActivityParameterNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20 },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20, null, createLinkActionId);
        }
        /// <summary>
        /// Toolbox parameter node creator, sharing number 20 and the activity-only subject with the
        /// popup variant.
        /// </summary>
        private IAction CreateActivityParameterFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 20);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ActivityParameterNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20 }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityParameterNode20
            );
        }

        /// <summary>
        /// Horizontal partition creator. CreateActivityPartitionAction receives the
        /// activityPartition kind and HORIZONTAL_SUB_SUFFIX, and the suffix is the only constructor
        /// argument that differs from the vertical creator below. Its number is 15, just below the
        /// vertical creator's 16.
        /// </summary>
        private IAction CreateAdd_H_ActivityPartitionAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 15);
            // Both partition creators build the same element kind, so the menu text is set
            // explicitly from a resource key. That text is what tells the horizontal and vertical
            // entries apart in the menu.
            _ACTION_UI_DESCRIPTOR.SetUIResourceText(ActionUIResource.ActionUIResource_menu_text, "menu_text_element.activity20.H_Activity_Partition", ActionExtensionProvider.ResProvider);
            return new CreateActivityPartitionAction(new AbstractAction.ActionInitializer(Create.ActivityPartition_h, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            CreateActivityPartitionAction.HORIZONTAL_SUB_SUFFIX
            );
        }

        /// <summary>
        /// Vertical partition creator. It is identical to the horizontal one except for the action
        /// ID, number 16, resource key and VERTICAL_SUB_SUFFIX.
        /// </summary>
        private IAction CreateAdd_V_ActivityPartitionAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 16);
            _ACTION_UI_DESCRIPTOR.SetUIResourceText(ActionUIResource.ActionUIResource_menu_text, "menu_text_element.activity20.V_Activity_Partition", ActionExtensionProvider.ResProvider);
            return new CreateActivityPartitionAction(new AbstractAction.ActionInitializer(Create.ActivityPartition_v, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20 }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition,
            CreateActivityPartitionAction.VERTICAL_SUB_SUFFIX
            );
        }

        /// <summary>
        /// Sub-partition creator. Its subject is a partition and the created kind is also
        /// activityPartition. It uses a plain BaseCreateNodeAction without a suffix, unlike the
        /// horizontal and vertical creators.
        /// </summary>
        private IAction CreateAddActivitySubPartitionAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 17);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ActivitySubPartition, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition
            );
        }
        /// <summary>
        /// Toolbox sub-partition creator. It keeps number 17 and the partition subject, and is also
        /// offered at link end points.
        /// </summary>
        private IAction CreateActivitySubPartitionFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 17);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ActivitySubPartition_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition
            );
        }

        /// <summary>
        /// Popup creator for actions, built on CreateActivityChildNodeAction with number 30. Its
        /// subjects are activity and partition, a pair shared by most control and object node
        /// creators below.
        /// </summary>
        private IAction CreateAddActionAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 30);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.Action20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20
            );
        }

        /// <summary>
        /// With-link action creator, number 915. CreateActivityChildNodeAction receives only the
        /// kind and the link group ID, with no null in between, so its argument list differs from
        /// the BaseCreateNodeAction with-link creators.
        /// </summary>
        private IAction CreateActionWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 915);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.Action20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox action creator with number 30 and the same activity and partition subjects as
        /// the popup variant.
        /// </summary>
        private IAction CreateActionFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 30);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.Action20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20
            );
        }

        /// <summary>
        /// Popup initial node creator. It uses BaseCreateNodeActionWithSpecColors and passes the
        /// UML argument, Color.Black and Color.Empty (System.Drawing's empty color, whose IsEmpty
        /// is true). The with-link variant below passes no colors.
        /// </summary>
        private IAction CreateAddInitialAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 40);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer(Create.InitialNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20, 
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.UML,
            Color.Black, Color.Empty
            );
        }
        /// <summary>
        /// With-link initial node creator, number 1230. Its ID suffix is the literal
        /// "$create_initial_20" rather than a Create constant, so renaming Create.InitialNode20
        /// would not change this ID. It uses CreateActivityChildNodeAction, not the color-aware
        /// class.
        /// </summary>
        private IAction CreateInitialWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 1230);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_initial_20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox initial node creator. It matches the popup variant's class, UML argument, colors
        /// and number 40.
        /// </summary>
        private IAction CreateInitialFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 40);
            return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer(Create.InitialNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.initialNode20,
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.UML, 
            Color.Black, Color.Empty
            );
        }

        /// <summary>
        /// Popup activity final node creator: CreateActivityChildNodeAction, number 50, subjects
        /// activity and partition.
        /// </summary>
        private IAction CreateAddActivityFinalAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 50);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.ActivityFinalNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20
            );
        }
        /// <summary>
        /// With-link activity final node creator, number 930, using the two-argument child node
        /// form.
        /// </summary>
        private IAction CreateActivityFinalWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 930);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.ActivityFinalNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox activity final node creator, number 50, also offered at link end points.
        /// </summary>
        private IAction CreateActivityFinalFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 50);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.ActivityFinalNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityFinalNode20
            );
        }

        /// <summary>
        /// Popup decision node creator: CreateActivityChildNodeAction, number 60.
        /// </summary>
        private IAction CreateAddDecisionAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 60);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.DecisionNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20
            );
        }
        /// <summary>
        /// With-link decision node creator, number 935. Its ID is the link group ID +
        /// Create.DecisionNode20.
        /// </summary>
        private IAction CreateDecisionWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 935);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.DecisionNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox decision node creator, number 60.
        /// </summary>
        private IAction CreateDecisionFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 60);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.DecisionNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.decisionNode20
            );
        }

        /// <summary>
        /// Popup merge node creator: CreateActivityChildNodeAction, number 70.
        /// </summary>
        private IAction CreateAddMergeAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 70);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.MergeNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20
            );
        }
        /// <summary>
        /// With-link merge node creator, number 940.
        /// </summary>
        private IAction CreateMergeWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 940);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.MergeNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox merge node creator, number 70.
        /// </summary>
        private IAction CreateMergeFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 70);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.MergeNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.mergeNode20
            );
        }

        /// <summary>
        /// Popup fork node creator. It uses ForkJoinCreateAction, a class that only the fork and
        /// join creators use. Number 80; subjects activity and partition.
        /// </summary>
        private IAction CreateAddForkAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 80);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(Create.ForkNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20
            );
        }
        /// <summary>
        /// With-link fork node creator, number 945. ForkJoinCreateAction takes the kind and the
        /// link group ID, like the child node class.
        /// </summary>
        private IAction CreateForkWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 945);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.ForkNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox fork node creator, number 80, using ForkJoinCreateAction.
        /// </summary>
        private IAction CreateForkFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 80);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(Create.ForkNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.forkNode20
            );
        }

        /// <summary>
        /// Popup join node creator, sharing ForkJoinCreateAction with fork. Number 90.
        /// </summary>
        private IAction CreateAddJoinAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 90);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(Create.JoinNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20
            );
        }
        /// <summary>
        /// With-link join node creator, number 950.
        /// </summary>
        private IAction CreateJoinWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 950);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.JoinNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox join node creator, number 90.
        /// </summary>
        private IAction CreateJoinFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 90);
            return new ForkJoinCreateAction(new AbstractAction.ActionInitializer(Create.JoinNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.joinNode20
            );
        }

        /// <summary>
        /// Popup flow final node creator: CreateActivityChildNodeAction, number 95, which places it
        /// between join (90) and the diagram-create path's control flow (100).
        /// </summary>
        private IAction CreateAddFlowFinalAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 95);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.FlowFinalNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20
            );
        }
        /// <summary>
        /// With-link flow final node creator, number 955.
        /// </summary>
        private IAction CreateFlowFinalWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 955);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.FlowFinalNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox flow final node creator, number 95.
        /// </summary>
        private IAction CreateFlowFinalFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 95);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.FlowFinalNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.flowFinalNode20
            );
        }
        /// <summary>
        /// Control flow link creator. It is a BaseCreateLinkAction of container kind on the
        /// diagram-create path with number 100, offered in the toolbox and at link end points. No
        /// subjects are set. Its ID, Create.ControlFlow20, is a different constant from the group
        /// ID Create.Group_ControlFlow.
        /// </summary>
        private IAction CreateAddContolFlowAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 100);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer(Create.ControlFlow20, ActionKind.ACTIONKIND_CONTAINER, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.controlFlow20
            );
        }

        /// <summary>
        /// Popup input pin creator. Pins use BaseCreateNodeAction, and their subjects are the plain
        /// action, the activity and the three event/signal action kinds. Partitions are not listed.
        /// Number 110.
        /// </summary>
        private IAction CreateAddInputPinAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 110);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.InputPin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20
            );
        }
        /// <summary>
        /// With-link input pin creator, number 965. It uses the BaseCreateNodeAction argument
        /// pattern (kind, null, link group ID) and the same five subject kinds as the popup
        /// variant.
        /// </summary>
        private IAction CreateInputPinWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 965);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.InputPin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20, null, createLinkActionId);
        }
        /// <summary>
        /// Toolbox input pin creator, number 110, with the same five subjects.
        /// </summary>
        private IAction CreateInputPinFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 110);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.InputPin20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.inputPin20
            );
        }

        /// <summary>
        /// Popup output pin creator, number 120. Its subjects match the input pin's.
        /// </summary>
        private IAction CreateAddOutputPinAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 120);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.OutputPin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20
            );
        }
        /// <summary>
        /// With-link output pin creator, number 970.
        /// </summary>
        private IAction CreateOutputPinWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 970);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.OutputPin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20, null, createLinkActionId);
        }
        /// <summary>
        /// Toolbox output pin creator, number 120.
        /// </summary>
        private IAction CreateOutputPinFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 120);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.OutputPin20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.outputPin20
            );
        }

        /// <summary>
        /// Popup value pin creator, number 130, with the same five subjects as the other pins.
        /// </summary>
        private IAction CreateAddValuePinAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 130);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ValuePin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20
            );
        }
        /// <summary>
        /// With-link value pin creator, number 975.
        /// </summary>
        private IAction CreateValuePinWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 975);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.ValuePin20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20},
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20, null, createLinkActionId);
        }
        /// <summary>
        /// Toolbox value pin creator, number 130.
        /// </summary>
        private IAction CreateValuePinFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 130);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ValuePin20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.action20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20}
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.valuePin20
            );
        }


        /// <summary>
        /// Popup central buffer node creator: CreateActivityChildNodeAction, number 150, subjects
        /// activity and partition.
        /// </summary>
        private IAction CreateAddCentralBufferAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 150);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.CentralBufferNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20
            );
        }
        /// <summary>
        /// With-link central buffer node creator. Its number, 990, is higher than the data store's
        /// 985, although in the popup order the data store (160) comes after the central buffer
        /// (150).
        /// </summary>
        private IAction CreateCentralBufferWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 990);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.CentralBufferNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox central buffer node creator, number 150.
        /// </summary>
        private IAction CreateCentralBufferFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 150);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.CentralBufferNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.centralBufferNode20
            );
        }

        /// <summary>
        /// Popup data store node creator: CreateActivityChildNodeAction, number 160.
        /// </summary>
        private IAction CreateAddDataStoreAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 160);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.DataStoreNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20
            );
        }
        /// <summary>
        /// With-link data store node creator, number 985.
        /// </summary>
        private IAction CreateDataStoreWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 985);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.DataStoreNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox data store node creator, number 160.
        /// </summary>
        private IAction CreateDataStoreFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 160);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(Create.DataStoreNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.dataStoreNode20
            );
        }

        /// <summary>
        /// Object flow link creator. It is a BaseCreateLinkAction of container kind, number 170 on
        /// the diagram-create path, with no subjects, matching the control flow creator's setup.
        /// </summary>
        private IAction CreateAddObjectFlowAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 170);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer(Create.ObjectFlow20, ActionKind.ACTIONKIND_CONTAINER, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.objectFlow20
            );
        }

        /// <summary>
        /// Popup accept event action creator, number 180. Its ID is a string literal, and the same
        /// literal is repeated in the with-link creator and, with "_toolbox" appended, in the
        /// toolbox creator. Changing it means editing all three.
        /// </summary>
        private IAction CreateAddAcceptEventAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 180);
            // The with-link creator concatenates the link group ID with this same literal, so the
            // two IDs stay consistent only while both literals match.
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_accept_event_action_20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20
            );
        }
        /// <summary>
        /// With-link accept event action creator, number 1000, using the two-argument child node
        /// form.
        /// </summary>
        private IAction CreateAcceptEventWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 1000);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "create_accept_event_action_20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox accept event action creator, number 180. Its ID is a separate literal with a
        /// "_toolbox" ending.
        /// </summary>
        private IAction CreateAcceptEventFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 180);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_accept_event_action_20_toolbox", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptEventAction20
            );
        }

        /// <summary>
        /// Popup accept time event action creator, number 190, with a literal ID shared in the same
        /// way by its with-link and toolbox variants.
        /// </summary>
        private IAction CreateAddAcceptTimeEventAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 190);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_accept_time_event_action_20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20
            );
        }
        /// <summary>
        /// With-link accept time event action creator, number 1005.
        /// </summary>
        private IAction CreateAcceptTimeEventWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 1005);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "create_accept_time_event_action_20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox accept time event action creator, number 190.
        /// </summary>
        private IAction CreateAcceptTimeEventFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 190);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_accept_time_event_action_20_toolbox", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.acceptTimeEventAction20
            );
        }

        /// <summary>
        /// Popup send signal action creator, number 200, the highest number on the basic create-new
        /// path in this class. Its ID is a literal that lacks the underscore before "20" used by
        /// the two accept event literals.
        /// </summary>
        private IAction CreateAddSendSignalAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 200);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_send_signal_action20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20
            );
        }
        /// <summary>
        /// With-link send signal action creator, number 1010. Its ID suffix is the same literal as
        /// the popup creator's.
        /// </summary>
        private IAction CreateSendSignalWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 1010);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "create_send_signal_action20", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox send signal action creator, number 200, whose literal ID ends in "_toolbox".
        /// </summary>
        private IAction CreateSendSignalFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 200);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer("create_send_signal_action20_toolbox", ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.sendSignalAction20
            );
        }


        /// <summary>
        /// Popup object node creator. The action ID is Create.ObjectNode20, but the created kind is
        /// anonymousObjectNode20. It uses BaseCreateNodeAction with only activity20 as subject, at
        /// number 135, between the value pin (130) and the central buffer (150).
        /// </summary>
        private IAction CreateAddObjectNodeAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_NEW, 135);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ObjectNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_BACKGROUND_POPUP, ActionUseArea.USEAREA_SH_DIAGRAM_ELEMENT_POPUP },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20 }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20
            );
        }
        /// <summary>
        /// With-link object node creator, number 1012. Unlike the popup and toolbox variants, it
        /// uses CreateActivityChildNodeAction and also lists activityPartition as a subject.
        /// </summary>
        private IAction CreateObjectNodeWithLinkAction(String createLinkActionId)
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(createLinkActionId, 1012);
            return new CreateActivityChildNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + Create.ObjectNode20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activityPartition },
            }, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20, createLinkActionId);
        }
        /// <summary>
        /// Toolbox object node creator, number 135. It keeps BaseCreateNodeAction and the
        /// activity-only subject of the popup variant.
        /// </summary>
        private IAction CreateObjectNodeFromToolboxAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_CREATE, 135);
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(Create.ObjectNode20_Toolbox, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_TOOLBOX, ActionUseArea.USEAREA_CREATE_LINK_END_POINT },
                Diagrams = { DiagramConstants.ACTIVITYDIAGRAM20 },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.activity20 }
            },
            Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.anonymousObjectNode20
            );
        }

        /// <summary>
        /// Diagram creator. CreateUml20DiagramAction is placed on the create-other-diagram path,
        /// with its number taken from ACTION_ID_PRIORITY_CREATE_20_DIAGRAM, and is offered only on
        /// the empty-surface popup for namespace or project subjects. It sets no Diagrams list,
        /// since it is not tied to an existing activity diagram.
        /// </summary>
        private IAction CreateActivityDiagramAction()
        {
            ActionUIDescriptor _ACTION_UI_DESCRIPTOR = new ActionUIDescriptor(Elrevia.Together.Diagram.Basics.IDConstants.UI_PATH_DIAGRAM_BASIC_CREATE_OTHER_DIAGRAM, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.ACTION_ID_PRIORITY_CREATE_20_DIAGRAM);
            return new CreateUml20DiagramAction(new AbstractAction.ActionInitializer(Create.ActivityDiagram20, ActionKind.ACTIONKIND_NORMAL, _ACTION_UI_DESCRIPTOR)
            {
                UseAreas = { ActionUseArea.USEAREA_SH_EMPTY_SURFACE_POPUP },
                Subjects = { Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.rc_design_namespace20, Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramConstants.project }
            },
            DiagramConstants.ACTIVITYDIAGRAM20);
        }
    }
}
