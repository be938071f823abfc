/*
 * Registers the deployment diagram type "DeploymentDiagram20" with the host action framework when
 * an instance is constructed. It adds menu groups, action objects, and action-info records that
 * bind action IDs to subject types, diagram types or toolbox descriptors. The constructor runs
 * three passes in a fixed order (groups, actions, infos), and all three store their results
 * through the inherited Add* methods. Each of the five element kinds gets four create variants
 * from private factory methods: create-new, toolbox, in-package and link-paired. The variants
 * differ only in descriptor ID, use areas, subjects and constructor arguments. Subject lists are
 * static arrays, and several fields are aliases that share one array instance.
 */
using System;

namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Actions
{
	/// <summary>
	/// Connects actions and subjects to an action provider.
	/// </summary>
	internal class ActionProvider : Elrevia.Together.Diagram.Basics.Actions.BaseActionExtensionProvider
	{
		/// <summary>
		/// Constructs an instance of the ActionProvider class.
		/// </summary>
		/// <param name="group">the ID of the group</param>
		public ActionProvider(string group)
			: base("DeploymentDiagram20", group)
		{
			// The base constructor has already received the diagram type and the caller's group
			// ID. Groups are registered first, so "$diagram.deployment20.elements" and the three
			// link group IDs exist before the actions that use those same strings as descriptor
			// IDs are added.
			RegisterActionGroups();
			// Adds 19 individually built actions, then 30 link-paired ones, one for each of the 5
			// element kinds combined with each of the 6 link IDs.
			RegisterActions();
			// Runs last and reads the static subject arrays. C# runs static field initializers
			// before the first instance constructor, so those arrays are set by now. Alias fields
			// such as SUBJECTS_COPY = SUBJECTS_CUT rely on textual order, because static
			// initializers run top to bottom; an alias moved above its source would be initialized
			// to null.
			RegisterActionInfos();
		}

		////////////////////////////////////////////////////////////////////////////////
		// action groups
		////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Register the action groups for this action provider.
		/// </summary>
		private void RegisterActionGroups()
		{
			// Each group takes an ID, a number, a flag, a caption looked up from resources by key,
			// and a second group ID. This ID is also the descriptor ID of all five in-package
			// create actions, which links them to this group.
			AddActionGroup(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionGroup(
				"$diagram.deployment20.elements",
				50,
				true,
				ResProvider.GetString("menu_text_diagram.deployment20.elements"),
				"$diagram.elements"));
			
			// This ID is used three times: as this group, as the action ID built by
			// CreateAddDeploymentLinkAction, and as an entry of linkActions, where it becomes the
			// descriptor ID of five link-paired element actions.
			AddActionGroup(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionGroup(
				"$create_deployment_link_20",
				2136,
				true,
				ResProvider.GetString("menu_text_create_deployment_link20"),
				"$create"));
			
			// The manifestation group follows the same three-way reuse: group ID, ID of the
			// CreateAddManifestationLinkAction action, and linkActions entry. Like the other link
			// groups, it names "$create" as its second group ID.
			AddActionGroup(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionGroup(
				"$create_manifestation_link_20",
				2137,
				true,
				ResProvider.GetString("menu_text_create_manifestation_link20"),
				"$create"));

			// The communication path ID is reused the same way. The association, generalization
			// and dependency link IDs get no group here, but they still appear in linkActions and
			// receive action infos later.
			AddActionGroup(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionGroup(
				"$create_communication_path_link_20",
				2138,
				true,
				ResProvider.GetString("menu_text_create_communication_path_link20"),
				"$create"));
		}

		////////////////////////////////////////////////////////////////////////////////
		// actions
		////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Register the actions that this action provider can create.
		/// </summary>
		private void RegisterActions()
		{
			// create actions

			AddAction(CreateNodeInPackageAction());
			// The in-package variants are added first. They are built on CreateUmlNodeAction and
			// use the deployment elements group as their descriptor ID.
			AddAction(CreateDeviceInPackageAction());
			AddAction(CreateExecEnvInPackageAction());
			AddAction(CreateArtifactInPackageAction());
			AddAction(CreateDeploymentSpecificationInPackageAction());
			// Toolbox variants: the same element types under IDs ending in "_toolbox", with
			// "rc:design:Namespace20" added to each subject list.
			AddAction(CreateNodeFromToolboxAction());
			AddAction(CreateDeviceFromToolboxAction());
			AddAction(CreateExecEnvFromToolboxAction());
			AddAction(CreateArtifactFromToolboxAction());
			AddAction(CreateDeploymentSpecificationFromToolboxAction());
			// Create-new menu variants, registered under plain IDs such as "$create_node_20" with
			// the "$diagram.basic.create_new" descriptor ID.
			AddAction(CreateAddNodeAction());
			AddAction(CreateAddDeviceAction());
			AddAction(CreateAddExecEnvAction());
			AddAction(CreateAddArtifactAction());
			AddAction(CreateAddDeploymentSpecificationAction());
			// The three link-creation actions. Each ID equals a group ID from RegisterActionGroups
			// and one entry of linkActions below.
			AddAction(CreateAddDeploymentLinkAction());
			AddAction(CreateAddCommunicationPathLinkAction());
			AddAction(CreateAddManifestationLinkAction());
			// The diagram-creation action, whose subjects are "rc:design:Namespace20" and
			// "Project" rather than any deployment element type.
			AddAction(CreateDeploymentDiagramAction());

			// Each of these six link IDs is combined with each of the five element kinds in the
			// loop, giving 30 actions. Only the deployment, manifestation and communication path
			// IDs get link actions from this class; the other three receive infos and toolbox
			// descriptors in RegisterActionInfos.
			string [] linkActions = new string[] {"$create_communication_path_link_20",
					"$create_manifestation_link_20",
					"$create_generalization_link_20",
					"$create_association_link_20",
					"$create_dependency_link_20",
					"$create_deployment_link_20"};

			// Example: "$create_deployment_link_20" yields
			// "$create_deployment_link_20$create_node_20", then "...$create_device_20",
			// "...$create_artifact_20", "...$create_execution_environment_20" and
			// "...$create_deployment_specification_20", in that call order.
			foreach (string createLinkActionId in linkActions)
			{
				// Each composite ID is the link ID joined directly to the element ID with no
				// separator. The same joining pattern is used for the composite info IDs at the
				// end of RegisterActionInfos.
				AddAction(CreateNodeWithLinkAction(createLinkActionId));
				AddAction(CreateDeviceWithLinkAction(createLinkActionId));
				AddAction(CreateArtifactWithLinkAction(createLinkActionId));
				AddAction(CreateExecEnvWithLinkAction(createLinkActionId));
				AddAction(CreateDeploymentSpecificationWithLinkAction(createLinkActionId));
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		// action infos
		////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Register the ActionInfo instances of this action provider.
		/// </summary>
		private void RegisterActionInfos()
		{
			// $create_association_link_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_association_link_20",
				null,
				"DeploymentDiagram20"));

			// $create_generalization_link_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_generalization_link_20",
				null,
				"DeploymentDiagram20"));

			// $create_dependency_link_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_dependency_link_20",
				null,
				"DeploymentDiagram20"));

			// $cut
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$cut",
				SUBJECTS_CUT,
				null));

			// $copy
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$copy",
				SUBJECTS_COPY,
				null));

			// $paste
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$paste",
				SUBJECTS_PASTE,
				null));

			// $delete
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$delete",
				SUBJECTS_DELETE,
				null));

			// $delete_from_view
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$delete_from_view",
				SUBJECTS_DELETE_FROM_VIEW,
				null));

			// $paste_shortcut
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$paste_shortcut",
				"DeploymentDiagram20"));

			// create comment diagram elements
			// $create_note
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note",
				"DeploymentDiagram20",
				"DeploymentDiagram20"));

			// $create_note_toolbox
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note_toolbox",
				"DeploymentDiagram20",
				"DeploymentDiagram20"));

			// $create_note_link
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note_link",
				null,
				"DeploymentDiagram20"));

			// $create_note
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note",
				SUBJECTS_ADD_NOTE));

			// $create_note_toolbox
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note_toolbox",
				SUBJECTS_ADD_NOTE));

			// create image node diagram elements
			// $create_image_node
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_image_node",
				"DeploymentDiagram20",
				"DeploymentDiagram20"));

			// $create_image_node_toolbox
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_image_node_toolbox",
				"DeploymentDiagram20",
				"DeploymentDiagram20"));

			// $create_image_link
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_image_link",
				null,
				"DeploymentDiagram20"));

			// $create_property_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_property_20",
				SUBJECTS_CREATE_PROPERTY));

			// $create_operation_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_operation_20",
				SUBJECTS_CREATE_PROPERTY));

			// $create_instance_specification_20
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_instance_specification_20",
				"DeploymentDiagram20",
				"DeploymentDiagram20"));

			// $add_as_shortcut
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$add_as_shortcut",
				SUBJECTS_ADD_AS_SHORTCUT,
				null));

			// $navigate_to_element
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$navigate_to_element",
				SUBJECTS_ADD_AS_SHORTCUT,
				null));

			// $open_diagram
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$open_diagram",
				SUBJECTS_OPEN_DIAGRAM,
				null));

			// $show_elements_on_diagram
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$show_elements_on_diagram",
				SUBJECTS_SHOW_ON_DIAGRAM,
				null));

			// $rename_element
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$rename_element",
				SUBJECTS_RENAME,
				null));

			// $rename_diagram
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$rename_diagram",
				"DeploymentDiagram20"));

			// $update_diagram
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$update_diagram",
				"DeploymentDiagram20"));

			// $edit_custom_properties
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$edit_custom_properties",
				SUBJECTS_EDIT_CUSTOM_PROPERTIES,
				null));

			// $select_element_in_model_view
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$select_element_in_model_view",
				SUBJECTS_SELECT_IN_MODEL_VIEW,
				null));

			// $select_all
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$select_all",
				"DeploymentDiagram20"));

			// $hide
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$hide",
				SUBJECTS_HIDE));

			// $show_hide
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$show_hide",
				SUBJECTS_SHOW_HIDE));

			// $hyperlinks
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$hyperlinks",
				SUBJECTS_HYPERLINKS,
				null));

			// $hyperlinks.dynamic
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$hyperlinks.dynamic",
				SUBJECTS_HYPERLINKS,
				null));

			// $hyperlink_to_new_diagram
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$hyperlink_to_new_diagram",
				SUBJECTS_HYPERLINKS,
				null));

			// $optimize_selected_size
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$optimize_selected_size",
				OPTIMIZE_SIZE_SUBJECTS));

			// $do_route_sel_links
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$do_route_sel_links",
				ROUTE_SEL_LINKS_SUBJECTS));

			// $do_route_link
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$do_route_link",
				ROUTE_LINK_SUBJECTS));

			// $delete_link_point
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$delete_link_point",
				ROUTE_LINK_SUBJECTS));

			// alignment actions
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);

			// SUBJECTS_PARTIAL_LAYOUT refers to the same array instance as SUBJECTS_ALIGNMENT.
			// Both fields are static and not readonly, so a change to either array's contents is
			// seen by the alignment actions and by partial layout.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$do_partial_layout",
				SUBJECTS_PARTIAL_LAYOUT,
				null));

			// Inner substructure layout lists only the five element kinds: no link type and not
			// the diagram.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$layout_inner_substructure",
				SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE,
				null));

			// The arrange-links list adds the three link types Deployment20, CommunicationPath20
			// and Manifestation20 to the five element kinds, but leaves out DeploymentDiagram20.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$arrange_links",
				SUBJECTS_ARRANGE_LINKS,
				null));

			// This info and the next two use the two-argument form, passing the string
			// "DeploymentDiagram20" where other infos pass a subject array.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$expand_all_elements",
				"DeploymentDiagram20"));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$collapse_all_elements",
				"DeploymentDiagram20"));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$brief_view_all_elements_on",
				"DeploymentDiagram20"));

			// $create for toolbox
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$create", 250);
			// Wraps the "$create" descriptor in a UIDescriptorInfo that combines the Action
			// descriptor kind, the ToolBox use area and the DeploymentDiagram20 diagram type.
			Elrevia.Together.OpenAPI3.Actions.IUIDescriptorInfo createInfo = new Elrevia.Together.OpenAPI3.Actions.Utils.UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, "DeploymentDiagram20", create);
			// Registered under "$create_instance_specification_20_toolbox", which differs from the
			// "$create_instance_specification_20" info added earlier with the diagram type string.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo action = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo("$create_instance_specification_20_toolbox", createInfo);
			// Subjects are added to the info after construction. "Component20" appears nowhere
			// else in this class.
			action.AddSubjects(new string[] { "DeploymentDiagram20", "Component20" });
			// AddSubjects runs before this call, so the object passed already holds both subjects.
			AddActionInfo(action);

			// Reassigning create and createInfo only changes what later calls receive. The
			// descriptor objects already handed to the instance specification info are separate
			// objects and are not touched.
			create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$create", 263);
			createInfo = new Elrevia.Together.OpenAPI3.Actions.Utils.UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, "DeploymentDiagram20", create);
			// Generalization links get a toolbox descriptor here but no action object from this
			// class. The number 263 differs from every other number paired with "$create" in this
			// file (210, 212, 214, 220, 230, 250, 260, 265, 267, 270, 275).
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo("$create_generalization_link_20", createInfo));

			create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$create", 265);
			createInfo = new Elrevia.Together.OpenAPI3.Actions.Utils.UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, "DeploymentDiagram20", create);
			// The association link gets the same ToolBox and DeploymentDiagram20 wiring with its
			// own number, 265.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo("$create_association_link_20", createInfo));

			create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$create", 267);
			createInfo = new Elrevia.Together.OpenAPI3.Actions.Utils.UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, "DeploymentDiagram20", create);
			// The dependency link follows the same pattern with 267. These three link IDs now each
			// have both a diagram-only info and a toolbox-descriptor info.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo("$create_dependency_link_20", createInfo));


			// From here on, each link ID is registered once more with SUBJECTS_NOTE_LINK. That
			// list adds "Note" and "Image Node" (with a space, as written) to the five element
			// kinds.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_association_link_20", SUBJECTS_NOTE_LINK));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_dependency_link_20", SUBJECTS_NOTE_LINK));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_generalization_link_20", SUBJECTS_NOTE_LINK));

			// The manifestation, deployment and communication path IDs gain infos here, in
			// addition to their action objects from RegisterActions.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_manifestation_link_20", SUBJECTS_NOTE_LINK));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_deployment_link_20", SUBJECTS_NOTE_LINK));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_communication_path_link_20", SUBJECTS_NOTE_LINK));

			// The note and image link IDs share the same subject array object as the UML link
			// kinds, so one edit to that array affects all eight infos.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note_link", SUBJECTS_NOTE_LINK));

			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_image_link", SUBJECTS_NOTE_LINK));

			// The ID evaluates to "$create_dependency_link_20$create_instance_specification_20",
			// which follows the link-then-element pattern of the 30 link-paired actions.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_dependency_link_20" + "$create_instance_specification_20",
				"DeploymentDiagram20"));

			// Same pattern for notes: "$create_note_link$create_note", bound only to the diagram
			// type string.
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_note_link" + "$create_note",
				"DeploymentDiagram20"));

			// And for images: "$create_image_link$create_image_node". All three composite infos
			// name only "DeploymentDiagram20".
			AddActionInfo(new Elrevia.Together.OpenAPI3.Actions.Utils.ActionInfo(
				"$create_image_link" + "$create_image_node",
				"DeploymentDiagram20"));
		}

		////////////////////////////////////////////////////////////////////////////////
		// creation of actions
		////////////////////////////////////////////////////////////////////////////////

		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddNodeAction()
		{
			// The create-new Node action pairs "$diagram.basic.create_new" with 210. All four Node
			// variants in this class use 210, whatever their descriptor ID.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_new",
				210);

			// The braces are C# collection initializers, so UseAreas, Diagrams and Subjects
			// receive Add calls on the initializer's existing collections rather than being
			// replaced. The subjects are the diagram plus Node20, Device20 and
			// ExecutionEnvironment20.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_node_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "Node20");
		}

		/// <summary>
		/// Builds one link-paired Node action for the given link ID. RegisterActions calls it once
		/// for each of the six linkActions entries.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateNodeWithLinkAction(string createLinkActionId)
		{
			// The link ID itself becomes the descriptor ID, in place of the create-new, toolbox or
			// group ID that the other Node variants use.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				createLinkActionId,
				210);

			// Only CreateTreeOfFloating is set as use area, and no Diagrams entry is added. After
			// the element type, the constructor receives null and then the link ID a second time.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					createLinkActionId + "$create_node_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "Node20", null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox Node action. Its ID differs from the create-new action's ID only by the
		/// "_toolbox" suffix.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateNodeFromToolboxAction()
		{
			// "$create" is also the descriptor ID of the toolbox infos built in
			// RegisterActionInfos.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				210);

			// Compared with the create-new variant, MainMenu and Popup are replaced by ToolBox and
			// CreateTreeOfFloating, and "rc:design:Namespace20" is accepted as a fifth subject.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_node_20_toolbox",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20",
									"rc:design:Namespace20" }
				}, "Node20");
		}

		/// <summary>
		/// In-package Node action, built on CreateUmlNodeAction instead of BaseCreateNodeAction.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateNodeInPackageAction()
		{
			// The descriptor ID is the group added first in RegisterActionGroups.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.deployment20.elements",
				210);

			// No Diagrams entry is set. The subjects are a namespace or a project, and "uml20" is
			// passed after the element type "Node20".
			return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
				"$create_node_20_in_package",
				Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
				create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Subjects = { "rc:design:Namespace20", "Project" }
				}, "Node20", "uml20");
		}

		/// <summary>
		/// Device counterpart of CreateAddNodeAction. All four Device variants use 212.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddDeviceAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_new",
				212);

			// The subjects are identical to those of the Node create-new action; only the action
			// ID, the number and the element type "Device20" differ.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_device_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "Device20");
		}

		/// <summary>
		/// Link-paired Device action. For example, "$create_manifestation_link_20" yields the ID
		/// "$create_manifestation_link_20$create_device_20".
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeviceWithLinkAction(string createLinkActionId)
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				createLinkActionId,
				212);

			// As in the Node version, no Diagrams entry is set, and "Device20" is followed by null
			// and the link ID.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					createLinkActionId + "$create_device_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "Device20", null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox Device action, registered as "$create_device_20_toolbox".
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeviceFromToolboxAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				212);

			// The namespace subject is added on top of the four types used by the create-new
			// Device action, as in the Node toolbox action.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_device_20_toolbox",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20",
									"rc:design:Namespace20" }
				}, "Device20");
		}

		/// <summary>
		/// In-package Device action, tied to the deployment elements group.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeviceInPackageAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.deployment20.elements",
				212);

			// Passes "Device20" with "uml20". The subjects are limited to namespace and project,
			// as in the other in-package actions.
			return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_device_20_in_package",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Subjects = { "rc:design:Namespace20", "Project" }
				}, "Device20", "uml20");
		}

		/// <summary>
		/// ExecutionEnvironment create-new action. All four ExecutionEnvironment variants use 214.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddExecEnvAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_new",
				214);

			// The action ID uses the spelling "execution_environment", while the element type is
			// "ExecutionEnvironment20". The other three variants reuse both spellings.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_execution_environment_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "ExecutionEnvironment20");
		}

		/// <summary>
		/// Link-paired ExecutionEnvironment action, added fourth in each loop pass, after the
		/// Artifact one.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateExecEnvWithLinkAction(string createLinkActionId)
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				createLinkActionId,
				214);

			// Example composite ID:
			// "$create_communication_path_link_20$create_execution_environment_20".
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					createLinkActionId + "$create_execution_environment_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "ExecutionEnvironment20", null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox ExecutionEnvironment action, registered as
		/// "$create_execution_environment_20_toolbox".
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateExecEnvFromToolboxAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				214);

			// Five subjects: the four used by the create-new variant plus "rc:design:Namespace20".
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_execution_environment_20_toolbox",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "Node20", "Device20", "ExecutionEnvironment20",
									"rc:design:Namespace20" }
				}, "ExecutionEnvironment20");
		}

		/// <summary>
		/// In-package ExecutionEnvironment action, tied to the deployment elements group.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateExecEnvInPackageAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.deployment20.elements",
				214);

			// Passes "ExecutionEnvironment20" with "uml20", like the other in-package factories.
			return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_execution_environment_20_in_package",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Subjects = { "rc:design:Namespace20", "Project" }
				}, "ExecutionEnvironment20", "uml20");
		}

		/// <summary>
		/// Artifact create-new action. All four Artifact variants use 220.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddArtifactAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_new",
				220);

			// The Artifact subjects differ from those of the node kinds: the diagram,
			// DeploymentSpecification20 and Artifact20, with no Node, Device or
			// ExecutionEnvironment.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_artifact_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "DeploymentSpecification20", "Artifact20" }
				}, "Artifact20");
		}

		/// <summary>
		/// Link-paired Artifact action, called once for each link ID.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateArtifactWithLinkAction(string createLinkActionId)
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				createLinkActionId,
				220);

			// Unlike the Node, Device and ExecutionEnvironment link-paired actions, this one also
			// adds DeploymentDiagram20 to Diagrams.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					createLinkActionId + "$create_artifact_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "DeploymentSpecification20", "Artifact20" }
				}, "Artifact20", null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox Artifact action, registered as "$create_artifact_20_toolbox".
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateArtifactFromToolboxAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				220);

			// Four subjects: the three used by the create-new Artifact action plus the namespace
			// type.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_artifact_20_toolbox",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { 
						"DeploymentDiagram20", 
						"DeploymentSpecification20", 
						"Artifact20",
						"rc:design:Namespace20" 
					}
				}, "Artifact20");
		}

		/// <summary>
		/// In-package Artifact action, tied to the deployment elements group.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateArtifactInPackageAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.deployment20.elements",
				220);

			// Passes "Artifact20" with "uml20". The subjects are namespace and project.
			return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_artifact_20_in_package",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Subjects = { "rc:design:Namespace20", "Project" }
				}, "Artifact20", "uml20");
		}

		/// <summary>
		/// DeploymentSpecification create-new action. All four DeploymentSpecification variants use
		/// 230.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddDeploymentSpecificationAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_new",
				230);

			// Six subjects (the diagram, DeploymentSpecification20, Artifact20 and the three node
			// types), more than any other create-new action in this class.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_deployment_specification_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "DeploymentSpecification20", "Artifact20", "Node20", 
									"Device20", "ExecutionEnvironment20" }
				}, "DeploymentSpecification20");
		}

		/// <summary>
		/// Link-paired DeploymentSpecification action, called last in each loop pass.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeploymentSpecificationWithLinkAction(string createLinkActionId)
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				createLinkActionId,
				230);

			// Like the Artifact link-paired action, it sets Diagrams. It keeps the same six
			// subjects as the create-new variant.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					createLinkActionId + "$create_deployment_specification_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { "DeploymentDiagram20", "DeploymentSpecification20", "Artifact20", "Node20", "Device20", "ExecutionEnvironment20" }
				}, "DeploymentSpecification20", null, createLinkActionId);
		}

		/// <summary>
		/// Toolbox DeploymentSpecification action.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeploymentSpecificationFromToolboxAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				230);

			// Seven subjects: the six of the create-new variant plus "rc:design:Namespace20".
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_deployment_specification_20_toolbox",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" },
					Subjects = { 
						"DeploymentDiagram20", 
						"DeploymentSpecification20", 
						"Artifact20", 
						"Node20", 
						"Device20", 
						"ExecutionEnvironment20",
						"rc:design:Namespace20" 
					}
				}, "DeploymentSpecification20");
		}

		/// <summary>
		/// In-package DeploymentSpecification action, tied to the deployment elements group.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeploymentSpecificationInPackageAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.deployment20.elements",
				230);

			// Passes "DeploymentSpecification20" with "uml20". The subjects are namespace and
			// project.
			return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_deployment_specification_20_in_package",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MainMenu, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.Popup },
					Subjects = { "rc:design:Namespace20", "Project" }
				}, "DeploymentSpecification20", "uml20");
		}

		/// <summary>
		/// Deployment link tool. Its action ID is the same string as a group ID and a linkActions
		/// entry.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddDeploymentLinkAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				260);

			// Uses BaseCreateLinkAction with ActionKind.CreateLink and sets no Subjects. The model
			// type "Deployment20" appears in SUBJECTS_DELETE, SUBJECTS_RENAME, SUBJECTS_HIDE and
			// ROUTE_LINK_SUBJECTS.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateLinkAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_deployment_link_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.CreateLink,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" }
				}, "Deployment20");
		}

		/// <summary>
		/// Manifestation link tool, paired with 270 under "$create".
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddManifestationLinkAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				270);

			// The element type "Manifestation20" appears in the same subject arrays as
			// "Deployment20".
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateLinkAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_manifestation_link_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.CreateLink,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" }
				}, "Manifestation20");
		}


		/// <summary>
		/// Communication path link tool, paired with 275.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateAddCommunicationPathLinkAction()
		{
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$create",
				275);

			// "CommunicationPath20" is listed in SUBJECTS_DELETE, SUBJECTS_RENAME and
			// SUBJECTS_ARRANGE_LINKS, but not in SUBJECTS_HIDE or ROUTE_LINK_SUBJECTS.
			return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateLinkAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
				"$create_communication_path_link_20",
				   Elrevia.Together.OpenAPI3.Actions.ActionKind.CreateLink,
				   create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.ToolBox, Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateTreeOfFloating },
					Diagrams = { "DeploymentDiagram20" }
				}, "CommunicationPath20");
		}

		/// <summary>
		/// Builds the action that creates a new deployment diagram.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Actions.IAction CreateDeploymentDiagramAction()
		{
			// The descriptor ID "$diagram.basic.create_other_diagram" is used only here, with 135.
			Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor create = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor(
				"$diagram.basic.create_other_diagram",
				135);

			// CreateUml20DiagramAction receives "DeploymentDiagram20" last, the same type string
			// the constructor passes to the base class. Its only use area is CreateDiagram.
			return new Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions.CreateUml20DiagramAction(
				new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer(
					"$create_deployment_diagram_20",
					Elrevia.Together.OpenAPI3.Actions.ActionKind.Create,
					create)
				{
					UseAreas = { Elrevia.Together.OpenAPI3.Actions.ActionUseArea.CreateDiagram },
					Subjects = { "rc:design:Namespace20", "Project" }

				}, "DeploymentDiagram20");
		}

		/// <summary>
		/// The subjects to which the $cut action applies.
		/// </summary>
		private static string[] SUBJECTS_CUT = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"DeploymentDiagram20"
		};

		/// <summary>
		/// The subjects to which the $copy action applies.
		/// </summary>
		private static string[] SUBJECTS_COPY = SUBJECTS_CUT;

		/// <summary>
		/// The subjects to which the $paste action applies.
		/// </summary>
		private static string[] SUBJECTS_PASTE = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"DeploymentDiagram20"
		};

		/// <summary>
		/// The subjects to which the $create_note action applies.
		/// </summary>
		private static string[] SUBJECTS_ADD_NOTE = SUBJECTS_PASTE;

		/// <summary>
		/// The subjects to which the $create_property_20 action applies.
		/// </summary>
		private static string[] SUBJECTS_CREATE_PROPERTY = new string[]
		{
			"Artifact20",
			"DeploymentSpecification20"
		};

		/// <summary>
		/// The subjects to which the $delete_from_view action applies.
		/// </summary>
		private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"DeploymentDiagram20"
		};

		/// <summary>
		/// The subjects to which the $delete action applies.
		/// </summary>
		private static string[] SUBJECTS_DELETE = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"Deployment20",
			"CommunicationPath20",
			"Manifestation20",
			"DeploymentDiagram20"
		};

		/// <summary>
		/// The subjects to which alignment actions apply.
		/// </summary>
		private static string[] SUBJECTS_ALIGNMENT = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20"
		};

		/// <summary>
		/// The subjects to which the $arrange_links action applies.
		/// </summary>
		private static string[] SUBJECTS_ARRANGE_LINKS = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"Deployment20",
			"CommunicationPath20",
			"Manifestation20"
		};

		/// <summary>
		/// The subjects to which the $do_partial_layout action applies.
		/// </summary>
		private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

		/// <summary>
		/// The subjects to which the $layout_inner_substructure applies.
		/// </summary>
		private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20"
		};

		/// <summary>
		/// The subjects to which the $add_as_shortcut action applies.
		/// </summary>
		private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;

		/// <summary>
		/// The subjects to which the $show_element_info action applies.
		/// This action has the same subjects as $delete so the previous
		/// variable can be reused.
		/// </summary>
		private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;

		/// <summary>
		/// The subjects to which the $edit_custom_properties action applies.
		/// This action has the same subjects as $delete so the previous
		/// variable can be reused.
		/// </summary>
		private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

		/// <summary>
		/// The subjects to which the $hide action applies.
		/// </summary>
		private static string[] SUBJECTS_HIDE = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"Deployment20",
			"Manifestation20"
		};

		/// <summary>
		/// The subjects to which the $select_element_in_model_view action
		/// applies. This action has the same subjects as $delete so the
		/// previous variable can be reused.
		/// </summary>
		private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

		/// <summary>
		/// The subjects to which the $open_diagram action applies.
		/// </summary>
		private static string[] SUBJECTS_OPEN_DIAGRAM = new string[]
		{
			"DeploymentDiagram20"
		};

		/// <summary>
		/// The subjects to which the $show_hide action applies.
		/// This action has the same subjects as $delete so the previous
		/// variable can be reused.
		/// </summary>
		private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;

		/// <summary>
		/// The subjects to which the $show_elements_on_diagram action applies.
		/// This action has the same subjects as $hide, so the previous
		/// variable can be reused.
		/// </summary>
		private static string[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;

		/// <summary>
		/// The subjects to which the $rename_element action applies.
		/// </summary>
		private static string[] SUBJECTS_RENAME = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"Deployment20",
			"CommunicationPath20",
			"Manifestation20"
		};

		/// <summary>
		/// The subjects to which the $hyperlinks, $hyperlinks.dynamic and
		/// $hyperlink_to_new_diagram actions apply.
		/// </summary>
		private static string[] SUBJECTS_HYPERLINKS = SUBJECTS_CUT;

		/// <summary>
		/// The subjects to which the $optimize_selected_size action applies.
		/// </summary>
		private static string[] OPTIMIZE_SIZE_SUBJECTS = new string[]
		{
			"Node20",
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20"
		};

		/// <summary>
		/// The subjects to which the $do_route_sel_links action applies.
		/// </summary>
		private static string[] ROUTE_SEL_LINKS_SUBJECTS = new string[] 
		{
			"Node20",
			"Artifact20", 
			"Device20", 
			"ExecutionEnvironment20",
			"DeploymentSpecification20"
		};

		/// <summary>
		/// The subjects to which the $do_route_link, $delete_link_point actions apply.
		/// </summary>
		private static string[] ROUTE_LINK_SUBJECTS = new string[] 
		{
			"Deployment20",
			"Manifestation20"
		};

		/// <summary>
		/// The subjects to which the $create_note_link action applies.
		/// </summary>
		private static string[] SUBJECTS_NOTE_LINK = new string[]
		{
			"Node20", 
			"Artifact20",
			"Device20",
			"ExecutionEnvironment20",
			"DeploymentSpecification20",
			"Note",
			"Image Node"
		};
	}
}
