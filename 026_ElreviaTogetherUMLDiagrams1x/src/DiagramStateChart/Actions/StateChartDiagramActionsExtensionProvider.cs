/*
 * Builds the full set of state chart diagram actions and registers it with the base action
 * provider. The constructor passes the diagram id and the caller's group to the base class, then
 * runs three registration passes in a fixed order: action groups, then concrete actions, then
 * action infos. The action infos map existing action ids, such as cut, copy or rename, onto state
 * chart element types and the diagram id. Each node kind (state, start, end, history, horizontal
 * and vertical fork) is built by two to four factory methods. These differ only in descriptor
 * group, use areas, subjects and the action class returned. Static string arrays at the end hold
 * the element-type lists that the infos reuse, several of them as aliases of one shared array.
 */
using System.Drawing;
using System.Resources;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramStateChart;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
using ActionInitializer = Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions {
	/// <summary>
	/// Declares no instance fields of its own; everything it builds is handed to the base class
	/// through AddActionGroup, AddAction and AddActionInfo.
	/// </summary>
	internal class StateChartDiagramActionsExtensionProvider : BaseActionExtensionProvider
	{
        #region default_actions
		/// <summary>
		/// The base constructor runs first with the state chart diagram id and the caller's group,
		/// so the Add methods called afterwards act on an initialized base. The static SUBJECTS
		/// arrays are already set when RegisterActionInfos reads them, because C# runs static field
		/// initializers before the first instance constructor.
		/// </summary>
		public StateChartDiagramActionsExtensionProvider(string group) : base(StateChartDiagramConstants.STATECHART_DIAGRAM_ID, group) {
			// This order registers each group before any action whose descriptor names it as its
			// group ("$diagram.state.elements" and the transition link id), and leaves the action
			// infos for last.
			RegisterActionGroups();
			RegisterActions();
			RegisterActionInfos();
		}
		#endregion default_actions

		#region register_action_groups
		/// <summary>
		/// Registers two groups whose ids are reused by the factories below as descriptor group
		/// ids: the in-package element group and the transition link group.
		/// </summary>
		private void RegisterActionGroups() 
		{
            // The literal "$diagram.state.elements" appears again as the descriptor group of all
            // five in-package factories. Renaming it here without changing them would leave those
            // actions naming a group id this class never registers. Its parent is
            // ActionId.DIAGRAM_ELEMENTS.
            this.AddActionGroup(new ActionGroup("$diagram.state.elements",
                                                    AUX_ID.ActionElementsGroup,
                                                    true,
                                                    ResProvider.GetString(ActionTextId.GROUP_DIAGRAM_STATE_ELEMENTS),
                                                    ActionId.DIAGRAM_ELEMENTS));

			// The group id equals ActionId.CREATE_TRANSITION_LINK, and it sits under
			// ActionId.CREATE. Every WithLink factory receives the same id and uses it as its
			// descriptor group, so the link-bound node actions are placed under this group.
			this.AddActionGroup(new ActionGroup(ActionId.CREATE_TRANSITION_LINK, 
				AUX_ID.ActionLinksGroup, 
				true,
				ResProvider.GetString(ActionTextId.GROUP_CREATE_TRANSITION_LINK),
				ActionId.CREATE));
		}
		#endregion register_action_groups

		#region register_actions
		/// <summary>
		/// Adds up to twenty-six actions: five only when the license check passes and twenty-one
		/// unconditionally. Each factory call builds a fresh descriptor and initializer, so no two
		/// actions share these UI objects.
		/// </summary>
		private void RegisterActions() 
		{
            // Only the in-package variants depend on this check; their subjects are namespaces and
            // the project rather than the diagram. When IsDiagramAllowed returns false, the
            // diagram-bound add, toolbox and link-bound actions are still registered.
            if (LicenseManager.IsDiagramAllowed(StateChartDiagramConstants.STATECHART_DIAGRAM_ID))
            {
                this.AddAction(CreateStateInPackageAction());
                this.AddAction(CreateStartInPackageAction());
                this.AddAction(CreateEndInPackageAction());
                this.AddAction(CreateHForkInPackageAction());
                this.AddAction(CreateVForkInPackageAction());
            }

			// Toolbox variants are grouped under ActionId.CREATE and shown in the toolbox and
			// explicit palette areas. History has no separate toolbox factory, because
			// CreateAddHistoryAction attaches a toolbox descriptor to its single action.
			this.AddAction(CreateStateFromToolboxAction());
			this.AddAction(CreateStartFromToolboxAction());
			this.AddAction(CreateEndFromToolboxAction());
			this.AddAction(CreateHForkFromToolboxAction());
			this.AddAction(CreateVForkFromToolboxAction());

			// Context menu and palette variants are grouped under
			// ActionId.DIAGRAM_BASIC_CREATE_NEW. The diagram creation action and the transition
			// link action follow them.
			this.AddAction(CreateAddStateAction());
			this.AddAction(CreateAddStartAction());
			this.AddAction(CreateAddEndAction());
			this.AddAction(CreateAddHistoryAction());
			this.AddAction(CreateAddHForkAction());
			this.AddAction(CreateAddVForkAction());
			this.AddAction(CreateAddInternalTransitionAction());
			this.AddAction(CreateAddDeferredEventAction());
			this.AddAction(CreateStateChartDiagramAction());
			this.AddAction(CreateAddTransitionLinkToolboxAction());

			// Every link-bound factory gets the same link action id, which becomes both its
			// descriptor group and the prefix of its action id. With a link id "L", the state
			// variant is registered as "L$create_state", so it stays distinct from the plain
			// "$create_state".
			this.AddAction(CreateStateWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
			this.AddAction(CreateStartWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
			this.AddAction(CreateEndWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
			this.AddAction(CreateHistoryWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
			this.AddAction(CreateHForkWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
			this.AddAction(CreateVForkWithLinkAction(ActionId.CREATE_TRANSITION_LINK));
		}
		#endregion register_actions

		#region register_action_infos
		/// <summary>
		/// The same id may be registered more than once with different subjects. CREATE_NOTE,
		/// CREATE_OBJECT and their toolbox forms are each registered for the diagram id and again
		/// for the state element type.
		/// </summary>
		private void RegisterActionInfos() 
		{
			// The cut, copy, paste, delete, delete-from-view and add-new-item infos each pass a
			// subject array followed by null. COPY passes the very array object that CUT passes.
			this.AddActionInfo(new ActionInfo(ActionId.CUT, SUBJECTS_CUT, null));
			this.AddActionInfo(new ActionInfo(ActionId.COPY, SUBJECTS_COPY, null));
			this.AddActionInfo(new ActionInfo(ActionId.PASTE, SUBJECTS_PASTE, null));
			this.AddActionInfo(new ActionInfo(ActionId.DELETE, SUBJECTS_DELETE, null));
			this.AddActionInfo(new ActionInfo(ActionId.DELETE_FROM_VIEW, SUBJECTS_DELETE_FROM_VIEW, null));
			this.AddActionInfo(new ActionInfo(ActionId.ADD_NEW_ITEM, SUBJECTS_ADD_NEW_ITEM, null));
			// Paste as shortcut is bound to the diagram id alone, not to individual element types.
			this.AddActionInfo(new ActionInfo(ActionId.PASTE_SHORTCUT, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			// Notes are registered for the diagram, with its id passed twice, and by the next line
			// for the state element type. The toolbox form repeats both registrations.
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE, StateChartDiagramConstants.STATECHART_DIAGRAM_ID, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE, ModelStateChartConstants.STATE_ETYPE));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE_TOOLBOX, StateChartDiagramConstants.STATECHART_DIAGRAM_ID, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE_TOOLBOX, ModelStateChartConstants.STATE_ETYPE));
			// The note link info passes null and a one-element array holding the diagram id, while
			// the image link info passes null and the id as a plain string. Both ids are
			// registered again further down with SUBJECTS_NOTE_LINK.
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE_LINK, null, new string[]{StateChartDiagramConstants.STATECHART_DIAGRAM_ID}));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_IMAGE_NODE, StateChartDiagramConstants.STATECHART_DIAGRAM_ID, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_IMAGE_NODE_TOOLBOX, StateChartDiagramConstants.STATECHART_DIAGRAM_ID, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_IMAGE_LINK, null, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));

			// Object creation is registered for the diagram and for states, in both plain and
			// toolbox forms. It is registered once more below with a toolbox UI descriptor.
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_OBJECT, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_OBJECT, ModelStateChartConstants.STATE_ETYPE));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_OBJECT_TOOLBOX, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_OBJECT_TOOLBOX, ModelStateChartConstants.STATE_ETYPE));
			// Add-as-shortcut and navigate-to-element both use SUBJECTS_ADD_AS_SHORTCUT, which is
			// the same array as SUBJECTS_DELETE_FROM_VIEW. Editing that one list changes all three
			// registrations.
			this.AddActionInfo(new ActionInfo(ActionId.ADD_AS_SHORTCUT, SUBJECTS_ADD_AS_SHORTCUT, null));
			this.AddActionInfo(new ActionInfo(ActionId.NAVIGATE_TO_ELEMENT, SUBJECTS_ADD_AS_SHORTCUT, null));
			this.AddActionInfo(new ActionInfo(ActionId.OPEN_DIAGRAM, SUBJECTS_OPEN_DIAGRAM, null));
			this.AddActionInfo(new ActionInfo(ActionId.SHOW_ELEMENTS_ON_DIAGRAM, SUBJECTS_SHOW_ON_DIAGRAM, null));
			this.AddActionInfo(new ActionInfo(ActionId.RENAME_ELEMENT, SUBJECTS_RENAME, null));
			this.AddActionInfo(new ActionInfo(ActionId.RENAME_DIAGRAM, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.UPDATE_DIAGRAM, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.EDIT_CUSTOM_PROPERTIES, SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
			this.AddActionInfo(new ActionInfo(ActionId.SELECT_IN_MODEL_VIEW, SUBJECTS_SELECT_IN_MODEL_VIEW, null));
			this.AddActionInfo(new ActionInfo(ActionId.SELECT_ALL_ELEMENTS, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			// HIDE and SHOW_HIDE pass their arrays without a trailing null. SHOW_HIDE reuses
			// SUBJECTS_DELETE, which includes the diagram id, while SUBJECTS_HIDE does not.
			this.AddActionInfo(new ActionInfo(ActionId.HIDE, SUBJECTS_HIDE));
			this.AddActionInfo(new ActionInfo(ActionId.SHOW_HIDE, SUBJECTS_SHOW_HIDE));
			// The inherited helper receives the four node types of SUBJECTS_ALIGNMENT. Partial
			// layout on the next line uses the same array through its alias.
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
			this.AddActionInfo(new ActionInfo(ActionId.DO_PARTIAL_LAYOUT, SUBJECTS_PARTIAL_LAYOUT, null));
			this.AddActionInfo(new ActionInfo(ActionId.INNER_LAYOUT_INNER_SUBSTRUCTURE, SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
			this.AddActionInfo(new ActionInfo(ActionId.ARRANGE_LINKS, SUBJECTS_ARRANGE_LINKS, null));

			// Per-element expand, collapse and brief view apply only to states. The three
			// diagram-wide forms after them are bound to the diagram id.
			this.AddActionInfo(new ActionInfo(ActionId.EXPAND_BODY, new string[]{ModelStateChartConstants.STATE_ETYPE}));
			this.AddActionInfo(new ActionInfo(ActionId.COLLAPSE_BODY, new string[]{ModelStateChartConstants.STATE_ETYPE}));
			this.AddActionInfo(new ActionInfo(ActionId.BRIEF_VIEW, new string[]{ModelStateChartConstants.STATE_ETYPE}));
			this.AddActionInfo(new ActionInfo(ActionId.EXPAND_ALL_BODIES, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.COLLAPSE_ALL_BODIES, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.BRIEF_VIEW_ALL_BODIES_ON, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));

			// The descriptor identifies the state button by image index for the palette toolbox
			// area, scoped to the state chart diagram. It is registered under CREATE_OBJECT, so
			// that id also carries a toolbox descriptor with the state button's image.
			IUIDescriptorInfo createStateUIInfoDescriptor = new UIDescriptorInfo(DescriptorInfoType.UI_DESCRIPTOR_EX,
				ActionUseArea.PALETTE_TOOLBAR_TOOLBOX,
				StateChartDiagramConstants.STATECHART_DIAGRAM_ID,
				ToolBarConstants.STATECHART_STATE_BUTTON_IMAGE_INDEX);
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_OBJECT, createStateUIInfoDescriptor)); 
			// The transition link action sets no subjects in its initializer. This info, under the
			// same id, lists the five node types of SUBJECTS_TRANSITION_LINK for it.
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_TRANSITION_LINK, SUBJECTS_TRANSITION_LINK));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE_LINK, SUBJECTS_NOTE_LINK));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_IMAGE_LINK,    SUBJECTS_NOTE_LINK));

			// The two ids are joined by plain string concatenation, the same scheme the link-bound
			// node factories use for their ids. This gives one compound id, the note link id
			// followed by the note id, and on the next line one made of the image link and image
			// node ids; both are bound to the diagram.
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_NOTE_LINK + ActionId.CREATE_NOTE, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));
			this.AddActionInfo(new ActionInfo(ActionId.CREATE_IMAGE_LINK + ActionId.CREATE_IMAGE_NODE, StateChartDiagramConstants.STATECHART_DIAGRAM_ID));

		}
		#endregion register_action_infos

		#region create_action_methods

		#region state_actions
		/// <summary>
		/// Context menu and palette entry for a new state, grouped under DIAGRAM_BASIC_CREATE_NEW.
		/// Diagrams limits it to the state chart diagram, and Subjects accept the diagram or an
		/// existing state as the target.
		/// </summary>
		private IAction CreateAddStateAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_STATE);
			// One button bitmap serves both the palette and the menu toolbar. The description text
			// id is the one shared with the toolbox and in-package state variants.
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_STATE, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_STATE, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_state", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			// BaseCreateNodeAction is given the state element type to create. "$create_state" is
			// distinct from the toolbox, in-package and link-prefixed state ids.
			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.STATE_ETYPE);
		}
		/// <summary>
		/// Link-bound state creation: the descriptor group and id prefix both come from
		/// createLinkActionId. It appears only in the explicit palette area and has no Diagrams
		/// restriction. Only context menu text and a palette image are set, with no menu toolbar
		/// image or description.
		/// </summary>
		private IAction CreateStateWithLinkAction(string createLinkActionId) 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_STATE);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_STATE, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_state", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			// The third argument is null here, where the start variant passes
			// UML15DiagramTypes.ID. The link action id comes fourth.
			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.STATE_ETYPE, null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox state entry under ActionId.CREATE. Its subjects add both namespace types to the
		/// diagram and the state, and the command text fills both the menu toolbar command and the
		/// context menu slots.
		/// </summary>
		private IAction CreateStateFromToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_STATE);
			// The same command text id is used for the menu toolbar command and, in the next call,
			// for the context menu text.
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_STATE_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceText(
				ActionUIResource.CONTEXT_MENU_TEXT, 
				ActionTextId.LABEL_CREATE_STATE_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_STATE, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_state_toolbox", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE, UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.STATE_ETYPE);
		}


		/// <summary>
		/// In-package state creation, added only when the license allows the diagram. It is grouped
		/// under "$diagram.state.elements", targets namespaces or the project instead of the
		/// diagram, and sets no Diagrams list.
		/// </summary>
		private IAction CreateStateInPackageAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				"$diagram.state.elements", 
				ActionPriorities.DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_STATE);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_STATE, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_STATE_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_STATE, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_state_in_package", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			// CreateUmlNodeAction is used here instead of BaseCreateNodeAction, with
			// UML15DiagramTypes.ID passed after the element type. The other in-package node
			// factories use the same argument pattern.
			return new CreateUmlNodeAction(initializer, ModelStateChartConstants.STATE_ETYPE, UML15DiagramTypes.ID);
		}
		#endregion state_actions

		#region start_actions
        /// <summary>
        /// Start creation follows the state pattern but returns BaseCreateNodeActionWithSpecColors.
        /// The same two fixed colors are passed in the add, link-bound and toolbox variants, while
        /// the in-package variant uses CreateUmlNodeAction with no colors.
        /// </summary>
        private IAction CreateAddStartAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_START);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_START, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_START, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_start", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			// Color.Black and Color.Empty are System.Drawing values; Color.Empty reports IsEmpty
			// as true. In this overload the colors follow UML15DiagramTypes.ID directly.
			return new BaseCreateNodeActionWithSpecColors(
				initializer, 
				ModelStateChartConstants.START_ETYPE,
				UML15DiagramTypes.ID,
				Color.Black,
				Color.Empty);
		}
		private IAction CreateStartWithLinkAction(string createLinkActionId) 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_START);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_START, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_start", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			// The link action id is inserted as the fourth argument, ahead of the two colors. The
			// non-link variants omit it and pass the colors directly after UML15DiagramTypes.ID.
			return new BaseCreateNodeActionWithSpecColors(
				initializer, 
				ModelStateChartConstants.START_ETYPE,
				UML15DiagramTypes.ID,
				createLinkActionId,
				Color.Black,
				Color.Empty);
		}

		/// <summary>
		/// Toolbox start entry with the same use areas and widened namespace subjects as the
		/// toolbox state entry, and the same two colors as the add variant.
		/// </summary>
		private IAction CreateStartFromToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_START);
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_START_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceText(
				ActionUIResource.CONTEXT_MENU_TEXT, 
				ActionTextId.LABEL_CREATE_START_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_START, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_start_toolbox", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE, UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE}
			};

			return new BaseCreateNodeActionWithSpecColors(
				initializer, 
				ModelStateChartConstants.START_ETYPE,
				UML15DiagramTypes.ID,
				Color.Black,
				Color.Empty);
		}

		/// <summary>
		/// License-gated in-package start creation, with the same group, use areas and subjects as
		/// the in-package state entry.
		/// </summary>
		private IAction CreateStartInPackageAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				"$diagram.state.elements", 
				ActionPriorities.DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_START);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_START, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_START_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_START, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_start_in_package", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			return new CreateUmlNodeAction(initializer, ModelStateChartConstants.START_ETYPE, UML15DiagramTypes.ID);
		}
		#endregion start_actions

		#region end_actions
		/// <summary>
		/// End creation mirrors state creation with END_ETYPE and the end button bitmap. Unlike
		/// start, it uses plain BaseCreateNodeAction with no colors.
		/// </summary>
		private IAction CreateAddEndAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_END);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_END, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_END, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_end", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.END_ETYPE);
		}
		/// <summary>
		/// Link-bound end node: its id is createLinkActionId followed by "$create_end". It passes
		/// null as the third argument, as the state variant does.
		/// </summary>
		private IAction CreateEndWithLinkAction(string createLinkActionId) 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_END);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_END, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_end", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.END_ETYPE, null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox end entry grouped under ActionId.CREATE, with the two namespace types added to
		/// its subjects.
		/// </summary>
		private IAction CreateEndFromToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_END);
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_END_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceText(
				ActionUIResource.CONTEXT_MENU_TEXT, 
				ActionTextId.LABEL_CREATE_END_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_END, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_end_toolbox", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE, UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.END_ETYPE);
		}


		/// <summary>
		/// License-gated in-package end creation under "$diagram.state.elements", targeting
		/// namespaces or the project.
		/// </summary>
		private IAction CreateEndInPackageAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				"$diagram.state.elements", 
				ActionPriorities.DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_END);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_END, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_END_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_END, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_end_in_package", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			return new CreateUmlNodeAction(initializer, ModelStateChartConstants.END_ETYPE, UML15DiagramTypes.ID);
		}
		#endregion end_actions

		#region history_actions
		/// <summary>
		/// History creation is a single action serving both the add menu and the toolbox. The
		/// default descriptor is grouped under DIAGRAM_BASIC_CREATE_NEW, and a second descriptor
		/// under ActionId.CREATE is attached to the palette toolbox area only. No in-package
		/// history factory is registered.
		/// </summary>
		private IAction CreateAddHistoryAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_HISTORY);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_HISTORY, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HISTORY_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HISTORY_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_HISTORY, ResProvider);

			// This descriptor sets the command text, menu toolbar image and description, but no
			// context menu text. It is handed to the initializer for the palette toolbox area
			// below.
			ActionUIDescriptor toolboxDescriptor = new ActionUIDescriptor(
				ActionId.CREATE,
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_HISTORY);
			toolboxDescriptor.SetUIResourceText(ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT,
				ActionTextId.LABEL_CREATE_HISTORY_COMMAND_TEXT,
				ResProvider);
			toolboxDescriptor.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT,
				ToolBarConstants.STATECHART_HISTORY_BUTTON_BMP,
				ResProvider);
			toolboxDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
				ActionTextId.ACTION_DESCRIPTION_CREATE_HISTORY,
				ResProvider);

			// The initializer is filled with Add calls rather than a collection initializer; the
			// effect is the same, since C# collection initializer syntax also calls Add.
			ActionInitializer initializer = new ActionInitializer("$create_history", ActionKind.CREATE_NODE, descriptorEx);

			initializer.SetUIDescriptor(ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, toolboxDescriptor);
			// Four use areas (context menu, palette, palette toolbox and explicit palette) let
			// this one action cover what the other node kinds split between their add and toolbox
			// factories.
			initializer.UseAreas.Add(ActionUseArea.CONTEXT_MENU_ITEM);
			initializer.UseAreas.Add(ActionUseArea.PALETTE_TOOLBAR);
			initializer.UseAreas.Add(ActionUseArea.PALETTE_TOOLBAR_TOOLBOX);
			initializer.UseAreas.Add(ActionUseArea.PALETTE_TOOLBAR_EXLICIT);

			initializer.Diagrams.Add(StateChartDiagramConstants.STATECHART_DIAGRAM_ID);
			// The state is the only subject; the diagram id is not listed, unlike the other add
			// actions. By Subjects, a history node is offered only with a state as target, while
			// Diagrams still limits it to the state chart diagram.
			initializer.Subjects.Add(ModelStateChartConstants.STATE_ETYPE);

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.HISTORY_ETYPE);
		}
		/// <summary>
		/// Link-bound history node with id createLinkActionId followed by "$create_history". It is
		/// set up through Add calls and passes null and the link id, as the state variant does.
		/// </summary>
		private IAction CreateHistoryWithLinkAction(string createLinkActionId) 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_HISTORY);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_HISTORY, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HISTORY_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_history", ActionKind.CREATE_NODE, descriptorEx);
			initializer.UseAreas.Add(ActionUseArea.PALETTE_TOOLBAR_EXLICIT);
			initializer.Subjects.Add(StateChartDiagramConstants.STATECHART_DIAGRAM_ID);
			initializer.Subjects.Add(ModelStateChartConstants.STATE_ETYPE);
			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.HISTORY_ETYPE, null, createLinkActionId);
		}
		#endregion history_actions

		#region h_and_v_fork_actions
		/// <summary>
		/// Horizontal fork actions return CreateHForkAction, which receives no element type from
		/// this class. Every fork variant passes only the initializer, plus the link id in the
		/// link-bound case.
		/// </summary>
		private IAction CreateAddHForkAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_HFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_HFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_HFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_hfork", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new CreateHForkAction(initializer);
		}
        /// <summary>
        /// Declared internal static, unlike most factories here, so code outside this class can
        /// build the link-bound fork action for any link id without a provider instance. It
        /// compiles only because ResProvider can be reached from a static context.
        /// </summary>
        internal static IAction CreateHForkWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_HFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_HFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_hfork", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new CreateHForkAction(initializer, createLinkActionId);
		}
		/// <summary>
		/// Toolbox horizontal fork. Unlike the toolbox state, start and end entries, it also sets
		/// the palette toolbar image.
		/// </summary>
		private IAction CreateHForkFromToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_HFORK);
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_HFORK_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceText(
				ActionUIResource.CONTEXT_MENU_TEXT, 
				ActionTextId.LABEL_CREATE_HFORK_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_HFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_hfork_toolbox", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE, UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE}
			};

			return new CreateHForkAction(initializer);
		}

		/// <summary>
		/// License-gated in-package horizontal fork. It reuses CreateHForkAction with only the
		/// initializer, as the diagram-bound variants do.
		/// </summary>
		private IAction CreateHForkInPackageAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				"$diagram.state.elements", 
				ActionPriorities.DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_HFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_HFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_HFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_HFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_hfork_in_package", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			return new CreateHForkAction(initializer);
		}

		/// <summary>
		/// Vertical fork counterpart of CreateAddHForkAction, with its own priority, label,
		/// description and bitmap, returning CreateVForkAction.
		/// </summary>
		private IAction CreateAddVForkAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_VFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_VFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_VFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_vfork", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new CreateVForkAction(initializer);
		}
        /// <summary>
        /// Internal static like CreateHForkWithLinkAction, so it can be called without an instance.
        /// Its id becomes createLinkActionId followed by "$create_vfork".
        /// </summary>
        internal static IAction CreateVForkWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				createLinkActionId, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_VFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_VFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			ActionInitializer initializer = new ActionInitializer(createLinkActionId + "$create_vfork", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE}
			};

			return new CreateVForkAction(initializer, createLinkActionId);
		}
		/// <summary>
		/// Toolbox vertical fork; it sets the palette toolbar image as the horizontal toolbox fork
		/// does.
		/// </summary>
		private IAction CreateVForkFromToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_VFORK);
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_VFORK_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceText(
				ActionUIResource.CONTEXT_MENU_TEXT, 
				ActionTextId.LABEL_CREATE_VFORK_COMMAND_TEXT, 
				ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_VFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_vfork_toolbox", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID},
				Subjects = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID, ModelStateChartConstants.STATE_ETYPE, UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE}
			};

			return new CreateVForkAction(initializer);
		}

		/// <summary>
		/// License-gated in-package vertical fork under "$diagram.state.elements".
		/// </summary>
		private IAction CreateVForkInPackageAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				"$diagram.state.elements", 
				ActionPriorities.DIAGRAM_STATECHART_GROUP_DIAGRAMELEMENTS_ACTION_VFORK);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_VFORK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_VFORK_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_VFORK, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_vfork_in_package", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {UML15ElementTypes.NAMESPACE, UML14TransientTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			return new CreateVForkAction(initializer);
		}
		#endregion h_and_v_fork_actions

		#region internal_transition_actions
		/// <summary>
		/// Internal transitions are added to a state only: Subjects holds just the state type and
		/// no Diagrams list is given. No toolbox, link-bound or in-package variant is built for
		/// this kind.
		/// </summary>
		private IAction CreateAddInternalTransitionAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_INTERNAL_TRANSITION);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_INTERNAL_TRANSITION, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_INTERNAL_TRANSITIONS_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_INTERNAL_TRANSITIONS_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_INTERNAL_TRANSITION, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_internal_transition", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {ModelStateChartConstants.STATE_ETYPE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE);
		}
		#endregion internal_transition_actions

		#region deferred_event_actions
		/// <summary>
		/// Deferred events follow the same rule as internal transitions: the state is the only
		/// subject, and the action appears only in the context menu and palette.
		/// </summary>
		private IAction CreateAddDeferredEventAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_NEW, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_DEFERRED_EVENT);
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.LABEL_CREATE_DEFERRED_EVENT, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_DEFERRED_EVENTS_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_DEFERRED_EVENTS_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_DEFERRED_EVENT, ResProvider);
			ActionInitializer initializer = new ActionInitializer("$create_deferred_event", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.CONTEXT_MENU_ITEM, ActionUseArea.PALETTE_TOOLBAR},
				Subjects = {ModelStateChartConstants.STATE_ETYPE}
			};

			return new BaseCreateNodeAction(initializer, ModelStateChartConstants.DEFERRED_EVENT_ETYPE);
		}
		#endregion deferred_event_actions

		#region state_chart_diagram_actions
		/// <summary>
		/// Registers creation of a whole state chart diagram for the add-diagram dialog, grouped
		/// under DIAGRAM_BASIC_CREATE_OTHER_DIAGRAM. The descriptor supplies a menu toolbar image,
		/// an add-diagram icon, a dialog label and a description.
		/// </summary>
		private IAction CreateStateChartDiagramAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.DIAGRAM_BASIC_CREATE_OTHER_DIAGRAM, 
				ActionPriorities.DIAGRAM_STATECHART_ACTION_CREATE_STATECHART_DIAGRAM);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_DIAGRAM_BUTTON_16_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.ADD_DIAGRAM_ICON_32x32, ToolBarConstants.STATECHART_DIAGRAM_BUTTON_32_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.ADD_DIAGRAM_LABEL2, ActionTextId.LABEL_CREATE_STATECHART_DIAGRAM, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_STATECHART_DIAGRAM, ResProvider);
			// The kind is CREATE_NODE, and the subjects are the two namespace types and the
			// project. BaseCreateDiagramAction then receives the diagram id to create.
			ActionInitializer initializer = new ActionInitializer("$create_statechart_diagram", ActionKind.CREATE_NODE, descriptorEx) 
			{
				UseAreas = {ActionUseArea.ADD_DIAGRAM_DIALOG},
				Subjects = {UML14TransientTypes.NAMESPACE, UML15ElementTypes.NAMESPACE, UML15ElementTypes.PROJECT}
			};

			return new BaseCreateDiagramAction(initializer, StateChartDiagramConstants.STATECHART_DIAGRAM_ID);
		}
		#endregion state_chart_diagram_actions

		#region transition_actions
		/// <summary>
		/// The only link-creating action in this class: its kind is CREATE_LINK and its id equals
		/// ActionId.CREATE_TRANSITION_LINK. That id is also the transition group id and the prefix
		/// of the link-bound node ids.
		/// </summary>
		private IAction CreateAddTransitionLinkToolboxAction() 
		{
			ActionUIDescriptor descriptorEx = new ActionUIDescriptor(
				ActionId.CREATE, 
				ActionPriorities.DIAGRAM_STATECHART_TOOLBOX_TRANSITION_LINK);
			descriptorEx.SetUIResourceText(
				ActionUIResource.MENU_TOOLBAR_COMMAND_TEXT, 
				ActionTextId.LABEL_CREATE_TRANSITION_LINK_COMMAND_TEXT, 
				ResProvider);
			// The context menu text reuses the group label text id rather than a separate label.
			descriptorEx.SetUIResourceText(ActionUIResource.CONTEXT_MENU_TEXT, ActionTextId.GROUP_CREATE_TRANSITION_LINK, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.PALETTE_TOOLBAR_TEXT, ToolBarConstants.STATECHART_TRANSITION_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceImage(ActionUIResource.MENU_TOOLBAR_TEXT, ToolBarConstants.STATECHART_TRANSITION_BUTTON_BMP, ResProvider);
			descriptorEx.SetUIResourceText(ActionUIResource.DESCRIPTION, ActionTextId.ACTION_DESCRIPTION_CREATE_TRANSITION_LINK, ResProvider);
			// Diagrams limits this action to the state chart diagram. Its element-type subjects
			// appear only in the action info registered under the same id.
			ActionInitializer initializer = new ActionInitializer(ActionId.CREATE_TRANSITION_LINK, ActionKind.CREATE_LINK, descriptorEx) 
			{
				UseAreas = {ActionUseArea.PALETTE_TOOLBAR_TOOLBOX, ActionUseArea.PALETTE_TOOLBAR_EXLICIT},
				Diagrams = {StateChartDiagramConstants.STATECHART_DIAGRAM_ID}
			};
			// TRANSITION_ETYPE is the link element type this action creates.
			return new BaseCreateLinkAction(initializer, ModelStateChartConstants.TRANSITION_ETYPE);
		}
		#endregion transition_actions

		#endregion create_action_methods

		#region constants
		/// <summary>
		/// Static initializers run in textual order, so each alias below must stay after the array
		/// it refers to, or it would capture null. The arrays are mutable and shared, so writing
		/// into one changes every registration that uses it or its aliases. This list holds eight
		/// ids, including the diagram id.
		/// </summary>
		private static string[] SUBJECTS_CUT = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		/// <summary>
		/// SUBJECTS_COPY refers to the same array object as SUBJECTS_CUT, not a copy of it.
		/// </summary>
		private static string[] SUBJECTS_COPY = SUBJECTS_CUT;

		/// <summary>
		/// PASTE holds the same eight ids as CUT but in its own array, so it can be edited
		/// independently.
		/// </summary>
		private static string[] SUBJECTS_PASTE = new string[] {
			ModelStateChartConstants.STATE_ETYPE,
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		/// <summary>
		/// Delete from view leaves out internal transitions, deferred events and transitions. These
		/// six ids also serve add-as-shortcut and navigate-to-element through
		/// SUBJECTS_ADD_AS_SHORTCUT.
		/// </summary>
		private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		/// <summary>
		/// The widest list, with nine ids including transitions and the diagram. It is reused by
		/// reference for select-in-model-view, custom properties and show/hide.
		/// </summary>
		private static string[] SUBJECTS_DELETE = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.TRANSITION_ETYPE,
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		/// <summary>
		/// Five ids: four node types and the transition itself. History is not included, although
		/// the transition link subjects list it.
		/// </summary>
		private static string[] SUBJECTS_ARRANGE_LINKS = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.TRANSITION_ETYPE};

		/// <summary>
		/// Four node types used for alignment and, through SUBJECTS_PARTIAL_LAYOUT, for partial
		/// layout.
		/// </summary>
		private static string[] SUBJECTS_ALIGNMENT = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE};

		private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

		/// <summary>
		/// Inner substructure layout is offered only for states.
		/// </summary>
		private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = new string[] {
			ModelStateChartConstants.STATE_ETYPE};

		/// <summary>
		/// Add-new-item lists the state and the diagram.
		/// </summary>
		private static string[] SUBJECTS_ADD_NEW_ITEM = new string[] {
			ModelStateChartConstants.STATE_ETYPE,
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		/// <summary>
		/// This alias is declared after SUBJECTS_DELETE_FROM_VIEW, so it is initialized to that
		/// same array.
		/// </summary>
		private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;

		private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;

		/// <summary>
		/// Eight ids; unlike CUT, it includes transitions and excludes the diagram id.
		/// SUBJECTS_SHOW_ON_DIAGRAM and SUBJECTS_RENAME hold the same ids in separate arrays.
		/// </summary>
		private static string[] SUBJECTS_HIDE = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			ModelStateChartConstants.TRANSITION_ETYPE};

		/// <summary>
		/// This alias and the two that follow point at the SUBJECTS_DELETE array declared above
		/// them.
		/// </summary>
		private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

		private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

		/// <summary>
		/// Open diagram applies only to the diagram id itself.
		/// </summary>
		private static string[] SUBJECTS_OPEN_DIAGRAM = new string[] {
			StateChartDiagramConstants.STATECHART_DIAGRAM_ID};

		private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;

		private static string[] SUBJECTS_SHOW_ON_DIAGRAM = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			ModelStateChartConstants.TRANSITION_ETYPE};

		private static string[] SUBJECTS_RENAME = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.INTERNAL_TRANSITION_ETYPE,
			ModelStateChartConstants.DEFERRED_EVENT_ETYPE,
			ModelStateChartConstants.TRANSITION_ETYPE};

		/// <summary>
		/// Node types listed for the transition link id: state, start, end, synch bar and history.
		/// Internal transitions and deferred events are not among them.
		/// </summary>
		private static string[] SUBJECTS_TRANSITION_LINK = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE};

		/// <summary>
		/// Shared by the note link and image link infos. It extends the transition list with the
		/// note and image node types.
		/// </summary>
		private static string[] SUBJECTS_NOTE_LINK = new string[] {
			ModelStateChartConstants.STATE_ETYPE, 
			ModelStateChartConstants.START_ETYPE,
			ModelStateChartConstants.END_ETYPE,
			ModelStateChartConstants.SYNCH_BAR_ETYPE,
			ModelStateChartConstants.HISTORY_ETYPE,
			ModelStateChartConstants.NOTE_ELEMENT_ETYPE,
			ModelStateChartConstants.IMAGE_NODE_ETYPE
		};
		#endregion constants
	}
}
