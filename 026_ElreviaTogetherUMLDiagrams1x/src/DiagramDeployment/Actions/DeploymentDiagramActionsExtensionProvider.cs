/*
 * Registers the Deployment Diagram's menu groups, actions and action infos with the base provider,
 * all from the constructor in a fixed order: groups first, then actions, then infos. Each action
 * comes from a private factory method that fills an ActionUIDescriptor with resource keys and
 * wraps it in an ActionInitializer. The initializer names the action id, use areas, diagrams and
 * subjects, and is handed to a concrete create action. Action infos attach further action ids to
 * element kinds, using static string arrays declared at the end of the class. Several of those
 * arrays are the same array instance under different names.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions {

	internal class DeploymentDiagramActionsExtensionProvider : BaseActionExtensionProvider {

		/// <summary>
		/// The base constructor runs first and receives the diagram name and the caller's group.
		/// The three registration steps then run in this order, so the groups exist before the
		/// actions that name them, for example CreateNodeInPackageAction's
		/// "$diagram.deployment.elements" descriptor.
		/// </summary>
		public DeploymentDiagramActionsExtensionProvider (string group) : base("Deployment Diagram", group) {
			RegisterActionGroups();
			RegisterActions();
			RegisterActionInfos();
		}

		/// <summary>
		/// Looks up the resource provider of the assembly that defines ComponentDiagramSmallImages.
		/// Each get repeats the lookup through the resource manager, and nothing is cached in this
		/// class.
		/// </summary>
		protected IResProvider ComponentResProvider {
			get {
				return ResourcesAccess.ResManager.AssemblyResourceProvider(typeof(ComponentDiagramSmallImages).Assembly);
			}
		}

		private void RegisterActionGroups () {
			// The numeric and boolean arguments are passed as given. The last argument names an
			// existing group id: "$diagram.elements" here and "$create" for the aggregates group.
			// The menu text comes from the shared ActionExtensionProvider resources, not from
			// ComponentResProvider.
			AddActionGroup(new ActionGroup("$diagram.deployment.elements", 40, true, ActionExtensionProvider.ResProvider.GetString("menu_text_diagram.deployment.elements"), "$diagram.elements"));
			AddActionGroup(new ActionGroup("$create_aggregates_link", 2113, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_aggregates_link"), "$create"));
		}

		private void RegisterActions () {
			// Only the create-node-in-package action depends on the license manager allowing
			// "Deployment Diagram". Every other action below is added whether or not that check
			// passes.
			if (Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsDiagramAllowed("Deployment Diagram")) {
				AddAction(CreateNodeInPackageAction());
			}
			AddAction(CreateNodeFromToolboxAction());
			AddAction(CreateAddNodeAction());
			AddAction(CreateAddDeploymentDiagramAction());
			AddAction(CreateAddAggregatesLinkToolboxAction());
			// Each call produces a separate action whose id is built from the link id.
			// "$create_dependency_link" gives "$create_dependency_link$create_node", and
			// "$create_association_link" gives "$create_association_link$create_node".
			AddAction(CreateNodeWithLinkAction("$create_dependency_link"));
			AddAction(CreateNodeWithLinkAction("$create_association_link"));
			// The component and interface ids carry a "depld" prefix. "$create_aggregates_link"
			// gives "depld$create_aggregates_link$create_component", and "$create_supports_link"
			// at 90 gives "depld$create_supports_link$create_component_interface".
			AddAction(CreateComponentWithLinkAction("$create_aggregates_link"));
			AddAction(CreateComponentWithLinkAction("$create_association_link"));
			AddAction(CreateComponentWithLinkAction("$create_supports_link"));
			AddAction(CreateInterfaceWithLinkAction("$create_association_link"));
			AddAction(CreateInterfaceWithLinkAction("$create_dependency_link"));
			AddAction(CreateInterfaceWithLinkAction("$create_supports_link"));
		}

		private void RegisterActionInfos () {
			// The static SUBJECTS_ arrays used here are already set, because static field
			// initializers finish before any instance constructor runs.
			AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
			AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
			AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
			AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
			AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
			AddActionInfo(new ActionInfo("$add_newitem", SUBJECTS_ADD_NEW_ITEM, null));
			AddActionInfo(new ActionInfo("$paste_shortcut", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_note", "Deployment Diagram", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_note_toolbox", "Deployment Diagram", "Deployment Diagram"));
			// Unlike the note and image node infos above, the link infos pass null as the second
			// argument and "Deployment Diagram" only as the third.
			AddActionInfo(new ActionInfo("$create_note_link", null, "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_image_node", "Deployment Diagram", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_image_node_toolbox", "Deployment Diagram", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_image_link", null, "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_object", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_object_toolbox", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_component", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_component_interface", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
			AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
			AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
			AddActionInfo(new ActionInfo("$rename_diagram", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$update_diagram", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
			AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
			AddActionInfo(new ActionInfo("$select_all", "Deployment Diagram"));
			// Each element kind gets its own ActionInfo, so object creation is offered on Node and
			// Component separately, and component and interface creation on Node.
			AddActionInfo(new ActionInfo("$create_object", "Node"));
			AddActionInfo(new ActionInfo("$create_object", "Component"));
			AddActionInfo(new ActionInfo("$create_component", "Node"));
			AddActionInfo(new ActionInfo("$create_component_interface", "Node"));
			AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
			AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));

			// Alignment infos are registered through the base helper using the Node-only subject
			// list.
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);

			AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
			AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
			AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));
			AddActionInfo(new ActionInfo("$expand_all_elements", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$collapse_all_elements", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "Deployment Diagram"));

			// The values 320 and 325 here are also the ones given to the component and interface
			// descriptors in CreateComponentWithLinkAction and CreateInterfaceWithLinkAction. Both
			// infos add "Deployment Diagram" as a subject after construction.
			UIDescriptorInfo uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 320);
			ActionInfo actionInfo = new ActionInfo("$create_component_toolbox", uIDescriptorInfo);
			actionInfo.AddSubjects("Deployment Diagram");
			AddActionInfo(actionInfo);

			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 325);
			actionInfo = new ActionInfo("$create_component_interface_toolbox", uIDescriptorInfo);
			actionInfo.AddSubjects("Deployment Diagram");
			AddActionInfo(actionInfo);

			// "$create_object_toolbox" was already registered above with a subject. This second
			// info carries a toolbar descriptor and adds no subjects.
			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 960);
			AddActionInfo(new ActionInfo("$create_object_toolbox", uIDescriptorInfo));
			
			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 520);
			// Of the toolbar link infos, only the dependency link adds subjects, Deployment
			// Diagram and Node. The association and supports infos at 157 and 159 carry the
			// descriptor alone.
			actionInfo = new ActionInfo("$create_dependency_link", uIDescriptorInfo);
			actionInfo.AddSubjects("Deployment Diagram");
			actionInfo.AddSubjects("Node");
			AddActionInfo(actionInfo);
			
			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 510);
			AddActionInfo(new ActionInfo("$create_association_link", uIDescriptorInfo));
			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.TOOLBAR, "Deployment Diagram", 530);
			AddActionInfo(new ActionInfo("$create_supports_link", uIDescriptorInfo));
			
			//add actionInfo for both toolbar and palette
			uIDescriptorInfo = new UIDescriptorInfo(DescriptorInfoType.MenuText, ActionUseArea.PALETTE, "Deployment Diagram", 530);
			AddActionInfo(new ActionInfo("$create_supports_link", uIDescriptorInfo));

			// Association links get their own subject list of Node and Component, while aggregates
			// links are tied only to Component.
			AddActionInfo(new ActionInfo("$create_association_link", SUBJECTS_CREATE_ASSOCIATION_LINK));
			AddActionInfo(new ActionInfo("$create_aggregates_link", "Component"));
			// The ids are made by concatenation, for example
			// "$create_dependency_link$create_object". This is the same link-then-create pattern
			// CreateNodeWithLinkAction uses, without the "depld" prefix.
			AddActionInfo(new ActionInfo("$create_dependency_link" + "$create_object", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_dependency_link" + "$create_component", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_dependency_link" + "$create_component_interface", "Deployment Diagram"));
			
			// Note and image links share one subject list of Node, Component, Note and Image Node.
			// Each is then paired with its own create action id on the diagram.
			AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_CREATE_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_note_link" + "$create_note", "Deployment Diagram"));
			AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_CREATE_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_image_link" + "$create_image_node", "Deployment Diagram"));
		}

		/// <summary>
		/// Builds a palette-only action that creates a component interface while carrying the link
		/// id. The link id also becomes the descriptor's group, so each call lands in that link's
		/// group. The subjects Deployment Diagram, Component and Node, and the diagram restriction,
		/// are the same for every link id.
		/// </summary>
		private IAction CreateInterfaceWithLinkAction (string createLinkActionId) {
			ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor(createLinkActionId, 325);
			actionUIDescriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "text_create_interface", ActionExtensionProvider.ResProvider);
			actionUIDescriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_component_interface16", ActionExtensionProvider.ResProvider);
			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("depld" + createLinkActionId + "$create_component_interface", ActionKind.ACTION, actionUIDescriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Component");
			actionInitializer.Subjects.Add("Node");

			return new CreateInterfaceAction(actionInitializer, createLinkActionId);
		}

		/// <summary>
		/// Mirrors CreateInterfaceWithLinkAction, but uses the component text and image and the
		/// value 320. It hands "Component" as the element kind to ComponentCreateAction together
		/// with the link id.
		/// </summary>
		private IAction CreateComponentWithLinkAction (string createLinkActionId) {
			ActionUIDescriptor actionUIDescriptor = new ActionUIDescriptor(createLinkActionId, 320);
			actionUIDescriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "text_create_component", ActionExtensionProvider.ResProvider);
			actionUIDescriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_component16", ActionExtensionProvider.ResProvider);
			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("depld" + createLinkActionId + "$create_component", ActionKind.ACTION, actionUIDescriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Component");
			actionInitializer.Subjects.Add("Node");
			return new ComponentCreateAction(actionInitializer, "Component", createLinkActionId);
		}

		/// <summary>
		/// Offers node creation in the main and context menus under "$diagram.basic.create_new".
		/// The undo/redo image uses the same "tb_node16" key as the toolbar image.
		/// </summary>
		private IAction CreateAddNodeAction () {
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 315);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "text_create_node", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.UNDOREDO_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_node", ActionExtensionProvider.ResProvider);

			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$create_node", ActionKind.ACTION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.CONTEXT_MENU);
			actionInitializer.Diagrams.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Node");
			return new BaseCreateNodeAction(actionInitializer, "Node");
		}

		/// <summary>
		/// Unlike the other palette factories, this one adds no entry to Diagrams. It uses the
		/// four-argument BaseCreateNodeAction constructor, with null passed as given and the link
		/// id last.
		/// </summary>
		internal IAction CreateNodeWithLinkAction (string createLinkActionId) {
			ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 315);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "text_create_node", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer(createLinkActionId + "$create_node", ActionKind.ACTION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Subjects.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Node");
			return new BaseCreateNodeAction(actionInitializer, "Node", null, createLinkActionId);
		}

		/// <summary>
		/// The toolbox node action is also offered on namespace subjects ("rc:design:Namespace" and
		/// "rc:Namespace"), not only on the diagram and Node. Both MENU_TEXT_TOOLBAR_AND_PALETTE
		/// and MENU_TEXT use the same "tb_text_create_node" key.
		/// </summary>
		private IAction CreateNodeFromToolboxAction () {
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 315);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT_TOOLBAR_AND_PALETTE, "tb_text_create_node", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "tb_text_create_node", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.UNDOREDO_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_node", ActionExtensionProvider.ResProvider);

			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$create_node_toolbox", ActionKind.ACTION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.TOOLBAR);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Deployment Diagram");
			actionInitializer.Subjects.Add("Node");
			actionInitializer.Subjects.Add("rc:design:Namespace");
			actionInitializer.Subjects.Add("rc:Namespace");
			return new BaseCreateNodeAction(actionInitializer, "Node");
		}

		/// <summary>
		/// This action is reached from project and namespace subjects rather than from a diagram,
		/// and adds no Diagrams entry. CreateUmlNodeAction receives the element kind "Node" and the
		/// string "uml15" as given.
		/// </summary>
		private IAction CreateNodeInPackageAction () {
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.deployment.elements", 315);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "text_create_node", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.UNDOREDO_IMAGE, "tb_node16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_node", ActionExtensionProvider.ResProvider);

			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$create_node_in_package", ActionKind.ACTION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.CONTEXT_MENU);
			actionInitializer.Subjects.Add("rc:design:Namespace");
			actionInitializer.Subjects.Add("rc:Namespace");
			actionInitializer.Subjects.Add("Project");
			return new CreateUmlNodeAction(actionInitializer, "Node", "uml15");
		}

		/// <summary>
		/// Registers the "$create_deployment_diagram" action in the big menu only, with 32-pixel
		/// and 16-pixel images. BaseCreateDiagramAction is given the diagram name that the rest of
		/// this provider uses as a subject.
		/// </summary>
		private IAction CreateAddDeploymentDiagramAction () {
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 57);
			descriptor.SetUIResourceImage(ActionUIResource.UNDOREDO_IMAGE, "deployment_diagram16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.BIG_MENU_IMAGE, "deployment_diagram32", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.SHORT_TEXT, "label_create_deployment_diagram", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_deployment_diagram", ActionExtensionProvider.ResProvider);
			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$create_deployment_diagram", ActionKind.ACTION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.BIG_MENU);
			actionInitializer.Subjects.Add("rc:Namespace");
			actionInitializer.Subjects.Add("rc:design:Namespace");
			actionInitializer.Subjects.Add("Project");
			return new BaseCreateDiagramAction(actionInitializer, "Deployment Diagram");
		}

		/// <summary>
		/// This is the only factory that uses ActionKind.RELATION. It adds no subjects, only the
		/// toolbar and palette areas and the diagram.
		/// </summary>
		private IAction CreateAddAggregatesLinkToolboxAction () {
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 515);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT_TOOLBAR_AND_PALETTE, "tb_text_create_aggregates_link", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.MENU_TEXT, "tb_text_create_aggregates_link", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.TOOLBAR_IMAGE, "tb_aggregates_link16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.UNDOREDO_IMAGE, "tb_aggregates_link16", ActionExtensionProvider.ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_aggregates_link", ActionExtensionProvider.ResProvider);
			AbstractAction.ActionInitializer actionInitializer = new AbstractAction.ActionInitializer("$create_aggregates_link", ActionKind.RELATION, descriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.TOOLBAR);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("Deployment Diagram");
			return new CreateAggregatesLinkAction(actionInitializer);
		}

		/*
		 * Elements which can be passed via selection
		 */
		private static string[] SUBJECTS_CUT = {
			"Node",
			"Deployment Diagram",
		};
		/// <summary>
		/// This is the same array instance as SUBJECTS_CUT, so changing one changes the other.
		/// Static initializers run in textual order, so an alias like this must come after the
		/// array it names, or it would receive null.
		/// </summary>
		private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
		private static string[] SUBJECTS_PASTE = {
			"Node",
			"Deployment Diagram",
		};
		private static string[] SUBJECTS_DELETE_FROM_VIEW = {
			"Node",
			"Deployment Diagram",
		};
		private static string[] SUBJECTS_DELETE = {
			"Node",
			"Deployment Diagram",
		};
		/// <summary>
		/// The Node-only list is shared by partial layout and inner-substructure layout through the
		/// aliases at 319 and 320.
		/// </summary>
		private static string[] SUBJECTS_ALIGNMENT = {
			"Node",
		};
		private static string[] SUBJECTS_ARRANGE_LINKS = {
			"Node",
		};
		private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
		private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = SUBJECTS_ALIGNMENT;
		private static string[] SUBJECTS_ADD_NEW_ITEM = { "Deployment Diagram", };
		/// <summary>
		/// Shortcut and navigate-to-element infos both use this alias of the delete-from-view list,
		/// which holds Node and Deployment Diagram.
		/// </summary>
		private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
		private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
		private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;
		private static string[] SUBJECTS_HIDE = {
			"Node",
		};
		private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
		private static string[] SUBJECTS_OPEN_DIAGRAM = { "Deployment Diagram", };
		private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
		private static string[] SUBJECTS_SHOW_ON_DIAGRAM = {
			"Node",
		};
		private static string[] SUBJECTS_RENAME = {
			"Node",
		};

		private static string[] SUBJECTS_CREATE_ASSOCIATION_LINK = {
			"Node",
			"Component",
		};

		/// <summary>
		/// Note and Image Node are included alongside Node and Component, so note and image links
		/// can start from each other as well as from deployment elements.
		/// </summary>
		private static string[] SUBJECTS_CREATE_NOTE_LINK = {
			"Node",
			"Component",
			"Note",
			"Image Node",
		};
	}
}
