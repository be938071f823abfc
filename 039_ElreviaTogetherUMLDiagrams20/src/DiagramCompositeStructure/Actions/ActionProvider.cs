/*
 * Registers the action groups, actions and action-info entries for the
 * "CompositeStructureDiagram20" diagram type, all keyed by string ids. The constructor passes that
 * diagram type to the base provider and then runs three registration steps in turn: groups, then
 * action objects, then ActionInfo entries that attach subject lists and toolbar descriptors to
 * action ids. Each action comes from a small factory method. The method fills an ActionInitializer
 * with use areas, diagram types and subject element types, then wraps it in a node, class-member,
 * link or diagram creation action. Static string arrays hold the element-type lists that several
 * ActionInfo entries share.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramCompositeStructure.Actions
{
	/// <summary>
	/// AddActionGroup, AddAction, AddActionInfo, RegisterAlignmentActions and the ResProvider used
	/// for label lookups are all inherited from BaseActionExtensionProvider, since this class
	/// declares none of them.
	/// </summary>
	internal class ActionProvider : BaseActionExtensionProvider
	{
		#region Constructors

		/// <summary>
		/// The three steps run inside the constructor, so the provider is fully populated once
		/// constructed. Groups come first, so the group ids named by later ActionUIDescriptors are
		/// already added when the actions are registered. The static subject arrays are initialized
		/// before any instance constructor runs, so they are not null here.
		/// </summary>
		public ActionProvider(string group) : base("CompositeStructureDiagram20", group)
		{
			RegisterActionGroups();
			RegisterActions();
			RegisterActionInfos();
		}

		#endregion

		private void RegisterActionGroups()
		{
			// The group "$diagram.composite_structure20.elements" is parented to
			// "$diagram.elements". It is the group that both in-package creation actions name in
			// their ActionUIDescriptor. Its label is looked up through ResProvider by resource
			// key.
			this.AddActionGroup(new ActionGroup("$diagram.composite_structure20.elements", 40, true, 
				ResProvider.GetString("menu_text_diagram.composite_structure20.elements"), "$diagram.elements"));

			// These three groups sit under "$create" and reuse the ids of the role binding,
			// collaboration role and connector link actions. The with-link actions built in
			// RegisterActions pass that same link id as their ActionUIDescriptor group, so each of
			// them is filed under a group whose id equals its link id.
			this.AddActionGroup(new ActionGroup("$create_role_binding_link_20", 2145, true,
				ResProvider.GetString("menu_text_create_role_binding_link20"), "$create"));
			this.AddActionGroup(new ActionGroup("$create_collaboration_role_link_20", 2144, true,
				ResProvider.GetString("menu_text_create_collab_role_link20"), "$create"));
			this.AddActionGroup(new ActionGroup("$create_connector_link_20", 2143, true,
				ResProvider.GetString("menu_text_create_connector_link20"), "$create"));
		}

		/// <summary>
		/// Adds 45 actions in all: 18 standalone ones and 27 produced per link id. The standalone
		/// actions come in this order: in-package, toolbox, browser/menu, the diagram creator, then
		/// the remaining toolbox creators.
		/// </summary>
		private void RegisterActions()
		{
			AddAction(CreateCollaborationInPackageAction());
			AddAction(CreateCollaborationOccurenceInPackageAction());

			AddAction(CreateCollaborationFromToolboxAction());
			AddAction(CreateCollaborationOccurenceFromToolboxAction());

			AddAction(CreateAddCollaborationAction());
			AddAction(CreateAddCollaborationOccurenceAction());
			AddAction(CreateAddPartAction());
			AddAction(CreateAddPortAction());
			AddAction(CreateAddRequiredInterfaceLinkAction());
			AddAction(CreateAddProvidedInterfaceLinkAction());
			AddAction(CreateAddConnectorLinkAction());
			AddAction(CreateAddReferencedPartAction());
			AddAction(CreateAddRoleBindingLinkAction());
			AddAction(CreateAddCollaborationRoleLinkAction());

			AddAction(CreateCompositeStructureDiagramAction());

			AddAction(CreatePortFromToolboxAction());
			AddAction(CreatePartFromToolboxAction());
			AddAction(CreateReferencedPartFromToolboxAction());

			// Every id here is also the id of a link action added above (connector, collaboration
			// role, role binding, required and provided interface). The loop adds five node kinds
			// per link id, giving 5 × 5 = 25 actions. Each generated id starts with the link id,
			// which keeps ids distinct across iterations. For the connector id, the class action
			// becomes "csd$create_connector_link_20$create_class_20" and the port action becomes
			// "$create_connector_link_20$create_port_20".
			string[] actionIds = {"$create_connector_link_20", "$create_collaboration_role_link_20", "$create_role_binding_link_20", "$create_required_interface_link_20", "$create_provided_interface_link_20"};
			foreach (string createLinkActionId in actionIds)
			{
				AddAction(CreateClassWithLinkAction(createLinkActionId));
				AddAction(CreateInterfaceWithLinkAction(createLinkActionId));
				AddAction(CreatePartWithLinkAction(createLinkActionId));
				AddAction(CreateReferencedPartWithLinkAction(createLinkActionId));
				AddAction(CreatePortWithLinkAction(createLinkActionId));
			}

			// The five node kinds in the loop get all five links. Collaboration occurrences, by
			// contrast, are paired only with the role binding link, and collaborations only with
			// the collaboration role link.
			AddAction(CreateCollaborationOccurenceWithLinkAction("$create_role_binding_link_20"));
			AddAction(CreateCollaborationWithLinkAction("$create_collaboration_role_link_20"));
		}

		#region

		/// <summary>
		/// Many entries here name ids that this class does not create, such as "$cut", "$copy",
		/// "$create_note" or "$select_all", so those shared actions are given this diagram's
		/// element types. The ActionInfo overloads take a subject argument (a single type name or
		/// one of the static arrays below) and, in some calls, a third string or null.
		/// </summary>
		private void RegisterActionInfos()
		{
			// The class and interface creation ids each get two entries: one naming the diagram
			// type in both string arguments and one naming only "Collaboration20".
			AddActionInfo(new ActionInfo("$create_interface_20", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$create_class_20", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));

			AddActionInfo(new ActionInfo("$create_interface_20", "Collaboration20"));
			AddActionInfo(new ActionInfo("$create_class_20", "Collaboration20"));

			// The arrays passed here are shared references, and several fields below alias one
			// array; SUBJECTS_COPY, for example, is the same instance as SUBJECTS_CUT. Changing
			// the contents of one array therefore changes every entry that uses it.
			AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
			AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
			AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
			AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
			AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
			AddActionInfo(new ActionInfo("$paste_shortcut", "CompositeStructureDiagram20"));

			AddActionInfo(new ActionInfo("$create_note", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$create_note_toolbox", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));
			// The note and image link entries pass null as the subject and the diagram type as the
			// third argument, the reverse of the note and image node entries just above them.
			AddActionInfo(new ActionInfo("$create_note_link", null, "CompositeStructureDiagram20"));

			AddActionInfo(new ActionInfo("$create_image_node", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$create_image_node_toolbox", "CompositeStructureDiagram20", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$create_image_link", null, "CompositeStructureDiagram20"));

			AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
			// "$navigate_to_element" reuses SUBJECTS_ADD_AS_SHORTCUT, which is itself the
			// SUBJECTS_DELETE_FROM_VIEW array: collaborations, occurrences and the diagram.
			AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
			AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
			AddActionInfo(new ActionInfo("$rename_diagram", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$update_diagram", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
			AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
			
			AddActionInfo(new ActionInfo("$select_all", "CompositeStructureDiagram20"));
			// Hide and show-hide use the two-argument overload with no third value, as does
			// "$select_all" with a bare diagram type.
			AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
			AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
			AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, null));
			AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, null));
			AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, null));
			AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));
			AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
			AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
			AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));
			// Alignment entries go through the inherited RegisterAlignmentActions with the
			// collaboration and occurrence list rather than through a single AddActionInfo call.
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
			AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
			AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
			AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));

			// These three locals are reassigned for each toolbar entry below. Every block builds a
			// fresh ActionUIDescriptor under "$create" and wraps it in a FACTORY descriptor for
			// the TOOLBAR_CONTEXT area of this diagram type, so reusing the variables shares no
			// objects between entries.
			ActionUIDescriptor ui;
			UIDescriptorInfo ui_info;
			ActionInfo actionInfo;

			ui = new ActionUIDescriptor("$create", 57);
			ui_info = new UIDescriptorInfo(DescriptorInfoType.FACTORY, ActionUseArea.TOOLBAR_CONTEXT, "CompositeStructureDiagram20", ui);
			AddActionInfo(new ActionInfo("$create_port_20", ui_info));
			
			ui = new ActionUIDescriptor("$create", 30);
			ui_info = new UIDescriptorInfo(DescriptorInfoType.FACTORY, ActionUseArea.TOOLBAR_CONTEXT, "CompositeStructureDiagram20", ui);
			// Only the class and interface toolbox entries also get "Collaboration20" and the
			// diagram type as subjects through AddSubjects; the port and interface link entries do
			// not.
			actionInfo = new ActionInfo("$create_class_20_toolbox", ui_info);
			actionInfo.AddSubjects(new [] {"Collaboration20", "CompositeStructureDiagram20"});
			AddActionInfo(actionInfo);

			ui = new ActionUIDescriptor("$create", 40);
			ui_info = new UIDescriptorInfo(DescriptorInfoType.FACTORY, ActionUseArea.TOOLBAR_CONTEXT, "CompositeStructureDiagram20", ui);
			actionInfo = new ActionInfo("$create_interface_20_toolbox", ui_info);
			actionInfo.AddSubjects(new[] {"Collaboration20", "CompositeStructureDiagram20"});
			AddActionInfo(actionInfo);

			ui = new ActionUIDescriptor("$create", 58);
			ui_info = new UIDescriptorInfo(DescriptorInfoType.FACTORY, ActionUseArea.TOOLBAR_CONTEXT, "CompositeStructureDiagram20", ui);
			AddActionInfo(new ActionInfo("$create_provided_interface_link_20", ui_info));

			ui = new ActionUIDescriptor("$create", 59);
			ui_info = new UIDescriptorInfo(DescriptorInfoType.FACTORY, ActionUseArea.TOOLBAR_CONTEXT, "CompositeStructureDiagram20", ui);
			AddActionInfo(new ActionInfo("$create_required_interface_link_20", ui_info));

			// All five link ids, plus the note and image links, share SUBJECTS_NOTE_LINK. That
			// list names parts, collaborations, occurrences, ports, classes, interfaces, notes and
			// image nodes.
			AddActionInfo(new ActionInfo("$create_connector_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_role_binding_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_collaboration_role_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_provided_interface_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_required_interface_link_20", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));

			// These ids follow the same link-id-then-node-id concatenation used for the with-link
			// actions, for example "$create_note_link" followed by "$create_note".
			AddActionInfo(new ActionInfo("$create_note_link$create_note", "CompositeStructureDiagram20"));
			AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "CompositeStructureDiagram20"));
		}

		/// <summary>
		/// Static initializers run in textual order, so every alias below must stay after the array
		/// it refers to; an alias moved above its source would be null when the class initializes.
		/// The cut list holds the four node types plus the diagram.
		/// </summary>
		private static string[] SUBJECTS_CUT={
												 "Collaboration20", "CollaborationOccurrence20", "Port20", "Part20",
												 "CompositeStructureDiagram20"
											 };
		/// <summary>
		/// Copy shares the cut array instance rather than holding a copy of it.
		/// </summary>
		private static string[] SUBJECTS_COPY=SUBJECTS_CUT;
		private static string[] SUBJECTS_PASTE={
												   "Collaboration20", "CollaborationOccurrence20", "CompositeStructureDiagram20"
											   };
		private static string[] SUBJECTS_ALIGNMENT = {
														 "Collaboration20", "CollaborationOccurrence20"
													 };
		private static string[] SUBJECTS_ARRANGE_LINKS = {
															 "Collaboration20", "CollaborationOccurrence20", "RequiredInterface20",
															 "ProvidedInterface20", "rc:connector20", "CollaborationRoleLink20", "RoleBindingLink20"
														 };
		/// <summary>
		/// Delete-from-view, paste and add-as-shortcut cover only collaborations, occurrences and
		/// the diagram. SUBJECTS_DELETE, the next field, also covers parts, ports and all five link
		/// types.
		/// </summary>
		private static string[] SUBJECTS_DELETE_FROM_VIEW = {
																"Collaboration20", "CollaborationOccurrence20", "CompositeStructureDiagram20"
															};
		private static string[] SUBJECTS_DELETE = {
													  "Collaboration20", "CollaborationOccurrence20", "Part20", "Port20", 
													  "RequiredInterface20", "ProvidedInterface20", "rc:connector20",
													  "CollaborationRoleLink20", "RoleBindingLink20",
													  "CompositeStructureDiagram20"
												  };
		private static string[] SUBJECTS_PARTIAL_LAYOUT=SUBJECTS_ALIGNMENT;
		private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE=SUBJECTS_ALIGNMENT;
		private static string[] SUBJECTS_ADD_AS_SHORTCUT=SUBJECTS_DELETE_FROM_VIEW;
		private static string[] SUBJECTS_SHOW_ELEMENT_INFO=SUBJECTS_DELETE;
		private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES=SUBJECTS_DELETE;
		/// <summary>
		/// Hide covers every node and link type but not the diagram itself;
		/// SUBJECTS_SHOW_ON_DIAGRAM aliases this array.
		/// </summary>
		private static string[] SUBJECTS_HIDE = {
													"Collaboration20", "CollaborationOccurrence20", "Part20", "Port20", "rc:connector20", "RequiredInterface20", "ProvidedInterface20",
													"CollaborationRoleLink20", "RoleBindingLink20"
												};
		private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW=SUBJECTS_DELETE;
		private static string[] SUBJECTS_OPEN_DIAGRAM={
														  "CompositeStructureDiagram20"
													  };
		private static string[] SUBJECTS_SHOW_HIDE=SUBJECTS_DELETE;
		private static string[] SUBJECTS_SHOW_ON_DIAGRAM=SUBJECTS_HIDE;
		/// <summary>
		/// Rename holds the same nine entries as SUBJECTS_HIDE in a different order, but as a
		/// separate array, so a change to one does not reach the other.
		/// </summary>
		private static string[] SUBJECTS_RENAME = {
													  "Collaboration20", "CollaborationOccurrence20", "Part20", "Port20", "RequiredInterface20", "ProvidedInterface20", "rc:connector20",
													  "CollaborationRoleLink20", "RoleBindingLink20", 
												  };
		private static string[] SUBJECTS_HYPERLINKS=SUBJECTS_CUT;
		/// <summary>
		/// The optimize-size and route-selected-links lists have identical contents but are
		/// separate arrays.
		/// </summary>
		private static string[] OPTIMIZE_SIZE_SUBJECTS = {
															 "Collaboration20", "CollaborationOccurrence20", "Part20", "Port20"
														 };
		private static string[] ROUTE_SEL_LINKS_SUBJECTS = {
															   "Collaboration20", "CollaborationOccurrence20", "Part20", "Port20"
														   };
		/// <summary>
		/// The five link types; the "$do_route_link" and "$delete_link_point" entries both use this
		/// array.
		/// </summary>
		private static string[] ROUTE_LINK_SUBJECTS = { "RequiredInterface20", "ProvidedInterface20", "rc:connector20", "CollaborationRoleLink20", "RoleBindingLink20" };
		/// <summary>
		/// Besides this diagram's node types and classes and interfaces, the list includes "Note"
		/// and "Image Node", so the entries that use it also cover those elements.
		/// </summary>
		private static string[] SUBJECTS_NOTE_LINK = 
			{
				"Part20", "Collaboration20", "CollaborationOccurrence20", "Port20", 
				"rc:design:Class20", "rc:design:Interface20",
				"Note", "Image Node"
			};

		#endregion

		#region Action Methods

		/// <summary>
		/// The class action for one link id is limited to the DIAGRAM use area. Its id gets an
		/// extra "csd" prefix, as does the interface variant's, unlike the other with-link actions.
		/// CreateUmlNodeAction receives "rc:design:Class20", "uml20", true and the link id.
		/// </summary>
		private IAction CreateClassWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 135);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("csd" + createLinkActionId + "$create_class_20", 
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"CompositeStructureDiagram20", "rc:design:Class20"
				}
			}, "rc:design:Class20", "uml20", true, createLinkActionId);

		}

		/// <summary>
		/// Matches the class variant apart from the element type "rc:design:Interface20" and the
		/// descriptor number. Its subjects still list the diagram and "rc:design:Class20".
		/// </summary>
		private IAction CreateInterfaceWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 140);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("csd" + createLinkActionId + "$create_interface_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"CompositeStructureDiagram20", "rc:design:Class20"
				}
			}, "rc:design:Interface20", "uml20", true, createLinkActionId);
		}

		/// <summary>
		/// Creates collaborations from browser trees and the GUI menu. It is filed under
		/// "$diagram.basic.create_new" and its only subject is the composite structure diagram.
		/// </summary>
		private IAction CreateAddCollaborationAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_new", 175);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_collaboration_20", 
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas =
				{
					ActionUseArea.BROWSER_TREES,
					ActionUseArea.MENU_GUI
				},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"CompositeStructureDiagram20"
				}
			}, "Collaboration20");
		}

		/// <summary>
		/// Diagram-only collaboration creator tied to one link id. BaseCreateNodeAction gets null
		/// as its third argument and the link id as its fourth. The id is the link id followed by
		/// "$create_collaboration_20", with no "csd" prefix.
		/// </summary>
		private IAction CreateCollaborationWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 175);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_collaboration_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"CompositeStructureDiagram20"
				}
			}, "Collaboration20", null, createLinkActionId);
		}

		/// <summary>
		/// Compared with the browser variant, the toolbox collaboration creator also accepts
		/// "rc:design:Namespace20" subjects and is used in the toolbar context and on the diagram.
		/// </summary>
		private IAction CreateCollaborationFromToolboxAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 175);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_collaboration_20_toolbox", 
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas =
				{
					ActionUseArea.TOOLBAR_CONTEXT,
					ActionUseArea.DIAGRAM
				},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"CompositeStructureDiagram20",
					"rc:design:Namespace20"
				}
			}, "Collaboration20");
		}

		/// <summary>
		/// Unlike the other collaboration creators, this one sets no Diagrams filter and uses
		/// CreateUmlNodeAction with "uml20". Its subjects are namespaces and projects, and it is
		/// filed in the elements group registered first in RegisterActionGroups.
		/// </summary>
		private IAction CreateCollaborationInPackageAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.composite_structure20.elements", 175);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_collaboration_20_in_package", 
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas =
				{
					ActionUseArea.BROWSER_TREES,
					ActionUseArea.MENU_GUI
				},
				Subjects =
				{
					"rc:design:Namespace20", "Project"
				}
			}, "Collaboration20", "uml20");
		}

		/// <summary>
		/// Occurrences use CreateClassMemberAction here and in the toolbox variant. Classes and
		/// association classes are subjects alongside the diagram and collaborations.
		/// </summary>
		private IAction CreateAddCollaborationOccurenceAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_new", 176);
			return new CreateClassMemberAction(new AbstractAction.ActionInitializer("$create_collaboration _occurence_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = {ActionUseArea.BROWSER_TREES, ActionUseArea.MENU_GUI},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"CompositeStructureDiagram20", "Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, "CollaborationOccurrence20");
		}

		/// <summary>
		/// Unlike the other occurrence creators, this one uses BaseCreateNodeAction, with null and
		/// the link id as extra arguments. RegisterActions calls it only for the role binding link,
		/// so its id is "$create_role_binding_link_20" followed by this method's suffix.
		/// </summary>
		private IAction CreateCollaborationOccurenceWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 176);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_collaboration _occurence_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = {ActionUseArea.DIAGRAM},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"CompositeStructureDiagram20", "Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, "CollaborationOccurrence20", null, createLinkActionId);
		}

		/// <summary>
		/// The toolbox occurrence creator adds "rc:design:Namespace20" to the subject list of the
		/// browser variant.
		/// </summary>
		private IAction CreateCollaborationOccurenceFromToolboxAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 176);
			return new CreateClassMemberAction(new AbstractAction.ActionInitializer("$create_collaboration _occurence_20_toolbox",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"CompositeStructureDiagram20", "Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20", 
						"rc:design:Namespace20"
					}
			}, "CollaborationOccurrence20");
		}

		/// <summary>
		/// Mirrors CreateCollaborationInPackageAction: no Diagrams filter, project and namespace
		/// subjects, and CreateUmlNodeAction with "uml20".
		/// </summary>
		private IAction CreateCollaborationOccurenceInPackageAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.composite_structure20.elements", 176);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_collaboration _occurence_20_in_package",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = {ActionUseArea.BROWSER_TREES, ActionUseArea.MENU_GUI},
				Subjects =
					{
						"Project", "rc:design:Namespace20"
					}
			}, "CollaborationOccurrence20", "uml20");
		}

		/// <summary>
		/// All port creators share the subjects Part20, class and association class, and the
		/// descriptor number 170; this one is for browser trees and the GUI menu.
		/// </summary>
		private IAction CreateAddPortAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_new", 170);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_port_20", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = {ActionUseArea.BROWSER_TREES, ActionUseArea.MENU_GUI},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"Part20",
					"rc:design:Class20", "rc:design:AssociationClass20"
				}
			}, "Port20");
		}

		/// <summary>
		/// Diagram-only port creator for one link id, with null and the link id passed after the
		/// element type.
		/// </summary>
		private IAction CreatePortWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 170);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_port_20", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"Part20",
					"rc:design:Class20", "rc:design:AssociationClass20"
				}
			}, "Port20", null, createLinkActionId);
		}

		/// <summary>
		/// Same subjects as the browser port creator, but used in the toolbar context and diagram
		/// areas.
		/// </summary>
		private IAction CreatePortFromToolboxAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 170);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_port_20_toolbox", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
				{
					"Part20",
					"rc:design:Class20", "rc:design:AssociationClass20"
				}
			}, "Port20");
		}

		/// <summary>
		/// A RELATION_CONNECTION action that sets no subjects. It lists both
		/// "CompositeStructureDiagram20" and "ComponentDiagram20", so one action id serves both
		/// diagram types.
		/// </summary>
		private IAction CreateAddProvidedInterfaceLinkAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 160);
			return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_provided_interface_link_20",
				ActionKind.RELATION_CONNECTION, ui)
			{
				UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
				Diagrams = {"CompositeStructureDiagram20", "ComponentDiagram20"},
			}, "ProvidedInterface20");
		}

		/// <summary>
		/// Matches the provided-interface link creator except for the link type
		/// "RequiredInterface20" and the descriptor number.
		/// </summary>
		private IAction CreateAddRequiredInterfaceLinkAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 170);
			return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_required_interface_link_20",
				ActionKind.RELATION_CONNECTION, ui)
			{
				UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
				Diagrams = {"CompositeStructureDiagram20", "ComponentDiagram20"},
			}, "RequiredInterface20");
		}

		/// <summary>
		/// Limited to this diagram type. Its element type "rc:connector20" is the same name the
		/// subject arrays use for connectors.
		/// </summary>
		private IAction CreateAddConnectorLinkAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 150);
			return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_connector_link_20", ActionKind.RELATION_CONNECTION,
				ui)
			{
				UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
				Diagrams =
					{
						"CompositeStructureDiagram20"
					}
			}, "rc:connector20");
		}

		/// <summary>
		/// Creates parts through CreateClassMemberAction for browser trees and the GUI menu, with
		/// collaborations, classes and association classes as subjects.
		/// </summary>
		private IAction CreateAddPartAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_new", 172);
			return new CreateClassMemberAction(new AbstractAction.ActionInitializer("$create_part_20", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = {ActionUseArea.BROWSER_TREES, ActionUseArea.MENU_GUI},
				Diagrams = {"CompositeStructureDiagram20"},
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, "Part20");
		}

		/// <summary>
		/// Passes the link id straight after the element type, with no null placeholder as in the
		/// BaseCreateNodeAction with-link variants.
		/// </summary>
		private IAction CreatePartWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 172);
			return new CreateClassMemberAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_part_20", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, "Part20", createLinkActionId);
		}

		private IAction CreatePartFromToolboxAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 172);
			return new CreateClassMemberAction(new AbstractAction.ActionInitializer("$create_part_20_toolbox", ActionKind.MODEL_ELEMENT_INSTANCE,
				ui)
			{
				UseAreas = { ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, "Part20");
		}

		/// <summary>
		/// CreateReferencedPartAction is given no element type string. The descriptor instead gets
		/// an explicit toolbar-context image, menu text and description, each resolved through
		/// ResProvider by key.
		/// </summary>
		private IAction CreateAddReferencedPartAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_new", 174);
			ui.SetUIResourceImage(ActionUIResource.TOOLBAR_CONTEXT_TEXT, "tb_referenced_part_20", ResProvider);
			ui.SetUIResourceText(ActionUIResource.MENU, "text_referenced_part", ResProvider);
			ui.SetUIResourceText(ActionUIResource.DESCRIPTION_GENERIC, "description_create_referenced_part", ResProvider);

			return new CreateReferencedPartAction(new AbstractAction.ActionInitializer("$create_referenced_part_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.BROWSER_TREES, ActionUseArea.MENU_GUI },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			});
		}

		/// <summary>
		/// Sets the image and menu text but no description resource, and passes the link id as the
		/// only extra constructor argument.
		/// </summary>
		private IAction CreateReferencedPartWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 174);
			ui.SetUIResourceImage(ActionUIResource.TOOLBAR_CONTEXT_TEXT, "tb_referenced_part_20", ResProvider);
			ui.SetUIResourceText(ActionUIResource.MENU, "text_referenced_part", ResProvider);

			return new CreateReferencedPartAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_referenced_part_20",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			}, createLinkActionId);
		}

		/// <summary>
		/// Sets the condensed toolbar button image and text plus the description, in place of the
		/// TOOLBAR_CONTEXT_TEXT image and menu text used by the browser variant.
		/// </summary>
		private IAction CreateReferencedPartFromToolboxAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 174);
			ui.SetUIResourceImage(ActionUIResource.RESOURCE_TOOLBAR_CONDENSED_BUTTON_IMAGE, "tb_referenced_part_20", ResProvider);
			ui.SetUIResourceText(ActionUIResource.TOOLBAR_CONDENSED_BUTTON, "text_referenced_part", ResProvider);
			ui.SetUIResourceText(ActionUIResource.DESCRIPTION_GENERIC, "description_create_referenced_part", ResProvider);

			return new CreateReferencedPartAction(new AbstractAction.ActionInitializer("$create_referenced_part_20_toolbox",
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM },
				Diagrams = { "CompositeStructureDiagram20" },
				Subjects =
					{
						"Collaboration20", "rc:design:Class20", "rc:design:AssociationClass20"
					}
			});
		}

		/// <summary>
		/// Its id is also a group registered in RegisterActionGroups and the link paired with the
		/// collaboration creator. It is limited to this diagram type and sets no subjects.
		/// </summary>
		private IAction CreateAddCollaborationRoleLinkAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 200);
			return new BaseCreateLinkAction(
				new AbstractAction.ActionInitializer("$create_collaboration_role_link_20", ActionKind.RELATION_CONNECTION, ui)
				{
					UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
					Diagrams = { "CompositeStructureDiagram20" },
				}, "CollaborationRoleLink20");
		}

		/// <summary>
		/// Its id is also a group registered in RegisterActionGroups and the only link paired with
		/// the occurrence creator.
		/// </summary>
		private IAction CreateAddRoleBindingLinkAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$create", 210);
			return new BaseCreateLinkAction(
				new AbstractAction.ActionInitializer("$create_role_binding_link_20", ActionKind.RELATION_CONNECTION, ui)
				{
					UseAreas = {ActionUseArea.TOOLBAR_CONTEXT, ActionUseArea.DIAGRAM},
					Diagrams = { "CompositeStructureDiagram20" },
				}, "RoleBindingLink20");
		}

		/// <summary>
		/// Creates a new diagram of this type from the diagrams tree, filed under
		/// "$diagram.basic.create_other_diagram", for namespace or project subjects.
		/// </summary>
		private IAction CreateCompositeStructureDiagramAction()
		{
			ActionUIDescriptor ui = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 145);
			return new CreateUml20DiagramAction(new AbstractAction.ActionInitializer("$create_composite_structure_diagram_20", 
				ActionKind.MODEL_ELEMENT_INSTANCE, ui)
			{
				UseAreas = { ActionUseArea.DIAGRAMS_TREE },
				Subjects =
				{
					"rc:design:Namespace20", "Project"
				}
			}, "CompositeStructureDiagram20");
		}

		#endregion
	}
}
