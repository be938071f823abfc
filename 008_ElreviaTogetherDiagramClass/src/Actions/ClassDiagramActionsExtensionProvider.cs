/*
 * Builds the actions offered on class and package diagrams and registers them, then declares which
 * element kinds each shared action ID applies to. The constructor passes the two diagram names to
 * the base provider and then runs three steps in a fixed order: one action group, then 73 actions
 * returned by private Create… factories, then the ActionInfo entries that bind action IDs to
 * subject lists. Each factory fills an ActionUIDescriptor from resource keys and wraps it in an
 * ActionInitializer with an ID, use areas, diagrams, subjects and sometimes a language. It then
 * hands the initializer to a concrete action class. The static string arrays at the end supply the
 * subject lists, and several of them are aliases that share one array instance.
 */
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DiagramClass.Actions
{
    /// <summary>
    /// represent the Class Diagram Action Extension Provider class.
    /// </summary>
    internal class ClassDiagramActionsExtensionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// Initializes a new instance of the ClassDiagramActionsExtensionProvider class.
        /// </summary>
        public ClassDiagramActionsExtensionProvider(string group) : base(new string[] { "Class Diagram", "Package Diagram" }, group)
        {
            // These three calls run after the base constructor has received the Class Diagram and
            // Package Diagram names. The static arrays they read, such as LINK_TOOL_GROUPS and the
            // SUBJECTS_ fields, are already filled, because static field initializers complete
            // before the first instance constructor body executes. Moving a registration call out
            // of the constructor would leave the provider without those groups, actions or infos
            // for any code that reads it afterwards.
            this.RegisterActionGroups();
            this.RegisterActions();
            this.RegisterActionInfos();
        }

        /// <summary>
        /// Registers the class diagram group action.
        /// </summary>
        private void RegisterActionGroups()
        {
            // The group ID "$create_sc_association_end_link" is the same string used as the action
            // ID in CreateAddAssociationEndLinkAction and as the last LINK_TOOL_GROUPS entry. On
            // its fourth pass, the loop in RegisterActions therefore uses it as the descriptor
            // group for seven create-with-link actions. The group's text comes from the resource
            // key menu_text_create_association_end_link, the key the end-link action uses for its
            // tooltip. The trailing "$create" is the same group string that every palette
            // descriptor in this class uses.
            this.AddActionGroup(new ActionGroup("$create_sc_association_end_link", 107, true,
                ActionExtensionProvider.ResProvider.GetString("menu_text_create_association_end_link"), "$create"));
        }

        /// <summary>
        /// Registers the class diagram actions.
        /// </summary>
        private void RegisterActions()
        {
            // The first six registrations are the palette versions. Each returns an action whose
            // use areas are DiagramElementsPalette and MouseReleased and whose descriptor group is
            // "$create". Their IDs end in _toolbox, which keeps them apart from the menu actions
            // that create the same element kinds.
            this.AddAction(this.CreateClassFromToolboxAction());
            this.AddAction(this.CreateInterfaceFromToolboxAction());
            this.AddAction(this.CreateAssociationClassFromToolboxAction());
            this.AddAction(this.CreateStructFromToolboxAction());
            this.AddAction(this.CreateEnumFromToolboxAction());
            this.AddAction(this.CreateProcDelegateFromToolboxAction());

            // The next 39 direct registrations are mostly menu commands: creation commands under
            // the "$diagram.basic.create_new" group, source navigation, the class-diagram creator,
            // and insert commands under "$diagram.basic.insert". The list ends with the
            // association-end link tool and the hyperlink-only in-place edit action. Every factory
            // builds a new action object, so no two registrations share an instance.
            this.AddAction(this.CreateAddPackageAction());
            this.AddAction(this.CreateAddClassAction());
            this.AddAction(this.CreateAddInterfaceAction());
            this.AddAction(this.CreateAddStructAction());
            this.AddAction(this.CreateAddEnumAction());
            this.AddAction(this.CreateAddProcDelegateAction());
            this.AddAction(this.CreateAddAttributeAction());
            this.AddAction(this.CreateAddOperationAction());
            this.AddAction(this.CreateAddConstructorAction());
            this.AddAction(this.CreateAddStaticConstructorAction());
            this.AddAction(this.CreateAddDestructorAction());
            this.AddAction(this.CreateAddPropertyAction());
            this.AddAction(this.CreateAddIndexerAction());
            this.AddAction(this.CreateAddEnumValueAction());
            this.AddAction(this.CreateAddEventAction());
            this.AddAction(this.CreateAddModuleAction());
            this.AddAction(this.CreateAddProcAction());
            this.AddAction(this.CreateAddFunctionDelegateAction());
            this.AddAction(this.CreateAddTypedefAction());
            this.AddAction(this.CreateGotoDeclarationAction());
            this.AddAction(this.CreateGotoDefinitionAction());
            this.AddAction(this.CreateGotoDeclarationActionMulti());
            this.AddAction(this.CreateGotoDeclarationActionSingle());
            this.AddAction(this.CreateOpenSourceActionDefault());
            this.AddAction(this.CreateClassDiagramAction());
            this.AddAction(this.CreateSelectClassInModelViewAction());
            this.AddAction(this.CreateInsertAttributeAction());
            this.AddAction(this.CreateInsertOperationAction());
            this.AddAction(this.CreateInsertProcedureAction());
            this.AddAction(this.CreateInsertPropertyAction());
            this.AddAction(this.CreateInsertEventAction());
            this.AddAction(this.CreateInsertIndexerAction());
            this.AddAction(this.CreateInsertConstructorAction());
            this.AddAction(this.CreateInsertClassAction());
            this.AddAction(this.CreateInsertInterfaceAction());
            this.AddAction(this.CreateInsertEnumValueAction());
            this.AddAction(this.CreateAddAssociationClassAction());
            this.AddAction(this.CreateAddAssociationEndLinkAction());
            this.AddAction(this.CreateFakeEditInplaceAction());

            // Runs once per LINK_TOOL_GROUPS entry, four times in all, and adds seven actions per
            // pass, so the loop adds 28 actions. Together with the 45 direct calls above, that
            // makes 73 actions. Every action built here is limited to the MouseReleased area and
            // to the Class Diagram and Package Diagram subjects. The order of LINK_TOOL_GROUPS
            // only decides the order in which the actions are added.
            foreach (string linkToolGroup in LINK_TOOL_GROUPS)
            {
                // The link tool ID is used three times: as the ActionUIDescriptor group, as the
                // prefix of the action ID, and as an extra constructor argument of the returned
                // action. On the first pass, for example,
                // CreateClassWithLinkAction("$create_association_link") yields the ID
                // "$create_association_link$create_class".
                this.AddAction(this.CreateClassWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateInterfaceWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateAssociationClassWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateStructWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateEnumWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateDelegateWithLinkAction(linkToolGroup));
                this.AddAction(this.CreateTypedefWithLinkAction(linkToolGroup));
            }
        }

        /// <summary>
        /// Registers the action infos.
        /// </summary>
        private void RegisterActionInfos()
        {
            // diagrm_ids holds the same two names the constructor gives the base class. It is
            // reused below by the expand, collapse and brief-view "all elements" entries and by
            // the three composite entries tagged "delphi".
            string[] diagrm_ids = new string[2] { "Class Diagram", "Package Diagram" };
            // The casts to ICollection make the chosen ActionInfo overload explicit, with the
            // subject array as the first collection and null as the second. Every entry in this
            // file written in this form leaves the second collection null. The three hyperlink
            // entries share SUBJECTS_HYPERLINKS, the only array here that lists rc:Union.
            this.AddActionInfo(new ActionInfo("$hyperlinks", (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$hyperlinks.dynamic", (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));
            // Cut and copy receive the same array instance, because SUBJECTS_COPY is assigned from
            // SUBJECTS_CUT. Adding a kind to SUBJECTS_CUT's initializer therefore changes both
            // entries.
            this.AddActionInfo(new ActionInfo("$cut", (ICollection)SUBJECTS_CUT, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$copy", (ICollection)SUBJECTS_COPY, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$delete", (ICollection)SUBJECTS_DELETE, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$paste", (ICollection)SUBJECTS_PASTE, (ICollection)null));
            // $delete_from_view, $add_as_shortcut and $navigate_to_element all end up with one
            // array instance, because SUBJECTS_ADD_AS_SHORTCUT aliases SUBJECTS_DELETE_FROM_VIEW.
            this.AddActionInfo(new ActionInfo("$add_newitem", (ICollection)SUBJECTS_ADD_NEW_ITEM, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$delete_from_view", (ICollection)SUBJECTS_DELETE_FROM_VIEW, (ICollection)null));
            // The single-string form binds an action ID to one subject name. Where both diagram
            // kinds need the action, the call is repeated once per name, as it is for
            // $paste_shortcut and $create_object.
            this.AddActionInfo(new ActionInfo("$paste_shortcut", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$paste_shortcut", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_object", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_object", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_object", "rc:Namespace"));
            // The three-string form receives the same diagram name twice. The note, image-node and
            // constraint palette entries below use the same pattern, with one call per diagram.
            // Their rc:Namespace variants use the single-string form instead.
            this.AddActionInfo(new ActionInfo("$create_object_toolbox", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_object_toolbox", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note", "rc:Namespace"));
            this.AddActionInfo(new ActionInfo("$create_note_toolbox", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note_toolbox", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note_toolbox", "rc:Namespace"));
            // Casting null to string resolves the call to the overload whose later parameters are
            // strings rather than collections. The link entries for notes, images and constraints
            // leave the second argument null and name only a diagram, once for each of the two
            // diagram kinds.
            this.AddActionInfo(new ActionInfo("$create_note_link", (string)null, "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note_link", (string)null, "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_node", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_node", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_node", "rc:Namespace"));
            this.AddActionInfo(new ActionInfo("$create_image_node_toolbox", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_node_toolbox", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_node_toolbox", "rc:Namespace"));
            this.AddActionInfo(new ActionInfo("$create_image_link", (string)null, "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_link", (string)null, "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint", "rc:Namespace"));
            this.AddActionInfo(new ActionInfo("$create_constraint_toolbox", "Class Diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint_toolbox", "Package Diagram", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint_link", (string)null, "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_constraint_link", (string)null, "Package Diagram"));
            // SUBJECTS_ADD_AS_SHORTCUT is the same array as SUBJECTS_DELETE_FROM_VIEW, so shortcut
            // creation and navigation accept exactly the type-level kinds and diagrams that
            // delete-from-view accepts. None of the three accepts member kinds.
            this.AddActionInfo(new ActionInfo("$add_as_shortcut", (ICollection)SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$navigate_to_element", (ICollection)SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$open_diagram", (ICollection)SUBJECTS_OPEN_DIAGRAM, (ICollection)null));
            // Showing elements uses a 23-entry list of types, members, Object and link kinds.
            // Showing a link destination uses a separate list of link kinds only, which also
            // includes DesignPatternLink.
            this.AddActionInfo(new ActionInfo("$show_elements_on_diagram", (ICollection)SUBJECTS_SHOW_ON_DIAGRAM, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$show_link_destination_on_diagram", (ICollection)SUBJECTS_SHOW_LINK_DESTINATION_ON_DIAGRAM, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$rename_element", (ICollection)SUBJECTS_RENAME, (ICollection)null));
            // $rename_diagram is bound only to Class Diagram, unlike $update_diagram and
            // $select_all below, which are registered once for each diagram name.
            this.AddActionInfo(new ActionInfo("$rename_diagram", "Class Diagram"));
            // The three link-type entries all target the single subject rc:sc:AssociationLink.
            // $lollypop is bound only to rc:Interface.
            this.AddActionInfo(new ActionInfo("$link_type.aggregation", "rc:sc:AssociationLink"));
            this.AddActionInfo(new ActionInfo("$link_type.association", "rc:sc:AssociationLink"));
            this.AddActionInfo(new ActionInfo("$link_type.composition", "rc:sc:AssociationLink"));
            this.AddActionInfo(new ActionInfo("$lollypop", "rc:Interface"));
            // The alignment subjects go to the base-class helper RegisterAlignmentActions instead
            // of to an AddActionInfo call. The array passed is the same instance that
            // SUBJECTS_PARTIAL_LAYOUT refers to on the next line.
            base.RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
            this.AddActionInfo(new ActionInfo("$do_partial_layout", (ICollection)SUBJECTS_PARTIAL_LAYOUT, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$arrange_links", (ICollection)SUBJECTS_ARRANGE_LINKS, (ICollection)null));
            // The custom-properties list and the constraints list differ. Constraints omit
            // rc:Namespace, Object and both diagrams and add rc:Module, the only place rc:Module
            // appears in this file.
            this.AddActionInfo(new ActionInfo("$edit_custom_properties", (ICollection)SUBJECTS_EDIT_CUSTOM_PROPERTIES, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$edit_constraints", (ICollection)SUBJECTS_EDIT_CONSTRAINTS, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$update_diagram", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$update_diagram", "Package Diagram"));
            // SUBJECTS_SELECT_IN_MODEL_VIEW is the 26-entry SUBJECTS_DELETE array itself, so
            // selection in the model view follows any change made to the delete list.
            this.AddActionInfo(new ActionInfo("$select_element_in_model_view", (ICollection)SUBJECTS_SELECT_IN_MODEL_VIEW, (ICollection)null));
            this.AddActionInfo(new ActionInfo("$select_all", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$select_all", "Package Diagram"));
            // $hide uses SUBJECTS_HIDE, which is SUBJECTS_DELETE without the two diagram names.
            // $show_hide reuses SUBJECTS_DELETE, so of the two only the show/hide entry covers
            // Class Diagram and Package Diagram.
            this.AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            this.AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
            // Per-element expand, collapse and brief view share EXPAND_COLLAPSE_SUBJECTS, a
            // six-entry list of type-level kinds. The "all elements" variants that follow are
            // bound to the two diagram names through diagrm_ids.
            this.AddActionInfo(new ActionInfo("$expand_element", EXPAND_COLLAPSE_SUBJECTS));
            this.AddActionInfo(new ActionInfo("$collapse_element", EXPAND_COLLAPSE_SUBJECTS));
            this.AddActionInfo(new ActionInfo("$brief_view", EXPAND_COLLAPSE_SUBJECTS));
            this.AddActionInfo(new ActionInfo("$expand_all_elements", diagrm_ids));
            this.AddActionInfo(new ActionInfo("$collapse_all_elements", diagrm_ids));
            this.AddActionInfo(new ActionInfo("$brief_view_all_elements_on", diagrm_ids));

            // descriptorInfo gets a new UIDescriptorInfo before each use, so every ActionInfo
            // below receives its own instance. The initial null is overwritten before any call
            // reads it.
            UIDescriptorInfo descriptorInfo = null;

            // Each palette descriptor combines the ContextMenu descriptor type, the
            // DiagramElementsPalette area, one diagram name and an integer. The integer is the
            // same for both diagram names of an action: 50 for object creation, and 35, 40 and 45
            // for the generalization, association and dependency link tools.
            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Class Diagram", 50);
            this.AddActionInfo(new ActionInfo("$create_object_toolbox", descriptorInfo));

            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Package Diagram", 50);
            this.AddActionInfo(new ActionInfo("$create_object_toolbox", descriptorInfo));

            // The generalization, association and dependency link tools each get two descriptors,
            // one per diagram name. Their subject bindings come from the SUBJECTS_*_LINK arrays a
            // few entries further down.
            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Class Diagram", 35);
            this.AddActionInfo(new ActionInfo("$create_generalization_link", descriptorInfo));
            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Package Diagram", 35);
            this.AddActionInfo(new ActionInfo("$create_generalization_link", descriptorInfo));

            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Class Diagram", 40);
            this.AddActionInfo(new ActionInfo("$create_association_link", descriptorInfo));
            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Package Diagram", 40);
            this.AddActionInfo(new ActionInfo("$create_association_link", descriptorInfo));

            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Class Diagram", 45);
            this.AddActionInfo(new ActionInfo("$create_dependency_link", descriptorInfo));
            descriptorInfo = new UIDescriptorInfo(DescriptorInfoType.ContextMenu, ActionUseArea.DiagramElementsPalette, "Package Diagram", 45);
            this.AddActionInfo(new ActionInfo("$create_dependency_link", descriptorInfo));

            // DELETE_LINK_POINT_SUBJECTS lists six link kinds. The association link and the
            // association end link share SUBJECTS_ASSOCIATION_LINK, and the note link and the
            // image link share SUBJECTS_NOTE_LINK, so editing one of those arrays changes both
            // entries that use it. Every link-subject array here includes rc:Typedef.
            this.AddActionInfo(new ActionInfo("$delete_link_point", DELETE_LINK_POINT_SUBJECTS));
            this.AddActionInfo(new ActionInfo("$create_generalization_link", SUBJECTS_GENERALIZATION_LINK));
            this.AddActionInfo(new ActionInfo("$create_association_link", SUBJECTS_ASSOCIATION_LINK));
            this.AddActionInfo(new ActionInfo("$create_sc_association_end_link", SUBJECTS_ASSOCIATION_LINK));
            this.AddActionInfo(new ActionInfo("$create_dependency_link", SUBJECTS_DEPENDENCY_LINK));
            this.AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
            this.AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));
            // Composite IDs have the form link tool ID followed by element suffix, the form
            // RegisterActions builds. "$create_association_link$create_struct" is exactly the ID
            // CreateStructWithLinkAction produces on the first loop pass, and
            // "$create_dependency_link$create_struct" is the one it produces on the third pass.
            // These entries pass diagrm_ids, a null second array and the string "delphi".
            this.AddActionInfo(new ActionInfo("$create_association_link$create_struct", diagrm_ids, (string[])null, "delphi"));
            this.AddActionInfo(new ActionInfo("$create_association_end_link$create_struct", diagrm_ids, (string[])null, "delphi"));
            this.AddActionInfo(new ActionInfo("$create_dependency_link$create_struct", diagrm_ids, (string[])null, "delphi"));

            // These composite IDs combine a link tool with a creation ID such as $create_note,
            // $create_image_node or $create_object, which no factory in this class builds. Each is
            // registered once per diagram name.
            this.AddActionInfo(new ActionInfo("$create_note_link$create_note", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_note_link$create_note", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "Package Diagram"));
            this.AddActionInfo(new ActionInfo("$create_dependency_link$create_object", "Class Diagram"));
            this.AddActionInfo(new ActionInfo("$create_dependency_link$create_object", "Package Diagram"));
	        // Both external-parent entries share ADD_EXTERNAL_PARENT_SUBJECTS, which lists only
	        // class, association class, interface and struct.
	        this.AddActionInfo(new ActionInfo("$add_external_parent", (ICollection)ADD_EXTERNAL_PARENT_SUBJECTS, (ICollection)null));
			this.AddActionInfo(new ActionInfo("$add_external_parent_tree", (ICollection)ADD_EXTERNAL_PARENT_SUBJECTS, (ICollection)null));
        }

        /// <summary>
        /// create the action to add a package
        /// </summary>
        /// <returns>the add package action</returns>
        private IAction CreateAddPackageAction()
        {
            // The third argument is the Ctrl+E chord cast to int: Keys.Control (0x20000) | Keys.E
            // (0x45) = 0x20045, which is 131141. The descriptor belongs to the
            // "$diagram.basic.create_new" group and fills its Text, ToolbarImage and Description
            // slots from resource keys through the shared ResProvider.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 165, (int)(Keys.Control | Keys.E));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_package", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_package16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_package", ActionExtensionProvider.ResProvider);

            // A second descriptor for the palette sits in the "$create" group. It fills the
            // ToolboxText and ToolboxImage slots rather than Text and ToolbarImage, but reuses the
            // same image key and description key as the menu descriptor.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 10);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_package", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "tb_package16", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_package", ActionExtensionProvider.ResProvider);

            // The initializer is constructed with the context-menu descriptor. SetUIDescriptor
            // then attaches the palette descriptor to the DiagramElementsPalette area only, so the
            // two descriptors are kept per area.
            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_package",
                ActionKind.Other, contextMenuUI);
            i.SetUIDescriptor(ActionUseArea.DiagramElementsPalette, toolboxUI);
            // This is the only factory in this class that enables an action for the context menu,
            // the main menu and the palette together. Its subjects are rc:Namespace and the two
            // diagram names.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");

            // AddNamespaceAction receives only the initializer. No element-kind string is passed
            // here, unlike the BaseCreateCodeElementAction factories.
            return new AddNamespaceAction(i);
        }
        /// <summary>
        /// create the action to add a package with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add package with creating a link action</returns>
        private IAction CreatePackageWithLinkAction(string createLinkActionId)
        {
            // This follows the same pattern as the other with-link factories. The link tool ID is
            // both the descriptor group and the ID prefix, so for "$create_dependency_link" the
            // action ID becomes "$create_dependency_link$create_package".
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 135);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_package", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_package16", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_package",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            // BaseCreateCodeElementAction receives the element kind rc:Namespace and, as its third
            // argument, the link tool ID. Every with-link factory built on that class uses this
            // three-argument form.
            return new BaseCreateCodeElementAction(i, "rc:Namespace", createLinkActionId);
        }

        /// <summary>
        /// create the action to add a class
        /// </summary>
        /// <returns>the add class action</returns>
        private IAction CreateAddClassAction()
        {
            // Ctrl+L is Keys.Control | Keys.L = 0x20000 | 0x4C = 0x2004C, which is 131148. The
            // same chord appears on the insert-class descriptor in CreateInsertClassAction, which
            // is in the "$diagram.basic.insert" group and has member kinds as its subjects.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 135, (int)(Keys.Control | Keys.L));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_class", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_class16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_class", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_class",
                ActionKind.Other, contextMenuUI);
            // Subjects cover the namespace, the class, association class, struct and union kinds,
            // and both diagrams. The Diagrams list names the two diagram kinds separately from
            // Subjects.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
			i.Subjects.Add( "rc:Union" );
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");

            // The two-argument form carries no link tool ID. The palette factory below returns the
            // same class with the same rc:Class kind and the same subject list, and differs only
            // in ID, use areas and descriptor.
            return new BaseCreateCodeElementAction(i, "rc:Class");
        }

        /// <summary>
        /// create the action to add a class with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add class with creating a link action</returns>
        private IAction CreateClassWithLinkAction(string createLinkActionId)
        {
            // Builds one of the 28 loop actions. On the second pass the ID is
            // "$create_generalization_link$create_class", and the descriptor group is
            // "$create_generalization_link". The descriptor sets only Text and ToolbarImage, with
            // no description.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 135);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_class", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_class16", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_class",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            // The link tool ID goes to BaseCreateCodeElementAction as its third argument, next to
            // the rc:Class kind.
            return new BaseCreateCodeElementAction(i, "rc:Class", createLinkActionId);
        }

        /// <summary>
        /// create the action to add a class from the toolbox
        /// </summary>
        /// <returns>the add class action from the toolbox</returns>
        private IAction CreateClassFromToolboxAction()
        {
            // The palette descriptor fills both ToolboxText and Text from the key
            // tb_text_create_class, so the two text slots hold one string. The description key is
            // the same one the menu factory uses.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 15);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "tb_class16", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_class", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "tb_text_create_class", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_class", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_class_toolbox",
                ActionKind.Other, toolboxUI);
            // Enabled for the palette and for MouseReleased. The _toolbox suffix keeps the ID
            // distinct from "$create_class", although both return BaseCreateCodeElementAction for
            // rc:Class with identical subjects and diagrams.
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
			i.Subjects.Add( "rc:Union" );
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");

            return new BaseCreateCodeElementAction(i, "rc:Class");
        }

        /// <summary>
        /// create the action to add an interface
        /// </summary>
        /// <returns>the add interface action</returns>
        private IAction CreateAddInterfaceAction()
        {
            // The chord adds Shift to the class chord: Keys.Control | Keys.Shift | Keys.L =
            // 0x20000 | 0x10000 | 0x4C = 0x3004C, which is 196684. CreateInsertInterfaceAction
            // reuses this chord under the insert group.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 140, (int)(Keys.Control | Keys.Shift | Keys.L));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_interface", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_interface", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_interface", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_interface",
                ActionKind.Other, contextMenuUI);
            // Unlike the class factory, no Diagrams are added and rc:Union is not a subject.
            // Language is set to "csharp" on the initializer.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Language = "csharp";

            return new BaseCreateCodeElementAction(i, "rc:Interface");
        }

        /// <summary>
        /// create the action to add an interface with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add interface with creating a link action</returns>
        private IAction CreateInterfaceWithLinkAction(string createLinkActionId)
        {
            // The descriptor sets only Text and ToolbarImage. The language on this with-link
            // initializer is "delphi", while the menu factory above uses "csharp".
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 140);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_interface", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_interface", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_interface",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Language = "delphi";
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");

            return new BaseCreateCodeElementAction(i, "rc:Interface", createLinkActionId);
        }

        /// <summary>
        /// create the action to add an interface from the toolbox
        /// </summary>
        /// <returns>the add interface action from the toolbox</returns>
        private IAction CreateInterfaceFromToolboxAction()
        {
            // The palette descriptor fills ToolboxImage, ToolboxText, Text and Description, with
            // both text slots reading tb_text_create_interface.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 20);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "t_interface", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_interface", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "tb_text_create_interface", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_interface", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_interface_toolbox",
                ActionKind.Other, toolboxUI);
            // The subject list matches the menu interface factory's list, and Diagrams are also
            // added. The language assigned below is "delphi".
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Language = "delphi";

            return new BaseCreateCodeElementAction(i, "rc:Interface");
        }

        /// <summary>
        /// create the action to add an Association Class
        /// </summary>
        /// <returns>the add AssociationClass action</returns>
        private IAction CreateAddAssociationClassAction()
        {
            // This descriptor carries only its group and integer, with no resource text or image.
            // CreateAssociationClassAction receives the initializer alone.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 142);
            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(
                "$create_sc_association_class", ActionKind.Other, contextMenuUI);

            // Use areas are added here as MainMenu then ContextMenu. The subjects are the same as
            // for the class factory, including rc:Union and both diagrams.
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("rc:Union");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            return new CreateAssociationClassAction(i);
        }

        /// <summary>
        /// create the action to add an Association Class with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add AssociationClass with creating a link action</returns>
        private IAction CreateAssociationClassWithLinkAction(string createLinkActionId)
        {
            // On the fourth loop pass the ID becomes
            // "$create_sc_association_end_link$create_sc_association_class". The link tool ID is
            // passed to CreateAssociationClassAction as a second argument instead of an
            // element-kind string.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 142);
            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(
                createLinkActionId + "$create_sc_association_class", ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            return new CreateAssociationClassAction(i, createLinkActionId);
        }

        /// <summary>
        /// create the action to add an Association Class from the toolbox
        /// </summary>
        /// <returns>the add AssociationClass action from the toolbox</returns>
        private IAction CreateAssociationClassFromToolboxAction()
        {
            // ToolboxText and Text both read the resource key RegistrationClass.ASSOCIATION_CLASS.
            // No description is set, unlike the other palette factories.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 28);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "tb_association_class", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "RegistrationClass.ASSOCIATION_CLASS", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "RegistrationClass.ASSOCIATION_CLASS", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(
                "$create_sc_association_class_toolbox", ActionKind.Other, toolboxUI);
            // Use areas, diagrams and subjects are identical to CreateAddAssociationClassAction.
            // The ID and descriptor are what distinguish the palette entry from the menu entry.
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("rc:Union");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");

            return new CreateAssociationClassAction(i);
        }

        /// <summary>
        /// create the action to add an Association End link
        /// </summary>
        /// <returns>the add Association End link action</returns>
        private IAction CreateAddAssociationEndLinkAction()
        {
            // Only the TOOL_TIP slot is filled, using menu_text_create_association_end_link, the
            // key RegisterActionGroups uses for the group of the same ID. ActionKind.Link is used
            // here, while the element-creating factories in this class use ActionKind.Other.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 42);
            toolboxUI.SetUIResourceText(ActionUIResource.TOOL_TIP, "menu_text_create_association_end_link", ActionExtensionProvider.ResProvider);
            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(
                "$create_sc_association_end_link", ActionKind.Link, toolboxUI);
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");

            // BaseCreateLinkAction produces the rc:association_end kind. That kind also appears in
            // the delete, hide, rename, arrange-links and link-point subject arrays below.
            return new BaseCreateLinkAction(i, "rc:association_end");
        }

        /// <summary>
        /// create the action to add a Structure
        /// </summary>
        /// <returns>the add Structure action</returns>
        private IAction CreateAddStructAction()
        {
            // The menu struct factory returns CreateStructAction rather than
            // BaseCreateCodeElementAction. Its subjects include rc:Union, and Diagrams is added
            // after Subjects.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 145);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_struct", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_structure", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_struct", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_struct",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("rc:Union");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            // CreateStructAction receives only the initializer, so no struct kind string is passed
            // here.
            return new CreateStructAction(i);
        }

        /// <summary>
        /// create the action to add a structure with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add structure with creating a link action</returns>
        private IAction CreateStructWithLinkAction(string createLinkActionId)
        {
            // The with-link version returns BaseCreateCodeElementAction with the rc:Struct kind
            // and the link tool ID, unlike the menu and palette factories, which return
            // CreateStructAction. On the first pass its ID,
            // "$create_association_link$create_struct", is the one RegisterActionInfos binds to
            // diagrm_ids with "delphi".
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId , 145);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_struct", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_structure", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_struct",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            return new BaseCreateCodeElementAction(i, "rc:Struct", createLinkActionId);
        }

        /// <summary>
        /// create the action to add a structure from the toolbox
        /// </summary>
        /// <returns>the add structure action from the toolbox</returns>
        private IAction CreateStructFromToolboxAction()
        {
            // The palette descriptor fills the four toolbox and text slots from the struct
            // resource keys, with Text and ToolboxText sharing tb_text_create_struct.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 21);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "t_structure", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_struct", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "tb_text_create_struct", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_struct", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_struct_toolbox",
                ActionKind.Other, toolboxUI);
            // The subjects and diagrams are the same as in CreateAddStructAction, and both
            // factories return CreateStructAction from the initializer alone.
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("rc:Union");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");

            return new CreateStructAction(i);
        }

        /// <summary>
        /// create the action to add an enumeration
        /// </summary>
        /// <returns>the add enumeration action</returns>
        private IAction CreateAddEnumAction()
        {
            // The enum descriptor is in the create_new group and has no keyboard chord, like the
            // struct descriptor.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 150);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_enum", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_enum", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_enum", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_enum",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
			i.Subjects.Add( "rc:Union" );
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");

            // CreateEnumAction receives both the enum kind and the enum value kind. rc:EnumValue
            // is also the kind created by CreateAddEnumValueAction and by the insert-enum-value
            // action.
            return new CreateEnumAction(i, "rc:Enum", "rc:EnumValue");
        }

        /// <summary>
        /// create the action to add an enumeration with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add enumeration with creating a link action</returns>
        private IAction CreateEnumWithLinkAction(string createLinkActionId)
        {
            // The with-link enum factory sets no Language, unlike the interface, typedef and
            // delegate with-link factories.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 150);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_enum", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_enum", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_enum",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            // This returns BaseCreateCodeElementAction with only rc:Enum and the link tool ID.
            // Unlike the menu and palette versions, it does not pass the rc:EnumValue kind.
            return new BaseCreateCodeElementAction(i, "rc:Enum", createLinkActionId);
        }

        /// <summary>
        /// create the action to add an enumeration from the toolbox
        /// </summary>
        /// <returns>the add enumeration action from the toolbox</returns>
        private IAction CreateEnumFromToolboxAction()
        {
            // The palette descriptor uses the same image key as the menu descriptor, with
            // tb_text_create_enum for both text slots.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 23);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "t_enum", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_enum", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "tb_text_create_enum", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_enum", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_enum_toolbox",
                ActionKind.Other, toolboxUI);
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
			i.Subjects.Add( "rc:Union" );
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");

            // This returns the same CreateEnumAction construction as the menu factory. The subject
            // lists of the two are identical.
            return new CreateEnumAction(i, "rc:Enum", "rc:EnumValue");
        }

        /// <summary>
        /// create the action to add an Typedef
        /// </summary>
        /// <returns>the add typedef action</returns>
        private IAction CreateAddTypedefAction()
        {
            // The typedef menu descriptor is in the create_new group. The initializer gets
            // Diagrams but no Subjects.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 156);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_typedef", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_typedef", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_typedef", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_typedef",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");

            // The second descriptor, in the "$create" group, fills Text and ToolbarImage rather
            // than the toolbox slots. It is attached to MouseReleased, not to
            // DiagramElementsPalette.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 156);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "text_create_typedef", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_typedef", ActionExtensionProvider.ResProvider);
            i.SetUIDescriptor(ActionUseArea.MouseReleased, toolboxUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            return new BaseCreateCodeElementAction(i, "rc:Typedef");
        }

        /// <summary>
        /// create the action to add an Typedef with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add typedef with creating a link action</returns>
        private IAction CreateTypedefWithLinkAction(string createLinkActionId)
        {
            // The with-link typedef action is built like the class version but with Language
            // "delphi". On the third pass its ID is "$create_dependency_link$create_typedef".
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId, 156);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_typedef", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_typedef", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_typedef",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Language = "delphi";
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            return new BaseCreateCodeElementAction(i, "rc:Typedef", createLinkActionId);
        }

        /// <summary>
        /// create the action to add an function delegate
        /// </summary>
        /// <returns>the add function delegate action</returns>
        private IAction CreateAddFunctionDelegateAction()
        {
            // The function-delegate action follows the typedef pattern: a create_new menu
            // descriptor plus a "$create" descriptor attached to MouseReleased. It adds neither
            // Subjects nor Diagrams.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 161);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_delegate_as_function", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_delegate", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_delegate_as_function", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_delegate_as_function",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);

            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 161);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "text_create_delegate_as_function", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_delegate", ActionExtensionProvider.ResProvider);
            i.SetUIDescriptor(ActionUseArea.MouseReleased, toolboxUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            // CreateFunctionDelegateAction receives only the initializer. Its ID
            // "$create_delegate_as_function" does not appear among the loop-built IDs.
            return new CreateFunctionDelegateAction(i);
        }

        /// <summary>
        /// create the action to add a procedure delegate
        /// </summary>
        /// <returns>the add procedure delegate action</returns>
        private IAction CreateAddProcDelegateAction()
        {
            // The procedure-delegate menu descriptor uses the integer 160, one below the function
            // delegate's 161. The two factories share the t_delegate image key.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 160);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_delegate", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_delegate", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_delegate", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_delegate",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Language = "csharp";
            // CreateDelegateAction is given only the initializer here. The with-link factory below
            // uses a three-argument form with "rc:Delegate".
            return new CreateDelegateAction(i);
        }

        /// <summary>
        /// create the action to add a procedure delegate with creating a link
        /// </summary>
        /// <param name="createLinkActionId">the id of the link</param>
        /// <returns>the add procedure delegate action</returns>
        private IAction CreateDelegateWithLinkAction(string createLinkActionId)
        {
            // On the first pass this builds "$create_association_link$create_delegate". Its
            // descriptor is in the link tool's group, with text and image only.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor(createLinkActionId , 160);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_delegate", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_delegate", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer(createLinkActionId + "$create_delegate",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Language = "delphi";
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            // CreateDelegateAction receives the rc:Delegate kind and the link tool ID, the same
            // argument layout BaseCreateCodeElementAction uses in the other with-link factories.
            return new CreateDelegateAction(i, "rc:Delegate", createLinkActionId);
        }

        /// <summary>
        /// create the action to add a procedure delegate from the toolbox
        /// </summary>
        /// <returns>the add procedure delegate action from the toolbox</returns>
        private IAction CreateProcDelegateFromToolboxAction()
        {
            // The palette descriptor for the procedure delegate fills ToolboxText and Text from
            // tb_text_create_delegate and reuses the menu description key.
            ActionUIDescriptor toolboxUI = new ActionUIDescriptor("$create", 29);
            toolboxUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "t_delegate", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.ToolboxText, "tb_text_create_delegate", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Text, "tb_text_create_delegate", ActionExtensionProvider.ResProvider);
            toolboxUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_delegate", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_delegate_toolbox",
                ActionKind.Other, toolboxUI);
            i.UseAreas.Add(ActionUseArea.DiagramElementsPalette);
            i.UseAreas.Add(ActionUseArea.MouseReleased);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("Class Diagram");
            i.Subjects.Add("Package Diagram");
            i.Diagrams.Add("Class Diagram");
            i.Diagrams.Add("Package Diagram");
            i.Language = "csharp";
            i.Language = "delphi";
            return new CreateDelegateAction(i);
        }

        /// <summary>
        /// create the add operation action
        /// </summary>
        /// <returns>the add operation action</returns>
        private IAction CreateAddOperationAction()
        {
            // Ctrl+M is 0x20000 | 0x4D = 0x2004D, which is 131149. The insert-operation descriptor
            // in CreateInsertOperationAction carries the same chord.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 115, (int)(Keys.Control | Keys.M));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_operation", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_operation", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_operation",
                ActionKind.Other, contextMenuUI);
            // The operation subjects are the class, association class, interface and struct kinds.
            // Interface is included here but not in the attribute factory.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:Struct");

            // CreateOperationAction receives only the initializer, with no kind string.
            return new CreateOperationAction(i);
        }

        /// <summary>
        /// create the add constructor action
        /// </summary>
        /// <returns>the add constructor action</returns>
        private IAction CreateAddConstructorAction()
        {
            // The constructor and static constructor descriptors share the integer 117 and all
            // three resource keys. Only the ID and the returned action class tell the two apart.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 117);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_constructor", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_constructor", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_constructor",
                ActionKind.Other, contextMenuUI);
            // The constructor subjects are class, association class and struct. Interface is not
            // included, unlike for operations.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            return new AddConstructorAction(i);
        }

        /// <summary>
        /// create the add static constructor action
        /// </summary>
        /// <returns>the add static constructor action</returns>
        private IAction CreateAddStaticConstructorAction()
        {
            // The static constructor descriptor duplicates the constructor one. Its initializer
            // adds no Subjects or Diagrams.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 117);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_constructor", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_constructor", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_static_constructor",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            return new AddStaticConstructorAction(i);
        }

        /// <summary>
        /// create the add destructor action
        /// </summary>
        /// <returns>the add destructor action</returns>
        private IAction CreateAddDestructorAction()
        {
            // The destructor descriptor reuses the tb_operation16 image key with its own text and
            // description keys, and its initializer adds no Subjects.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 118);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_destructor", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_destructor", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_destructor",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            return new AddDestructorAction(i);
        }

        /// <summary>
        /// create the add attribute action
        /// </summary>
        /// <returns>the add attribute action</returns>
        private IAction CreateAddAttributeAction()
        {
            // Ctrl+W is 0x20000 | 0x57 = 0x20057, which is 131159. CreateInsertAttributeAction
            // reuses this chord under the insert group.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 110, (int)(Keys.Control | Keys.W));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_attribute", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_attribute16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_attribute", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_attribute",
                ActionKind.Other, contextMenuUI);
            // The attribute subjects are class, association class and struct, with Language
            // "csharp". BaseCreateCodeElementAction creates rc:Attribute.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Struct");
            i.Language = "csharp";
            return new BaseCreateCodeElementAction(i, "rc:Attribute");
        }

        /// <summary>
        /// creates the "Add Enum Value" action
        /// </summary>
        /// <returns>the "Add Enum Value" action</returns>
        private IAction CreateAddEnumValueAction()
        {
            // The enum value descriptor has no keyboard chord.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 111);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_enumvalue", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_enumitem", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_enumvalue", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_enumvalue",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            // rc:Enum is the only subject, so this create action is bound to enums alone.
            i.Subjects.Add("rc:Enum");

            return new BaseCreateCodeElementAction(i, "rc:EnumValue");
        }

        /// <summary>
        /// create the add property action
        /// </summary>
        /// <returns>the add property action</returns>
        private IAction CreateAddPropertyAction()
        {
            // Ctrl+R is 0x20000 | 0x52 = 0x20052, which is 131154, shared with
            // CreateInsertPropertyAction.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 120, (int)(Keys.Control | Keys.R));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_property", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_property16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_property", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_property",
                ActionKind.Other, contextMenuUI);
            // No Subjects or Language are added for the property action.
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);

            return new BaseCreateCodeElementAction(i, "rc:Property");
        }

        /// <summary>
        /// create the add indexer action
        /// </summary>
        /// <returns>the add indexer action</returns>
        private IAction CreateAddIndexerAction()
        {
            // The indexer descriptor uses the tb_indexer16 image key, which the insert-indexer
            // descriptor also uses.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 125);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_indexer", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_indexer16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_indexer", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_indexer",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            // The indexer subjects include rc:Interface, with Language "csharp", the same pairing
            // CreateAddEventAction uses.
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:Struct");
            i.Language = "csharp";
            return new BaseCreateCodeElementAction(i, "rc:Indexer");
        }

        /// <summary>
        /// create the add event action
        /// </summary>
        /// <returns>the add event action</returns>
        private IAction CreateAddEventAction()
        {
            // The event descriptor and the insert-event descriptor share the t_event image key and
            // the description key.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 130);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_event", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_event", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_event", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_event",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:Struct");
            i.Language = "csharp";
            return new BaseCreateCodeElementAction(i, "rc:Event");
        }

        /// <summary>
        /// create the action to add a class diagram
        /// </summary>
        /// <returns>the add class diagram action</returns>
        private IAction CreateClassDiagramAction()
        {
            // This one descriptor fills ToolbarImage, ToolboxImage and LargeToolboxImage (the 16-
            // and 32-pixel keys), along with Text, LargeToolboxText and Description. The
            // descriptor is in the "$diagram.basic.create_other_diagram" group.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 50);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_class_diagram", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "class_diagram16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolboxImage, "class_diagram16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.LargeToolboxImage, "class_diagram32", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.LargeToolboxText, "label_create_class_diagram", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_add_class_diagram", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_class_diagram",
                ActionKind.Other, contextMenuUI);
            // Enabled in the Model area as well as both menus. Its subjects are rc:Namespace,
            // Package Diagram and Project, and Class Diagram is not among them.
            i.UseAreas.Add(ActionUseArea.Model);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Namespace");
            i.Subjects.Add("Package Diagram");
            i.Subjects.Add("Project");
	        // CreateUmlDiagramAction receives the diagram type name "Class Diagram", which matches
	        // the first name given to the base constructor, together with "uml15" and false.
	        return new CreateUmlDiagramAction(i, "Class Diagram", "uml15", false);
        }

        /// <summary>
        /// create the goto declaration action
        /// </summary>
        /// <returns>the goto declaration action</returns>
        private IAction CreateGotoDeclarationAction()
        {
            // Uses the two-argument ActionInitializer, so no ActionKind is passed. Its ID is
            // "$open_source". The subjects are the enum and delegate kinds plus the member kinds,
            // while the class, association class, interface and struct kinds are the subjects of
            // the Multi and Single factories below.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$source_navigation", 2);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_goto_declaration", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_goto_declaration", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$open_source", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Enum");
            i.Subjects.Add("rc:Delegate");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:EnumValue");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Property");

            // GotoDeclarationAction is also returned by CreateOpenSourceActionDefault, with a
            // different ID and subject list.
            return new GotoDeclarationAction(i);
        }

        /// <summary>
        /// create the go to definition action
        /// </summary>
        /// <returns>the the goto definition action</returns>
        private IAction CreateGotoDefinitionAction()
        {
            // The descriptor group and integer are the same as for goto declaration, with
            // definition-specific text and image keys.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$source_navigation", 2);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_goto_definition", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_goto_definition", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$goto_definition", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            // Besides both menus, the Hyperlink area is enabled. The eleven subjects are the same
            // as in CreateGotoDeclarationAction.
            i.UseAreas.Add(ActionUseArea.Hyperlink);
            i.Subjects.Add("rc:Enum");
            i.Subjects.Add("rc:Delegate");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:EnumValue");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Property");

            return new GotoDefinitionAction(i);
        }

        /// <summary>
        /// create the goto declaration action multi
        /// </summary>
        /// <returns>the goto declaration action multi</returns>
        private IAction CreateGotoDeclarationActionMulti()
        {
            // This descriptor is in the "$go_to_declaration" group rather than
            // "$source_navigation", while sharing text and image keys with the other declaration
            // descriptors.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$go_to_declaration", 2);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_goto_declaration", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_goto_declaration", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$goto_declaration", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            // The type-level subjects are class, association class, interface and struct, matching
            // CreateGotoDeclarationActionSingle.
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:Struct");

            return new GotoDeclarationActionMulti(i);
        }

        /// <summary>
        /// create the goto declaration action single
        /// </summary>
        /// <returns>the goto declaration action single</returns>
        private IAction CreateGotoDeclarationActionSingle()
        {
            // The Single variant differs from Multi in its "$source_navigation" group, its ID
            // "$goto_declaration_single" and the action class it returns.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$source_navigation", 2);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_goto_declaration", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_goto_declaration", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$goto_declaration_single", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:Struct");

            return new GotoDeclarationActionSingle(i);
        }
        /// <summary>
        /// Builds the hyperlink-only action "$goto_definition_default", whose descriptor has no
        /// text or image. Its 16 subjects are the union of the member-level list from
        /// CreateGotoDeclarationAction and the type-level list from the Multi and Single factories,
        /// plus rc:DispInterface. It returns GotoDeclarationAction.
        /// </summary>
        private IAction CreateOpenSourceActionDefault()
        {
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$source_navigation", 2);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$goto_definition_default", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.Hyperlink);
            i.Subjects.Add("rc:Class");
            i.Subjects.Add("rc:AssociationClass");
            i.Subjects.Add("rc:Interface");
            i.Subjects.Add("rc:DispInterface");
            i.Subjects.Add("rc:Struct");
            i.Subjects.Add("rc:Enum");
            i.Subjects.Add("rc:Delegate");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:EnumValue");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Property");

            return new GotoDeclarationAction(i);
        }
        /// <summary>
        /// Builds the "$fake_edit_inplace" action. Its descriptor group is "fake action group" and
        /// its integer is 0, it is enabled only in the Hyperlink area, and it has no subjects.
        /// </summary>
        private IAction CreateFakeEditInplaceAction()
        {
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("fake action group", 0);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$fake_edit_inplace", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.Hyperlink);

            // FakeEditInplaceAction is the nested class at the end of this file. It only forwards
            // the initializer to BaseDiagramAction.
            return new FakeEditInplaceAction(i);
        }

        /// <summary>
        /// creates the "Select Class in Model View" action
        /// </summary>
        /// <returns>the "Select Class in Model View" action</returns>
        private IAction CreateSelectClassInModelViewAction()
        {
            // The descriptor is in the "$diagram.basic.object" group and sets only Text.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.object", 12);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_select_class_in_model_view", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.select_class_in_model_view", contextMenuUI);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            // "Object" is the only subject. The ActionInfo "$select_element_in_model_view"
            // registered earlier covers the 26 kinds in SUBJECTS_SELECT_IN_MODEL_VIEW.
            i.Subjects.Add("Object");

            return new SelectInModelViewAction(i);
        }

        /// <summary>
        /// create the action to insert an attribute
        /// </summary>
        /// <returns>the insert attribute action</returns>
        private IAction CreateInsertAttributeAction()
        {
            // This descriptor is in the insert group and carries the Ctrl+W chord also given to
            // $create_attribute. Its subjects are member kinds, where the create action lists
            // class-like kinds.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 15, (int)(Keys.Control | Keys.W));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_attribute", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_attribute16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_attribute", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_attribute",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Operation");
            i.Language = "delphi";
            // BaseCreateMemberAction creates rc:Attribute. The Language on this initializer is
            // "delphi", while the create-attribute factory uses "csharp".
            return new BaseCreateMemberAction(i, "rc:Attribute");
        }

        /// <summary>
        /// creates the insert operation action
        /// </summary>
        /// <returns>the insert operation action</returns>
        private IAction CreateInsertOperationAction()
        {
            // Ctrl+M matches the create-operation chord. The subjects are member kinds, and the
            // initializer sets no Language.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 10, (int)(Keys.Control | Keys.M));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_operation", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_operation", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_operation",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Indexer");

            // InsertOperationAction receives only the initializer. CreateInsertProcedureAction
            // passes an additional true to the same class.
            return new InsertOperationAction(i);
        }
        /// <summary>
        /// creates the insert constructor action
        /// </summary>
        /// <returns>the insert constructor action</returns>
        private IAction CreateInsertConstructorAction()
        {
            // The third argument is (int)Keys.Insert, which is 45 (0x2D). The constructor, event,
            // indexer and enum value insert descriptors all carry this same key value with the
            // integers 16 to 19.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 16, (int)Keys.Insert);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_constructor", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_constructor", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_constructor",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Constructor");

            // The only subject is rc:Constructor. InsertConstructorAction receives the same kind
            // string.
            return new InsertConstructorAction(i, "rc:Constructor");
        }

        /// <summary>
        /// creates the insert event action
        /// </summary>
        /// <returns>the insert event action</returns>
        private IAction CreateInsertEventAction()
        {
            // The only subject is rc:Event. CreateMemberAction receives the same kind, the pattern
            // that the indexer and enum value insert factories repeat.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 17, (int)Keys.Insert);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_event", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_event", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_event", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_event",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Event");

            return new CreateMemberAction(i, "rc:Event");
        }

        /// <summary>
        /// creates the insert indexer action
        /// </summary>
        /// <returns>the insert indexer action</returns>
        private IAction CreateInsertIndexerAction()
        {
            // The indexer insert descriptor uses integer 18 with the Insert key and the same image
            // and description keys as the create-indexer descriptor.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 18, (int)Keys.Insert);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_indexer", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_indexer16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_indexer", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_indexer",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Indexer");

            return new CreateMemberAction(i, "rc:Indexer");
        }

        /// <summary>
        /// creates the insert enum value action
        /// </summary>
        /// <returns>the insert enum value action</returns>
        private IAction CreateInsertEnumValueAction()
        {
            // The enum value insert descriptor uses its own description key,
            // action_description_add_enum_value, rather than the create key.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 19, (int)Keys.Insert);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_enum_value", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "t_enumitem", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_add_enum_value", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_enum_value",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:EnumValue");

            return new CreateMemberAction(i, "rc:EnumValue");
        }

        /// <summary>
        /// creates the insert property action
        /// </summary>
        /// <returns>the insert property action</returns>
        private IAction CreateInsertPropertyAction()
        {
            // Ctrl+R matches the create-property chord. The subjects here are eight member kinds,
            // while the create-property initializer has none.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 12, (int)(Keys.Control | Keys.R));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_property", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_property16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_property", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_property",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Indexer");

            return new CreateMemberAction(i, "rc:Property");
        }

        /// <summary>
        /// creates the insert Class action
        /// </summary>
        /// <returns>the insert Class action</returns>
        private IAction CreateInsertClassAction()
        {
            // No resource text or image is set on this descriptor. It reuses the Ctrl+L chord of
            // $create_class under the insert group.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 20, (int)(Keys.Control | Keys.L));

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_class",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Operation");

            // CreateMemberAction is given rc:Class as its kind, while its subjects are member
            // kinds.
            return new CreateMemberAction(i, "rc:Class");
        }

        /// <summary>
        /// creates the insert Interface action
        /// </summary>
        /// <returns>the insert Interface action</returns>
        private IAction CreateInsertInterfaceAction()
        {
            // Like the insert-class factory, this sets no resource text. It uses the Ctrl+Shift+L
            // chord, 0x3004C, shared with $create_interface.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 21, (int)(Keys.Control | Keys.Shift | Keys.L));

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_interface",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Indexer");
            i.Subjects.Add("rc:Operation");

            // CreateMemberAction receives rc:Interface with the same subject list as the
            // insert-class factory.
            return new CreateMemberAction(i, "rc:Interface");
        }

        /// <summary>
        /// create the add Module action
        /// </summary>
        /// <returns>the add Module action</returns>
        private IAction CreateAddModuleAction()
        {
            // The module descriptor is in the create_new group with the tb_module16 image key. Its
            // initializer adds no Subjects.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 155);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_module", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_module16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_module", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_module",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);

            // CreateModuleAction receives only the initializer, the same construction used by
            // CreateModuleInPackageAction.
            return new CreateModuleAction(i);
        }

        /// <summary>
        /// create the add Module in package action
        /// </summary>
        /// <returns>the add Module action</returns>
        private IAction CreateModuleInPackageAction()
        {
            // This descriptor is in the "$diagram.class.elements" group instead of create_new. The
            // integer and the resource keys are the same as in CreateAddModuleAction.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.class.elements", 155);
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_module", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_module16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_module", ActionExtensionProvider.ResProvider);

            // The ID "$create_module_in_package" distinguishes this action from "$create_module".
            // The use areas are the same.
            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_module_in_package",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);

            return new CreateModuleAction(i);
        }

        /// <summary>
        /// create the add Proc action
        /// </summary>
        /// <returns>the add Proc action</returns>
        private IAction CreateAddProcAction()
        {
            // Ctrl+P is 0x20000 | 0x50 = 0x20050, which is 131152, shared with the
            // insert-procedure descriptor. The action ID is "$create_subroutine".
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.create_new", 116, (int)(Keys.Control | Keys.P));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_create_procedure", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_procedure", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$create_subroutine",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);

            // CreateProcAction receives the initializer with no Subjects added.
            return new CreateProcAction(i);
        }

        /// <summary>
        /// create the insert procedure action
        /// </summary>
        /// <returns>the insert procedure action</returns>
        private IAction CreateInsertProcedureAction()
        {
            // The insert-procedure descriptor uses integer 11 in the insert group, between insert
            // operation (10) and insert property (12). It shares the procedure description key
            // with CreateAddProcAction.
            ActionUIDescriptor contextMenuUI = new ActionUIDescriptor("$diagram.basic.insert", 11, (int)(Keys.Control | Keys.P));
            contextMenuUI.SetUIResourceText(ActionUIResource.Text, "text_add_subroutine", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceImage(ActionUIResource.ToolbarImage, "tb_operation16", ActionExtensionProvider.ResProvider);
            contextMenuUI.SetUIResourceText(ActionUIResource.Description, "action_description_create_procedure", ActionExtensionProvider.ResProvider);

            AbstractAction.ActionInitializer i = new AbstractAction.ActionInitializer("$diagram.class.add_procedure",
                ActionKind.Other, contextMenuUI);
            i.UseAreas.Add(ActionUseArea.ContextMenu);
            i.UseAreas.Add(ActionUseArea.MainMenu);
            i.Subjects.Add("rc:Operation");
            i.Subjects.Add("rc:Attribute");
            i.Subjects.Add("rc:Operator");
            i.Subjects.Add("rc:Constructor");
            i.Subjects.Add("rc:Destructor");
            i.Subjects.Add("rc:Event");
            i.Subjects.Add("rc:Property");
            i.Subjects.Add("rc:Indexer");
            i.Language = "delphi";

            // The extra true passed to InsertOperationAction is the only construction difference
            // from CreateInsertOperationAction, apart from the "delphi" language and the
            // descriptor.
            return new InsertOperationAction(i, true);
        }

        /// <summary>
        /// Static initializers run in declaration order before the constructor, so an alias such as
        /// SUBJECTS_COPY must come after the array it names; placed above it, the alias would read
        /// null. An alias refers to the same array instance. SUBJECTS_CUT has 18 entries: type and
        /// member kinds plus Class Diagram.
        /// </summary>
        private static string[] SUBJECTS_CUT = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "Class Diagram" };
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        /// <summary>
        /// Ten type-level kinds and both diagrams, with no member kinds. This array also backs
        /// SUBJECTS_ADD_AS_SHORTCUT.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "Class Diagram", "Package Diagram" };
        /// <summary>
        /// At 26 entries this is the widest list: types, members, Object, both diagrams and every
        /// link kind. SUBJECTS_SELECT_IN_MODEL_VIEW, SUBJECTS_SHOW_HIDE and
        /// SUBJECTS_SHOW_ELEMENT_INFO all refer to this one instance.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "Object", "Class Diagram", "Package Diagram", "rc:association_end", "rc:sc:DependencyLink", "rc:sc:AssociationLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink", "rc:sc:AssociationClassConnectorAspect" };
        /// <summary>
        /// Arrange-links covers the type-level kinds, Object and five link kinds.
        /// </summary>
        private static string[] SUBJECTS_ARRANGE_LINKS = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "Object", "rc:sc:AssociationLink", "rc:association_end", "rc:sc:DependencyLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink" };
        /// <summary>
        /// Nine type-level kinds plus Object, shared by the alignment helper and partial layout.
        /// </summary>
        private static string[] SUBJECTS_ALIGNMENT = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "Object" };
        /// <summary>
        /// The only array that lists rc:Union. It is bound to the three hyperlink action IDs.
        /// </summary>
        private static string[] SUBJECTS_HYPERLINKS = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "rc:Union", "Object", "Class Diagram", "Package Diagram" };
        /// <summary>
        /// Paste accepts type-level containers, Project and both diagrams, but not rc:Delegate.
        /// </summary>
        private static string[] SUBJECTS_PASTE = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "Project", "Class Diagram", "Package Diagram" };
        private static string[] SUBJECTS_ADD_NEW_ITEM = new string[] { "rc:Class", "rc:Interface", "rc:Struct", "rc:Namespace", "rc:Enum", "Project", "Class Diagram", "Package Diagram" };
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
        /// <summary>
        /// Custom properties cover the types, members, Object and both diagrams, with no link
        /// kinds.
        /// </summary>
        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "Object", "Class Diagram", "Package Diagram" };
        /// <summary>
        /// Constraints omit namespaces and diagrams and include rc:Module.
        /// </summary>
        private static string[] SUBJECTS_EDIT_CONSTRAINTS = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "rc:Module" };
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
        /// <summary>
        /// Equal to SUBJECTS_DELETE without the two diagram names, so the 24 entries cover elements
        /// and links only.
        /// </summary>
        private static string[] SUBJECTS_HIDE = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "Object", "rc:sc:AssociationLink", "rc:association_end", "rc:sc:DependencyLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink", "rc:sc:AssociationClassConnectorAspect" };
        /// <summary>
        /// The six link kinds on which link points can be deleted, including the association-class
        /// connector aspect.
        /// </summary>
        private static string[] DELETE_LINK_POINT_SUBJECTS = new string[] { "rc:sc:AssociationLink", "rc:association_end", "rc:sc:DependencyLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink", "rc:sc:AssociationClassConnectorAspect" };
        /// <summary>
        /// Opening a diagram applies to the two diagram kinds and to namespaces.
        /// </summary>
        private static string[] SUBJECTS_OPEN_DIAGRAM = new string[] { "Class Diagram", "Package Diagram", "rc:Namespace" };
        private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        /// <summary>
        /// The same 23 kinds as SUBJECTS_DELETE without the diagrams and the association-class
        /// connector aspect.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Namespace", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Operator", "rc:Constructor", "rc:Destructor", "Object", "rc:association_end", "rc:sc:AssociationLink", "rc:sc:GeneralizationLink", "rc:sc:DependencyLink", "rc:sc:ImplementationLink" };
        /// <summary>
        /// Link kinds only, plus DesignPatternLink, which appears in only one other list here,
        /// SUBJECTS_RENAME.
        /// </summary>
        private static string[] SUBJECTS_SHOW_LINK_DESTINATION_ON_DIAGRAM = new string[] { "rc:association_end", "rc:sc:AssociationLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink", "rc:sc:DependencyLink", "DesignPatternLink" };
        /// <summary>
        /// The rename list mixes types, members, Object and link kinds, including
        /// DesignPatternLink.
        /// </summary>
        private static string[] SUBJECTS_RENAME = new string[] { "rc:Class", "rc:AssociationClass", "rc:AssociationClassLinkAspect", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Indexer", "rc:Event", "rc:EnumValue", "rc:Namespace", "rc:Attribute", "rc:Property", "rc:Operation", "rc:Constructor", "rc:Destructor", "Object", "rc:association_end", "rc:sc:AssociationLink", "rc:sc:GeneralizationLink", "rc:sc:ImplementationLink", "rc:sc:DependencyLink", "DesignPatternLink" };
        /// <summary>
        /// Generalization applies to class-like kinds and rc:Typedef, but not to enums or
        /// delegates.
        /// </summary>
        private static string[] SUBJECTS_GENERALIZATION_LINK = new string[] { "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct", "rc:Typedef" };
        /// <summary>
        /// The association link list adds enum and delegate to the generalization list and is
        /// shared by the association end link entry.
        /// </summary>
        private static string[] SUBJECTS_ASSOCIATION_LINK = new string[] { "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Typedef" };
        /// <summary>
        /// The dependency link list further adds namespace and Object.
        /// </summary>
        private static string[] SUBJECTS_DEPENDENCY_LINK = new string[] { "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Namespace", "Object", "rc:Typedef" };
        /// <summary>
        /// The note link list adds Note and Image Node to the dependency list and also serves the
        /// image link.
        /// </summary>
        private static string[] SUBJECTS_NOTE_LINK = new string[] { "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct", "rc:Enum", "rc:Delegate", "rc:Namespace", "Object", "rc:Typedef", "Note", "Image Node" };
        /// <summary>
        /// The four link tool IDs drive the loop in RegisterActions. Each one becomes a descriptor
        /// group and an ID prefix for seven actions, and the last one matches the group registered
        /// in RegisterActionGroups.
        /// </summary>
        private static string[] LINK_TOOL_GROUPS = new string[] { "$create_association_link", "$create_generalization_link", "$create_dependency_link", "$create_sc_association_end_link" };
        /// <summary>
        /// Six type-level kinds shared by the per-element expand, collapse and brief-view entries.
        /// </summary>
        private static string[] EXPAND_COLLAPSE_SUBJECTS = new string[] { "rc:Namespace", "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct", "rc:Enum" };
        /// <summary>
        /// Four class-like kinds shared by the two add-external-parent entries.
        /// </summary>
        private static string[] ADD_EXTERNAL_PARENT_SUBJECTS = new string[] { "rc:Class", "rc:AssociationClass", "rc:Interface", "rc:Struct" };

        /// <summary>
        /// placeholder action used for in-place editing from hyperlinks
        /// </summary>
        private class FakeEditInplaceAction : BaseDiagramAction
        {
            /// <summary>
            /// Passes the initializer straight to BaseDiagramAction and overrides nothing, so every
            /// behavior of the $fake_edit_inplace action comes from that base class.
            /// </summary>
            public FakeEditInplaceAction(AbstractAction.ActionInitializer i) : base(i)
            {
            }
        }
    }
}
