/*
 * Registers the component-diagram actions, action groups and action-to-subject mappings with the
 * base extension provider, which receives "ComponentDiagram20" as its diagram type. The
 * constructor makes three passes in a fixed order: menu groups, then action objects, then
 * ActionInfo entries. The ActionInfo entries attach action IDs to the element kinds they apply to,
 * and some of those IDs are not built in this class. The static subject arrays control which
 * selected element kinds each shared command (cut, delete, hide, rename and so on) accepts.
 * Create-with-link palette actions are built once per link action ID, so a node and its link can
 * be created in one step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using ActionInitializer = Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer;

namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Actions
{
	/// <summary>
	/// Holds no instance state of its own; everything is pushed into the base provider during
	/// construction.
	/// </summary>
	internal class ActionProvider : BaseActionExtensionProvider
	{
		/// <summary>
		/// Each subject array lists element or diagram type IDs. Several fields below are assigned
		/// the same array instance rather than a copy, so changing one array's contents changes
		/// every command that shares it.
		/// </summary>
		private static string[] SUBJECTS_CUT = new string[] {"Component20", "ComponentDiagram20"};
		/// <summary>
		/// Copy and hyperlinks share this array instance with cut, so all three accept the same two
		/// kinds.
		/// </summary>
		private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
		private static string[] SUBJECTS_PASTE = new string[] {"Component20", "ComponentDiagram20"};
		private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[] {"Component20", "ComponentDiagram20"};
		/// <summary>
		/// Unlike cut and copy, delete also accepts the two link kinds (delegation connector and
		/// Realization20). Show element info, custom properties, select in model view and show/hide
		/// reuse this same instance.
		/// </summary>
		private static string[] SUBJECTS_DELETE = new string[] {"Component20", "rc:delegationConnector20", "Realization20", "ComponentDiagram20"};
		private static string[] SUBJECTS_ALIGNMENT = new string[] {"Component20"};
		private static string[] SUBJECTS_ARRANGE_LINKS = new string[] {"Component20", "rc:delegationConnector20"};
		/// <summary>
		/// Partial layout and inner-substructure layout alias the alignment array, so all three
		/// apply only to Component20.
		/// </summary>
		private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
		private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = SUBJECTS_ALIGNMENT;
		/// <summary>
		/// Add-as-shortcut, and navigate-to-element through it, share the delete-from-view array:
		/// components and the diagram itself, but no links.
		/// </summary>
		private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
		private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
		private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;
		/// <summary>
		/// Hide accepts the component, realization and delegation connector kinds, but not the
		/// diagram. Show-on-diagram reuses this instance.
		/// </summary>
		private static string[] SUBJECTS_HIDE = new string[] {"Component20", "Realization20", "rc:delegationConnector20"};
		private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
		private static string[] SUBJECTS_OPEN_DIAGRAM = new string[] {"ComponentDiagram20"};
		private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
		private static string[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;
		private static string[] SUBJECTS_RENAME = new string[] {"Component20", "rc:delegationConnector20", "Realization20"};
		private static string[] SUBJECTS_HYPERLINKS = SUBJECTS_CUT;
		private static string[] OPTIMIZE_SIZE_SUBJECTS = new string[] {"Component20"};
		private static string[] ROUTE_SEL_LINKS_SUBJECTS = new string[] {"Component20"};
		private static string[] ROUTE_LINK_SUBJECTS = new string[] {"rc:delegationConnector20"};
		/// <summary>
		/// Source kinds for the note, image and general UML link creation entries registered at the
		/// end of RegisterActionInfos.
		/// </summary>
		private static string[] SUBJECTS_NOTE_LINK = new string[] {"Artifact20", "Component20", "rc:design:Interface20", "rc:design:Class20", "Note", "Image Node"};
		/// <summary>
		/// Delegation connectors get their own wider list, which includes Port20 and
		/// InstanceSpecification20 and leaves out notes and images.
		/// </summary>
		private static string[] SUBJECTS_DELEGATION_CONNECTOR_LINK = new string[] {"Port20", "Component20", "InstanceSpecification20", "rc:design:Interface20", "rc:design:Class20"};

		/// <summary>
		/// Passes "ComponentDiagram20" and the caller's group to the base class, then fills the
		/// provider through the three registration methods.
		/// </summary>
		public ActionProvider(string group)
            : base("ComponentDiagram20", group)
		{
			// Groups go in first, before the actions whose descriptors name them. For example,
			// CreateComponentInPackageAction is placed under "$diagram.component20.elements".
			RegisterActionGroups();
			RegisterActions();
			RegisterActionInfos();
		}

		private void RegisterActionGroups()
		{
			// The arguments are the group ID, its order 30, a flag, the localized menu text, and
			// the parent group "$diagram.elements" it nests under.
			AddActionGroup(new ActionGroup("$diagram.component20.elements", 30,
										true, ResProvider.GetString("menu_text_diagram.component20.elements"), "$diagram.elements"));

			// These two group IDs are the same strings as the aggregation and delegation
			// CREATE_LINK action IDs. The create-with-link actions use them as their descriptor
			// group, so nodes created with those links are listed under the matching link entry.
			AddActionGroup(new ActionGroup("$create_aggregates_link_20", 2134, true,
				ResProvider.GetString("menu_text_create_aggregates_link20"), "$create"));
			AddActionGroup(new ActionGroup("$create_delegation_connector_link_20", 2135, true,
				ResProvider.GetString("menu_text_create_delegation_connector_link20"), "$create"));
		}

		private void RegisterActions()
		{
			AddAction(CreateComponentInPackageAction());
			AddAction(CreateComponentFromToolboxAction());
			AddAction(CreateAddComponentAction());

			AddAction(CreateAddAggregatesLinkAction());
			AddAction(CreateAddDelegationConnectorLinkAction());

			AddAction(CreateComponentDiagramAction());

			// Seven link IDs times four node kinds gives 28 node-with-link actions. Each one's ID
			// is built by concatenation, e.g. "cmpd" + "$create_aggregates_link_20" +
			// "$create_class_20".
			string[] linkActionIDs = new string[] {"$create_delegation_connector_link_20", "$create_aggregates_link_20", "$create_realization_link_20", 
				"$create_dependency_link_20", "$create_association_link_20", "$create_required_interface_link_20", "$create_provided_interface_link_20"};
			foreach (string createLinkActionId in linkActionIDs)
			{
                AddAction(CreateComponentWithLinkAction(createLinkActionId));
                AddAction(CreateClassWithLinkAction(createLinkActionId));
                AddAction(CreateInterfaceWithLinkAction(createLinkActionId));
				AddAction(CreateArtifactWithLinkAction(createLinkActionId));
			}
			// A port-with-link action is added only for the delegation connector link, outside the
			// loop, giving 29 composed actions in total.
			AddAction(CreatePortWithLinkAction("$create_delegation_connector_link_20"));
		}

		private void RegisterActionInfos()
		{
            // The three-argument form gives the action ID, the subject kind, and the diagram type
            // it applies in.
            AddActionInfo(new ActionInfo("$create_port_20", "Component20", "ComponentDiagram20"));

			AddActionInfo(new ActionInfo("$create_class_20", "ComponentDiagram20", "ComponentDiagram20"));
			
			// The same action ID can be registered more than once. Here class creation gets a
			// diagram-level entry and a separate entry with Component20 as the subject.
			AddActionInfo(new ActionInfo("$create_class_20", "Component20"));

			AddActionInfo(new ActionInfo("$create_interface_20", "ComponentDiagram20", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_interface_20", "Component20"));

            AddActionInfo(new ActionInfo("$create_instance_specification_20_toolbox", "ComponentDiagram20", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_instance_specification_20_toolbox", "Component20"));

            AddActionInfo(new ActionInfo("$create_artifact_20", "ComponentDiagram20", "ComponentDiagram20"));

			// The (string)null cast selects the string overload: no subject, limited only to the
			// diagram type.
			AddActionInfo(new ActionInfo("$create_provided_interface_link_20", (string)null, "ComponentDiagram20"));

			AddActionInfo(new ActionInfo("$create_required_interface_link_20", (string)null, "ComponentDiagram20"));

			AddActionInfo(new ActionInfo("$create_association_link_20", (string)null, "ComponentDiagram20"));

			AddActionInfo(new ActionInfo("$create_dependency_link_20", (string)null, "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_instance_specification_20", "ComponentDiagram20", "ComponentDiagram20"));

            // The (ICollection)null cast picks the overload that takes a subject collection
            // followed by a second collection argument, passed here as null.
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, (ICollection)null));
			AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, (ICollection)null));
            AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, (ICollection)null));
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, (ICollection)null));
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, (ICollection)null));
            

            // The two-argument form gives only a subject kind; here the diagram itself.
            AddActionInfo(new ActionInfo("$paste_shortcut", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, (ICollection)null));

            AddActionInfo(new ActionInfo("$rename_diagram", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_note", "ComponentDiagram20", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_note_toolbox", "ComponentDiagram20", "ComponentDiagram20"));

            // As with the UML links, note links are registered with no subject and only the
            // diagram type. Their source kinds are added again with SUBJECTS_NOTE_LINK near the
            // end.
            AddActionInfo(new ActionInfo("$create_note_link", (string)null, "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_note", "Component20"));

            AddActionInfo(new ActionInfo("$create_note_toolbox", "Component20"));

            AddActionInfo(new ActionInfo("$create_image_node", "ComponentDiagram20", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_image_node_toolbox", "ComponentDiagram20", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$create_image_link", (string)null, "ComponentDiagram20"));

			AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));
			// Navigate-to-element reuses the add-as-shortcut array, so both accept the same kinds.
			AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));

            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, (ICollection)null));

            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, (ICollection)null));

            AddActionInfo(new ActionInfo("$update_diagram", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, (ICollection)null));

            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, (ICollection)null));

            AddActionInfo(new ActionInfo("$select_all", "ComponentDiagram20"));

            //Extend 'Hide'
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));

            //Extend 'Show/Hide'
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));

            //Extend 'Hyperlinks'
			AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, (ICollection)null));

			//Extend 'Dynamic Hyperlinks'
			AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, (ICollection)null));

			//Extend 'Hyperlinks To New Diagram'
			AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, (ICollection)null));


			// The three layout tools on this and the following lines use single-kind lists: sizing
			// and routing of selected links apply to components, while routing one link applies to
			// delegation connectors.
			AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));

			AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
			AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
			// Deleting a link point shares the route-link subjects, so it is offered only on
			// delegation connectors.
			AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));
			//Extend alignment actions
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);

			// Registered after the alignment actions, with the same Component20-only array.
			AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, (ICollection)null));

			AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, (ICollection)null));

			AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, (ICollection)null));

            AddActionInfo(new ActionInfo("$expand_all_elements", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$collapse_all_elements", "ComponentDiagram20"));

            AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "ComponentDiagram20"));


			//Extend "Create" UI Descriptors
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 20);
			// Each block places an action as a direct item in the diagram's popup "$create" menu.
			// The order values are 20, 25, 30, 40, 50, 60, 70, 90, 100 and 110 (written as 20 +
			// n). The gaps at 60 (20 + 40) and 100 are filled by the delegation connector and
			// aggregation actions, whose descriptors use those same values.
			IUIDescriptorInfo descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			// With a descriptor, the subject is added after construction instead of through the
			// constructor. Port creation is shown only when a Component20 is the subject.
			ActionInfo actionInfo = new ActionInfo("$create_port_20", descriptorInfo);
			actionInfo.AddSubject("Component20");
			AddActionInfo(actionInfo);
			
			descriptor = new ActionUIDescriptor("$create", 20 + 5);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			actionInfo = new ActionInfo("$create_artifact_20_toolbox", descriptorInfo);
			actionInfo.AddSubject("ComponentDiagram20");
			AddActionInfo(actionInfo);
			
			descriptor = new ActionUIDescriptor("$create", 20 + 10);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			actionInfo = new ActionInfo("$create_class_20_toolbox", descriptorInfo);
			// Class, interface and instance-specification toolbox items accept both the diagram
			// and a component, so they appear on either.
			actionInfo.AddSubjects(new string[] {"ComponentDiagram20", "Component20"});
			AddActionInfo(actionInfo);

			descriptor = new ActionUIDescriptor("$create", 20 + 20);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			actionInfo = new ActionInfo("$create_interface_20_toolbox", descriptorInfo);
			actionInfo.AddSubjects(new string[] {"ComponentDiagram20", "Component20"});
			AddActionInfo(actionInfo);

			descriptor = new ActionUIDescriptor("$create", 20 + 30);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			actionInfo = new ActionInfo("$create_instance_specification_20_toolbox", descriptorInfo);
			actionInfo.AddSubjects(new string[] {"ComponentDiagram20", "Component20"});
			AddActionInfo(actionInfo);

			descriptor = new ActionUIDescriptor("$create", 20+50);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			// The popup-menu link entries get no subjects here. Their source kinds come from the
			// SUBJECTS_NOTE_LINK entries registered below.
			AddActionInfo(new ActionInfo("$create_provided_interface_link_20", descriptorInfo));
			
			descriptor = new ActionUIDescriptor("$create", 20+60);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			AddActionInfo(new ActionInfo("$create_required_interface_link_20", descriptorInfo));

			descriptor = new ActionUIDescriptor("$create", 20+70);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			AddActionInfo(new ActionInfo("$create_association_link_20", descriptorInfo));

			descriptor = new ActionUIDescriptor("$create", 20+90);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			AddActionInfo(new ActionInfo("$create_dependency_link_20", descriptorInfo));

			descriptor = new ActionUIDescriptor("$create", 20 + 100);
			descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.DIRECT_LINK, ActionUseArea.POPUP_MENU, "ComponentDiagram20", descriptor);
			AddActionInfo(new ActionInfo("$create_realization_link_20", descriptorInfo));

			// These entries register the link IDs a second time, now with the element kinds they
			// may start from. This is separate from the descriptor-based popup placement above.
			AddActionInfo(new ActionInfo("$create_delegation_connector_link_20", SUBJECTS_DELEGATION_CONNECTOR_LINK));
			AddActionInfo(new ActionInfo("$create_association_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_dependency_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_realization_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_aggregates_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_provided_interface_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_required_interface_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));
			
			// The ID joins a link action ID and a node action ID with no separator. Node-with-link
			// actions use the same form, e.g. CreateComponentWithLinkAction's link ID +
			// "$create_component_20".
			AddActionInfo(new ActionInfo("$create_dependency_link_20$create_instance_specification_20", "ComponentDiagram20"));
			AddActionInfo(new ActionInfo("$create_note_link$create_note", "ComponentDiagram20"));
			AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "ComponentDiagram20"));
		}

        /// <summary>
        /// Builds a palette item listed under the link's group at order 135. Its ID has the "cmpd"
        /// prefix. It creates rc:design:Class20 in the uml20 set and hands the link ID on to
        /// CreateUmlNodeAction. It is limited to the component diagram, with the diagram or a
        /// component as subject.
        /// </summary>
        private IAction CreateClassWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 135);
            ActionInitializer actionInitializer = new ActionInitializer("cmpd" + createLinkActionId + "$create_class_20", ActionKind.DISPLAY, actionUiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
            actionInitializer.Diagrams.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("Component20");
            return new CreateUmlNodeAction(actionInitializer, "rc:design:Class20", "uml20", true, createLinkActionId);
        }

        private IAction CreateInterfaceWithLinkAction(string createLinkActionId)
        {
            // Interface uses order 140, so it follows the class item (135) in each link group.
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 140);
            ActionInitializer actionInitializer = new ActionInitializer("cmpd" + createLinkActionId + "$create_interface_20", ActionKind.DISPLAY, actionUiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
            actionInitializer.Diagrams.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("Component20");
            return new CreateUmlNodeAction(actionInitializer, "rc:design:Interface20", "uml20", true, createLinkActionId);
        }

        /// <summary>
        /// Port is the only node-with-link action whose subjects are a class or component rather
        /// than the diagram. It also passes null where the class and interface builders pass the
        /// uml20 set. Order 170 places it after class and interface.
        /// </summary>
        private IAction CreatePortWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 170);
            ActionInitializer actionInitializer = new ActionInitializer("cmpd" + createLinkActionId + "$create_port_20", ActionKind.DISPLAY, actionUiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
            actionInitializer.Diagrams.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("rc:design:Class20");
            actionInitializer.Subjects.Add("Component20");
            return new BaseCreateNodeAction(actionInitializer, "Port20", null, createLinkActionId);
        }

        /// <summary>
        /// Artifact uses the "diag_comp_" prefix instead of "cmpd", so its composed IDs differ in
        /// form from the class, interface and port ones. Its subjects are the diagram and
        /// Artifact20, not Component20. Order 220 puts it last in the group.
        /// </summary>
        private IAction CreateArtifactWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 220);
            ActionInitializer actionInitializer = new ActionInitializer("diag_comp_" + createLinkActionId + "$create_artifact_20", ActionKind.DISPLAY, actionUiDescriptor);
            actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
            actionInitializer.Diagrams.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("ComponentDiagram20");
            actionInitializer.Subjects.Add("Artifact20");
            return new BaseCreateNodeAction(actionInitializer, "Artifact20", null, createLinkActionId);
        }

		/// <summary>
		/// Main menu and toolbar entry under "$diagram.basic.create_new" at order 10, active on the
		/// component diagram with the diagram or a component as subject.
		/// </summary>
		private IAction CreateAddComponentAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 10);
            ActionInitializer actionInitializer = new ActionInitializer("$create_component_20", ActionKind.DISPLAY, actionUiDescriptor);

			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_TOOLBAR);
			actionInitializer.Diagrams.Add("ComponentDiagram20");
			actionInitializer.Subjects.Add("ComponentDiagram20");
			actionInitializer.Subjects.Add("Component20");
            return new CreateComponentAction(actionInitializer);
        }

		/// <summary>
		/// Order 10 puts the component first in each link group, ahead of class (135), interface
		/// (140), port (170) and artifact (220). No Diagrams entry is added and the ID has no
		/// prefix, e.g. "$create_aggregates_link_20$create_component_20".
		/// </summary>
		private IAction CreateComponentWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor(createLinkActionId, 10);
			ActionInitializer actionInitializer = new ActionInitializer(createLinkActionId + "$create_component_20", ActionKind.DISPLAY, actionUiDescriptor);

			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Subjects.Add("ComponentDiagram20");
			actionInitializer.Subjects.Add("Component20");
			return new CreateComponentAction(actionInitializer, createLinkActionId);
		}
		
		/// <summary>
		/// Order 10 in "$create" places the component above the port item (20) in the popup menu.
		/// Namespace20 is also accepted as a subject, so a component can be created inside a
		/// namespace.
		/// </summary>
		private IAction CreateComponentFromToolboxAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 10);
			ActionInitializer actionInitializer = new ActionInitializer("$create_component_20_toolbox", ActionKind.DISPLAY, actionUiDescriptor);
			
			actionInitializer.UseAreas.Add(ActionUseArea.POPUP_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("ComponentDiagram20");
			actionInitializer.Subjects.Add("ComponentDiagram20");
			actionInitializer.Subjects.Add("Component20");
			actionInitializer.Subjects.Add("rc:design:Namespace20");
			return new CreateComponentAction(actionInitializer);
		}

		/// <summary>
		/// No Diagrams entry is added, and the subjects are a namespace or the project. This lets
		/// the main-menu item create a component in a package outside a diagram.
		/// </summary>
		private IAction CreateComponentInPackageAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.component20.elements", 10);
			ActionInitializer actionInitializer = new ActionInitializer("$create_component_20_in_package", ActionKind.DISPLAY, actionUiDescriptor);

			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.MAIN_TOOLBAR);

			actionInitializer.Subjects.Add("rc:design:Namespace20");
			actionInitializer.Subjects.Add("Project");
			return new CreateComponentAction(actionInitializer);
		}

        /// <summary>
        /// Order 20 + 40 = 60 fills the gap between the artifact-toolbox (25), class (30),
        /// interface (40) and instance-specification (50) items and the provided-interface link
        /// (70).
        /// </summary>
        private IAction CreateAddDelegationConnectorLinkAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 20 + 40);
			ActionInitializer actionInitializer = new ActionInitializer("$create_delegation_connector_link_20", ActionKind.CREATE_LINK, actionUiDescriptor);
			actionInitializer.UseAreas.Add(ActionUseArea.POPUP_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("ComponentDiagram20");
            return new BaseCreateLinkAction(actionInitializer, "rc:delegationConnector20");
        }

        /// <summary>
        /// Order 100 slots between the dependency link (110) and association link (90) entries in
        /// the popup "$create" menu.
        /// </summary>
        private IAction CreateAddAggregatesLinkAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$create", 100);
			ActionInitializer actionInitializer = new ActionInitializer("$create_aggregates_link_20", ActionKind.CREATE_LINK, actionUiDescriptor);

			// Unlike the other actions, this one sets its menu text, tooltip, both images and
			// status-bar text explicitly from resource keys looked up through ResProvider. Menu
			// and tooltip share one key, and the large and small images share another.
			actionUiDescriptor.SetUIResourceText(ActionUIResource.MENU, "text_create_aggregation", ResProvider);
			actionUiDescriptor.SetUIResourceText(ActionUIResource.TOOLTIP, "text_create_aggregation", ResProvider);
			actionUiDescriptor.SetUIResourceImage(ActionUIResource.LARGE_IMAGE, "tb_link_aggregation_20", ResProvider);
			actionUiDescriptor.SetUIResourceImage(ActionUIResource.SMALL_IMAGE, "tb_link_aggregation_20", ResProvider);
			actionUiDescriptor.SetUIResourceText(ActionUIResource.STATUS_BAR, "description_create_aggregation_link", ResProvider);

			actionInitializer.UseAreas.Add(ActionUseArea.POPUP_MENU);
			actionInitializer.UseAreas.Add(ActionUseArea.PALETTE);
			actionInitializer.Diagrams.Add("ComponentDiagram20");
			return new CreateAggregatesLinkAction(actionInitializer);
		}

        /// <summary>
        /// The order 65 + 65 = 130 is within "$diagram.basic.create_other_diagram". The action is
        /// shown in the model view for a namespace or the project, and the diagram type ID is
        /// passed to CreateUml20DiagramAction.
        /// </summary>
        private IAction CreateComponentDiagramAction()
		{
			ActionUIDescriptor actionUiDescriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 65+65);
			ActionInitializer actionInitializer = new ActionInitializer("$create_component_diagram_20", ActionKind.DISPLAY, actionUiDescriptor);

			actionInitializer.UseAreas.Add(ActionUseArea.MODEL_VIEW);
			actionInitializer.Subjects.Add("rc:design:Namespace20");
			actionInitializer.Subjects.Add("Project");
			return new CreateUml20DiagramAction(actionInitializer, "ComponentDiagram20");
		}
	}
}
