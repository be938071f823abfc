/*
 * Declares, during construction, which actions the Use Case Diagram offers and which element kinds
 * each one applies to. The constructor runs three registration steps in order. First it adds menu
 * groups for a use-case element submenu and three link-creation submenus. Next it adds the create
 * actions built by the private factory methods. Last it adds ActionInfo entries that attach
 * generic actions (cut, delete, rename, layout, notes and so on) to subject lists kept in the
 * static string arrays. Each factory fills an ActionUIDescriptor with resource keys read through
 * ResProvider and wraps it in an ActionInitializer carrying the action id, kind, use areas,
 * diagrams and subjects.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions {
	using System.Drawing;
	using Elrevia.Together.Diagram.Basics.Actions;
	using Elrevia.Together.OpenAPI3.Actions;
	using Elrevia.Together.OpenAPI3.Actions.Utils;
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.UMLDiagrams1x.Common.Actions;

	/// <summary>
	/// Registers actions under the fixed diagram name "Use Case Diagram"; several of the static
	/// arrays below are aliases of others, so they share one array instance.
	/// </summary>
	class UseCaseDiagramActionsExtensionProvider : BaseActionExtensionProvider {
		/// <summary>
		/// Cut applies to the four node kinds and the diagram itself, but to neither link kind.
		/// </summary>
		static string[]
			SUBJECTS_CUT = {
							   "Actor",
							   "Use Case",
							   "System Boundary",
							   "Extension Point",
							   "Use Case Diagram",
						   };

		/// <summary>
		/// Alias of SUBJECTS_CUT, not a copy: both fields reference one array, so writing an
		/// element through either changes the cut and copy subjects together.
		/// </summary>
		static string[]
			SUBJECTS_COPY = SUBJECTS_CUT;

		/// <summary>
		/// Same five names as SUBJECTS_CUT but in its own array, so paste subjects can be edited
		/// without touching cut and copy.
		/// </summary>
		static string[]
			SUBJECTS_PASTE = {
								 "Actor",
								 "Use Case",
								 "System Boundary",
								 "Extension Point",
								 "Use Case Diagram",
						     };

		/// <summary>
		/// Narrower than SUBJECTS_DELETE: Extension Point and both link kinds are left out, so
		/// delete-from-view, add-as-shortcut and navigate-to-element, which all read this array,
		/// are not offered for them.
		/// </summary>
		static string[]
			SUBJECTS_DELETE_FROM_VIEW = {
											"Actor",
					   						"Use Case",
					   						"System Boundary",
					   						"Use Case Diagram",
										};

		/// <summary>
		/// Widest list: every node kind, both Extends and Includes links, and the diagram. Other
		/// fields alias this array, so editing it changes delete, custom properties, select in
		/// model view and show/hide at once.
		/// </summary>
		static string[]
			SUBJECTS_DELETE = {
								  "Actor",
								  "Use Case",
								  "System Boundary",
								  "Extension Point",
								  "Extends Link",
								  "Includes Link",
								  "Use Case Diagram",
						     };

		/// <summary>
		/// Only the three top-level shapes; extension points and links are not aligned. Passed to
		/// RegisterAlignmentActions and aliased as the partial-layout subjects.
		/// </summary>
		static string[]
			SUBJECTS_ALIGNMENT = {
									 "Actor",
									 "Use Case",
					   				 "System Boundary",
								 };

		/// <summary>
		/// The three shapes plus both link kinds, with no diagram entry.
		/// </summary>
		static string[]
			SUBJECTS_ARRANGE_LINKS = {
									 	"Actor",
								  		"Use Case",
								  		"System Boundary",
								  		"Extends Link",
								  		"Includes Link"
									 };

		/// <summary>
		/// Alias, so partial layout is offered on exactly the alignment subjects.
		/// </summary>
		static string[]
			SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

		/// <summary>
		/// System Boundary is the only kind given inner-substructure layout.
		/// </summary>
		static string[]
			SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = {
													 "System Boundary"
												 };

		/// <summary>
		/// Add-new-item is limited to Use Case and the diagram; actors, boundaries and extension
		/// points are not listed.
		/// </summary>
		static string[]
			SUBJECTS_ADD_NEW_ITEM = {
										"Use Case",
					   					"Use Case Diagram",
									};

		/// <summary>
		/// Alias of SUBJECTS_DELETE_FROM_VIEW, so shortcuts and navigation follow the
		/// delete-from-view subjects.
		/// </summary>
		static string[]
			SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;

		static string[]
			SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;

		/// <summary>
		/// SUBJECTS_DELETE without the Use Case Diagram entry, held in a separate array.
		/// </summary>
		static string[]
			SUBJECTS_HIDE = {
								"Actor",
								"Use Case",
								"System Boundary",
								"Extension Point",
								"Extends Link",
								"Includes Link",
							};

		static string[]
			SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

		static string[]
			SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

		/// <summary>
		/// Opening a diagram is registered only on the diagram element itself.
		/// </summary>
		static string[]
			SUBJECTS_OPEN_DIAGRAM = {"Use Case Diagram"};

		static string[]
			SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;

		/// <summary>
		/// Same contents as SUBJECTS_HIDE, in a separate array.
		/// </summary>
		static string[]
			SUBJECTS_SHOW_ON_DIAGRAM = {
										   "Actor",
										   "Use Case",
										   "System Boundary",
										   "Extension Point",
										   "Extends Link",
										   "Includes Link",
									   };

		/// <summary>
		/// Element rename; the diagram is renamed through the separate "$rename_diagram" entry
		/// instead.
		/// </summary>
		static string[]
			SUBJECTS_RENAME = {
								  "Actor",
								  "Use Case",
								  "System Boundary",
								  "Extension Point",
								  "Extends Link",
								  "Includes Link",
							  };

		/// <summary>
		/// Shared by note links and image links. Includes Note and Image Node themselves, while
		/// Extension Point and the link kinds are absent.
		/// </summary>
		static string[]
			SUBJECTS_NOTE_LINK = {
									"Actor",
									"Use Case",
									"System Boundary",
									"Note",
									"Image Node",
								 };

		/// <summary>
		/// Actor and Use Case, reused for communicates links too; extends and includes links are
		/// registered with Use Case alone.
		/// </summary>
		static string[]
			SUBJECTS_GENERALIZATION_LINK = {
											   "Actor",
											   "Use Case"
										   };

		/// <summary>
		/// Passes the fixed diagram name and the caller's group to the base, then registers groups,
		/// actions and infos in that order, so the group ids exist before the in-package
		/// descriptors and three of the with-link descriptors name them.
		/// </summary>
		public UseCaseDiagramActionsExtensionProvider(string group)
			:
			base("Use Case Diagram", group)
		{
			RegisterActionGroups();
			RegisterActions();
			RegisterActionInfos();
		}

		/// <summary>
		/// One submenu for use-case elements under "$diagram.elements" and one per link kind
		/// (extends, includes, communicates) under "$create"; each label is read from resources
		/// when the group is built.
		/// </summary>
		void RegisterActionGroups()
		{
			AddActionGroup(new ActionGroup("$diagram.use_case.elements", 70, true, ResProvider.GetString("menu_text_diagram.use_case.elements"), "$diagram.elements"));
			AddActionGroup(new ActionGroup("$create_extends_link", 2109, true, ResProvider.GetString("menu_text_create_extends_link"), "$create"));
			AddActionGroup(new ActionGroup("$create_includes_link", 2110, true, ResProvider.GetString("menu_text_create_includes_link"), "$create"));
			AddActionGroup(new ActionGroup("$create_communicates_link", 2108, true, ResProvider.GetString("menu_text_create_communicates_link"), "$create"));
		}

		/// <summary>
		/// Every create action is added here. The three in-package actions depend on the license
		/// manager allowing the Use Case Diagram. All toolbox, diagram-surface, extension-point,
		/// diagram-creation and link actions are added regardless.
		/// </summary>
		void RegisterActions()
		{
			if (Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsDiagramAllowed("Use Case Diagram"))
			{
				AddAction(CreateActorInPackageAction());
				AddAction(CreateUsecaseInPackageAction());
				AddAction(CreateSystemBoundaryInPackageAction());
			}
			AddAction(CreateActorFromToolboxAction());
			AddAction(CreateUsecaseFromToolboxAction());
			AddAction(CreateSystemBoundaryFromToolboxAction());
			AddAction(CreateAddActorAction());
			AddAction(CreateAddUsecaseAction());
			AddAction(CreateAddSystemBoundaryAction());
			AddAction(CreateAddExtensionPointAction());
			AddAction(CreateUseCaseDiagramAction());
			AddAction(CreateAddCommunicatesLinkToolboxAction());
			AddAction(CreateAddExtendsLinkToolboxAction());
			AddAction(CreateAddIncludesLinkToolboxAction());
			// Each call yields a distinct id by concatenation, e.g. "$create_generalization_link"
			// gives "$create_generalization_link$create_actor". Actors get generalization and
			// communicates variants only, while use cases also get extends and includes, matching
			// the link subjects set in RegisterActionInfos.
			AddAction(CreateActorWithLinkAction("$create_generalization_link"));
			AddAction(CreateActorWithLinkAction("$create_communicates_link"));
			AddAction(CreateUseCaseWithLinkAction("$create_generalization_link"));
			AddAction(CreateUseCaseWithLinkAction("$create_communicates_link"));
			AddAction(CreateUseCaseWithLinkAction("$create_extends_link"));
			AddAction(CreateUseCaseWithLinkAction("$create_includes_link"));
		}

		/// <summary>
		/// Attaches generic action ids to this diagram's element kinds. Most entries pass a subject
		/// array and null. Single-string overloads name one kind. Three-argument forms name a
		/// subject, possibly null, followed by the diagram name.
		/// </summary>
		void RegisterActionInfos()
		{
			AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
			AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
			AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
			AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
			AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
			AddActionInfo(new ActionInfo("$add_newitem", SUBJECTS_ADD_NEW_ITEM, null));

			AddActionInfo(new ActionInfo("$paste_shortcut", "Use Case Diagram"));

			// Notes can be placed on the diagram or inside a System Boundary, from both the
			// context and toolbox paths. The note link is registered here with a null subject and
			// again near the end with SUBJECTS_NOTE_LINK.
			AddActionInfo(new ActionInfo("$create_note", "Use Case Diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$create_note", "System Boundary"));
			AddActionInfo(new ActionInfo("$create_note_toolbox", "Use Case Diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$create_note_toolbox", "System Boundary"));
			AddActionInfo(new ActionInfo("$create_note_link", null, "Use Case Diagram"));

			// Image nodes mirror the note entries but have no System Boundary subject.
			AddActionInfo(new ActionInfo("$create_image_node", "Use Case Diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$create_image_node_toolbox", "Use Case Diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$create_image_link", null, "Use Case Diagram"));

			// Navigation reuses the shortcut subjects, so neither action is offered on extension
			// points or links.
			AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
			AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
			AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
			AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
			AddActionInfo(new ActionInfo("$update_diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
			AddActionInfo(new ActionInfo("$rename_diagram", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
			AddActionInfo(new ActionInfo("$select_all", "Use Case Diagram"));
			// Hide uses its own list without the diagram, while show/hide shares SUBJECTS_DELETE
			// and so also covers the diagram.
			AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
			AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
			RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
			AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
			AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));

			AddActionInfo(new ActionInfo("$expand_all_elements", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$collapse_all_elements", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "Use Case Diagram"));

			// The generalization link has no factory method here; its toolbox entry is described
			// inline. Its value 50 sits among the other "$create" descriptors (actor 10, use case
			// 15, communicates 35, extends 40, includes 45, system boundary 55). The
			// UIDescriptorInfo adds it to the Use Case Diagram toolbox.
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 50);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_generalization_link", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_generalization_link16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_generalization_link", ResProvider);
			IUIDescriptorInfo info = new UIDescriptorInfo(DescriptorInfoType.AddToToolbar, ActionUseArea.Toolbox, "Use Case Diagram", descriptor);
			AddActionInfo(new ActionInfo("$create_generalization_link", info));

			// A second info for the same id supplies its subjects, Actor and Use Case.
			// Communicates shares that list; extends and includes accept Use Case alone.
			AddActionInfo(new ActionInfo("$create_generalization_link", SUBJECTS_GENERALIZATION_LINK));
			AddActionInfo(new ActionInfo("$create_communicates_link", SUBJECTS_GENERALIZATION_LINK));
			AddActionInfo(new ActionInfo("$create_extends_link", "Use Case"));
			AddActionInfo(new ActionInfo("$create_includes_link", "Use Case"));

			AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
			AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));

			// Composite ids join a link id and a node-creation id, the same pattern the with-link
			// create actions build.
			AddActionInfo(new ActionInfo("$create_note_link$create_note", "Use Case Diagram"));
			AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "Use Case Diagram"));
		}

		/// <summary>
		/// Actor creation on the diagram surface, grouped under "$diagram.basic.create_new" for
		/// context menu and toolbar. Its only subject is the diagram, so an actor cannot be added
		/// this way with a System Boundary as subject.
		/// </summary>
		IAction CreateAddActorAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 210);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_actor", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_actor16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_actor16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_actor", ResProvider);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_actor", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Diagrams = { "Use Case Diagram" },
				Subjects = {"Use Case Diagram"},
			}, "Actor");
		}

		/// <summary>
		/// Actor created while drawing a link. The descriptor's group is the link id and the action
		/// id is that id plus "$create_actor". The link id is also the action's last argument,
		/// after a null. No Diagrams filter is set.
		/// </summary>
		IAction CreateActorWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 210);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_actor", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_actor16", ResProvider);

			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_actor", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.SubCreate},
				Subjects = { "Use Case Diagram" }
			}, "Actor", null, createLinkActionId);

		}

		/// <summary>
		/// Toolbox actor tool, also usable as SubCreate. Besides the diagram, it accepts the
		/// namespace subjects "rc:design:Namespace" and "rc:Namespace".
		/// </summary>
		IAction CreateActorFromToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 10);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_actor", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "tb_text_create_actor", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_actor16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_actor", ResProvider);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_actor_toolbox", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" },
				Subjects = { "Use Case Diagram", "rc:design:Namespace", "rc:Namespace" }
			}, "Actor");
		}

		/// <summary>
		/// Added only under the license check. It uses CreateUmlNodeAction with "uml15", sets no
		/// Diagrams filter and targets namespaces and Project rather than a diagram.
		/// </summary>
		IAction CreateActorInPackageAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.use_case.elements", 210);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_actor", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_actor16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_actor16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_actor", ResProvider);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_actor_in_package", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Subjects = { "rc:design:Namespace", "rc:Namespace", "Project" }
			}, "Actor", "uml15");
		}

		/// <summary>
		/// Unlike the actor, a use case also accepts a System Boundary as subject, so it can be
		/// created inside a boundary.
		/// </summary>
		IAction CreateAddUsecaseAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 215);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_usecase", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_usecase16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_usecase16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_usecase", ResProvider);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_usecase", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Diagrams = { "Use Case Diagram" },
				Subjects = {"Use Case Diagram", "System Boundary"}
			}, "Use Case");
		}

		/// <summary>
		/// Same construction as CreateActorWithLinkAction, with value 215 and "$create_usecase"
		/// appended to the link id, plus System Boundary as an extra subject.
		/// </summary>
		IAction CreateUseCaseWithLinkAction(string createLinkActionId)
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor(createLinkActionId, 215);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_usecase", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_usecase16", ResProvider);

			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer(createLinkActionId + "$create_usecase", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.SubCreate},
				Subjects = {"Use Case Diagram", "System Boundary"}
			}, "Use Case", null, createLinkActionId);

		}

		/// <summary>
		/// Toolbox use-case tool; its subjects combine the diagram, System Boundary and both
		/// namespace kinds.
		/// </summary>
		IAction CreateUsecaseFromToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 15);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_usecase", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "tb_text_create_usecase", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_usecase16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_usecase", ResProvider);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_usecase_toolbox", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" },
				Subjects = { "Use Case Diagram", "System Boundary", "rc:design:Namespace", "rc:Namespace" }
			}, "Use Case");
		}

		/// <summary>
		/// Licensed model-level use-case creation, built like CreateActorInPackageAction but for
		/// "Use Case".
		/// </summary>
		IAction CreateUsecaseInPackageAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.use_case.elements", 215);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_usecase", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_usecase16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_usecase16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_usecase", ResProvider);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_usecase_in_package", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Subjects = { "rc:design:Namespace", "rc:Namespace", "Project" }
			}, "Use Case", "uml15");
		}

		/// <summary>
		/// Passes "uml15", an opaque grey from Color.FromArgb(200, 200, 200) (alpha 255) and
		/// Color.Empty to BaseCreateNodeActionWithSpecColors. Only the diagram is a subject, so
		/// boundaries are not nested this way.
		/// </summary>
		IAction CreateAddSystemBoundaryAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 220);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_system_boundary", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_system_boundary16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_system_boundary16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_system_boundary", ResProvider);
			return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_system_boundary", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Diagrams = { "Use Case Diagram" },
				Subjects = { "Use Case Diagram" }
			}, "System Boundary", "uml15", Color.FromArgb(200, 200, 200), Color.Empty);
		}

		/// <summary>
		/// Toolbox counterpart that passes the same two colours; they are written separately in
		/// each factory, so changing one leaves the other as it was.
		/// </summary>
		IAction CreateSystemBoundaryFromToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 55);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_system_boundary", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "tb_text_create_system_boundary", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_system_boundary16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_system_boundary", ResProvider);
			return new BaseCreateNodeActionWithSpecColors(new AbstractAction.ActionInitializer("$create_system_boundary_toolbox", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" },
				Subjects = { "Use Case Diagram", "rc:design:Namespace", "rc:Namespace" }
			}, "System Boundary", "uml15", Color.FromArgb(200, 200, 200), Color.Empty);
		}

		/// <summary>
		/// Licensed model-level boundary creation, built like the other in-package factories.
		/// </summary>
		IAction CreateSystemBoundaryInPackageAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.use_case.elements", 220);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_system_boundary", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_system_boundary16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_system_boundary16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_system_boundary", ResProvider);
			return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_system_boundary_in_package", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Subjects = { "Project", "rc:design:Namespace", "rc:Namespace" }
			}, "System Boundary", "uml15");
		}

		/// <summary>
		/// Extension points take a Use Case as their only subject and set no Diagrams filter. The
		/// descriptor has a toolbox icon but no toolbar image.
		/// </summary>
		IAction CreateAddExtensionPointAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 225);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "text_create_extension_point", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_extension_point16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_extension_point", ResProvider);
			return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_extension_point", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ContextMenu, ActionUseArea.Toolbar},
				Subjects = { "Use Case" }
			}, "Extension Point");
		}

		/// <summary>
		/// Creates a whole Use Case Diagram from the model view on a namespace or Project. It sets
		/// a simple name and a big toolbar image instead of label text and toolbox icon.
		/// </summary>
		IAction CreateUseCaseDiagramAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 51);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "usecase_diagram16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.BigToolbarImage, "usecase_diagram32", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.SimpleName, "label_create_usecase_diagram", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_usecase_diagram", ResProvider);
			return new BaseCreateDiagramAction(new AbstractAction.ActionInitializer("$create_use_case_diagram", ActionKind.CreateNode, descriptor) {
				UseAreas = { ActionUseArea.ModelView},
				Subjects = {"rc:Namespace", "rc:design:Namespace", "Project"}
			}, "Use Case Diagram");
		}

		/// <summary>
		/// Communicates link uses CreateComminicatesLinkAction and gets no link type name, whereas
		/// extends and includes pass theirs to BaseCreateLinkAction. No subjects are set here; the
		/// ActionInfo for "$create_communicates_link" supplies them.
		/// </summary>
		IAction CreateAddCommunicatesLinkToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 35);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_communicates_link", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "menu_text_create_communicates_link", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_communicates_link16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_communicates_link16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_communicates_link", ResProvider);
			return new CreateComminicatesLinkAction(new AbstractAction.ActionInitializer("$create_communicates_link", ActionKind.CreateLink, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" }
			});
		}

		/// <summary>
		/// Extends link tool for the Use Case Diagram toolbox and SubCreate; its only subject rule
		/// is the "Use Case" info registered for this id.
		/// </summary>
		IAction CreateAddExtendsLinkToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 40);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_extends_link", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "menu_text_create_extends_link", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_extends_link16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_extends_link16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_extends_link", ResProvider);
			return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_extends_link", ActionKind.CreateLink, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" }
			}, "Extends Link");
		}

		/// <summary>
		/// Same construction as the extends action, differing only in resource keys, value 45 and
		/// the link type "Includes Link".
		/// </summary>
		IAction CreateAddIncludesLinkToolboxAction()
		{
			ActionUIDescriptor descriptor = new ActionUIDescriptor("$create", 45);
			descriptor.SetUIResourceText(ActionUIResource.ContextTooltip, "tb_text_create_includes_link", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.LabelText, "menu_text_create_includes_link", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_includes_link16", ResProvider);
			descriptor.SetUIResourceImage(ActionUIResource.ToolboxIcon, "tb_includes_link16", ResProvider);
			descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_includes_link", ResProvider);
			return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_includes_link", ActionKind.CreateLink, descriptor) {
				UseAreas = { ActionUseArea.Toolbox, ActionUseArea.SubCreate},
				Diagrams = { "Use Case Diagram" }
			}, "Includes Link");
		}

	}
}
