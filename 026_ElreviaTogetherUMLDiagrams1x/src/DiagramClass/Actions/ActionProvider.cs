/*
 * Registers the class-diagram extension's action groups, concrete actions and action infos with
 * its base provider. The constructor passes the two diagram types Design_Class and Design_Package
 * to the base, then calls three registration steps in a fixed order. Each factory method fills an
 * ActionUIDescriptor (menu group, position and resource texts) and an
 * AbstractAction.ActionInitializer (action id, kind, use areas, diagram types, subject element
 * types), then wraps them in a concrete action class. RegisterActionInfos attaches generic
 * "$"-prefixed action ids to element types, mostly through the shared static subject arrays.
 * Actions that create a node together with a link are keyed by a link id followed by a node action
 * id.
 */
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using static Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions.ClassDiagramConstants;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    /// <summary>
    /// Holds no instance fields of its own. Everything it builds is handed to the base class
    /// through AddActionGroup, AddAction and AddActionInfo during construction.
    /// </summary>
    class ActionProvider : BaseActionExtensionProvider
    {
        #region Constructors

        /// <summary>
        /// The base receives a new two-element array of diagram types plus the caller's group
        /// string, before any registration runs.
        /// </summary>
        public ActionProvider(string group) : base(new [] { Design_Class, Design_Package }, group)
        {
            // Groups go in first because factories called from RegisterActions name
            // "$diagram.design_class.elements" and GroupCreateAssociationEndLink as their
            // descriptor groups.
            RegisterActionGroups();
            RegisterActions();
            // Infos come last. They refer to ids such as ActionCreatePackage and
            // GroupCreateAssociationEndLink that the first two steps already set up.
            RegisterActionInfos();
        }

        #endregion

        #region RegisterActions

        /// <summary>
        /// Element type names on which cut is offered. These are members and containers plus
        /// Design_Class, but no link types and no Design_Package. The static arrays are plain
        /// mutable fields, and several fields below point at the same instance.
        /// </summary>
        private static string[] SUBJECTS_CUT = new[]
        {
            Namespace, Class, Interface, Attribute,
            Operation, Constructor, AssociationClassLinkAspect,
            AssociationClass, Constraint, Design_Class
        };

        /// <summary>
        /// Refers to the very same array as SUBJECTS_CUT, so changing an element through either
        /// field changes both. Static field initializers run in textual order, so an alias like
        /// this must stay below its source field, or it would capture null.
        /// </summary>
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;

        /// <summary>
        /// Paste targets are only elements that can contain others. Attribute, Operation,
        /// Constructor and Constraint are left out, while Design_Package, which cut lacks, is
        /// included.
        /// </summary>
        private static string[] SUBJECTS_PASTE = new[]
        {
            Namespace, Class, Interface, AssociationClassLinkAspect,
            AssociationClass, Design_Class, Design_Package
        };

        /// <summary>
        /// Unlike delete, this list holds no member types (Attribute, Operation, Constructor) and
        /// no link types.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new[]
        {
            Namespace, Class, Interface,
            AssociationClassLinkAspect, AssociationClass, Constraint,
            Design_Class, Design_Package
        };

        /// <summary>
        /// The widest list, covering members, both association-class aspects, constraints, every
        /// link type named here and both diagram types. Four later fields alias this exact
        /// instance.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new[]
        {
            Namespace, Class, Interface, Attribute, Operation,
            Constructor, AssociationClassLinkAspect, AssociationClassConnectorAspect,
            AssociationClass, Constraint, ConstraintLink, AssociationEndLink,
            Design_Class, Design_Package, AssociationLink, GeneralizationLink, ImplementationLink
        };

        /// <summary>
        /// Node-shaped elements only. The array goes to RegisterAlignmentActions, and
        /// SUBJECTS_PARTIAL_LAYOUT shares it.
        /// </summary>
        private static string[] SUBJECTS_ALIGNMENT = { Namespace, Class, Interface, AssociationClass, AssociationClassLinkAspect, Constraint };

        #region SUBJECT_WITH_LINKS

        /// <summary>
        /// Nodes plus every link type named in this file except DependencyLink, and no Design_*
        /// entries, because link arrangement starts from elements or links on the diagram.
        /// </summary>
        private static string[] SUBJECTS_ARRANGE_LINKS = new[]
        {
            Namespace, Class, Interface, AssociationClass, Constraint,
            ConstraintLink, AssociationEndLink, AssociationLink,
            GeneralizationLink, ImplementationLink
        };

        #endregion

        /// <summary>
        /// Same instance as SUBJECTS_ALIGNMENT, used for "$do_partial_layout".
        /// </summary>
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

        /// <summary>
        /// Same instance as SUBJECTS_DELETE_FROM_VIEW. RegisterActionInfos uses it for both
        /// "$add_as_shortcut" and "$navigate_to_element".
        /// </summary>
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;

        /// <summary>
        /// Shares the SUBJECTS_DELETE instance.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;

        /// <summary>
        /// Classifiers and their members. Namespace and the diagram types are absent, so
        /// "$edit_constraints" is not offered on packages.
        /// </summary>
        private static string[] SUBJECTS_EDIT_CONSTRAINTS = new[]
        {
            Class, Interface, AssociationClass, Attribute, Operation,
            Constructor
        };

        /// <summary>
        /// The only list here that contains Port20. It has no Design_Class or Design_Package, so
        /// hiding applies to elements and links, not to the diagram.
        /// </summary>
        private static string[] SUBJECTS_HIDE = new[]
        {
            Namespace, Class, Interface, Attribute, Operation, Constructor,
            Port20, AssociationClassLinkAspect, AssociationClassConnectorAspect,
            AssociationClass, Constraint, ConstraintLink, AssociationEndLink,
            AssociationLink, GeneralizationLink, ImplementationLink
        };

        /// <summary>
        /// These three fields, like SUBJECTS_SHOW_HIDE below, all point at the SUBJECTS_DELETE
        /// array.
        /// </summary>
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

        /// <summary>
        /// "Project" is written as a string literal rather than a ClassDiagramConstants name, as it
        /// is in several factory methods below.
        /// </summary>
        private static string[] SUBJECTS_OPEN_DIAGRAM = new[]
        {
            Design_Class, Design_Package, Namespace, "Project"
        };

        private static string[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;

        /// <summary>
        /// Same instance as SUBJECTS_HIDE, so Port20 can also be shown on the diagram.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;

        /// <summary>
        /// Constraint is not in this list. Constraints get their own rename action from
        /// CreateRenameConstraintAction, whose subject is Constraint. DependencyLink and the
        /// literal "DesignPatternLink" appear here and in the link-destination list, but not in
        /// SUBJECTS_DELETE.
        /// </summary>
        private static string[] SUBJECTS_RENAME = new[]
        {
            Namespace, Class, Interface, Attribute, Operation,
            Constructor, AssociationClassLinkAspect, AssociationClass,
            AssociationEndLink, AssociationLink, GeneralizationLink,
            ImplementationLink, DependencyLink, "DesignPatternLink"
        };

        /// <summary>
        /// Used for "$optimize_selected_size". Unlike the expand/collapse list, it includes
        /// AssociationClassLinkAspect.
        /// </summary>
        private static string[] OPTIMIZE_SIZE_SUBJECTS = new[]
        {
            Namespace, Class, Interface, AssociationClass, AssociationClassLinkAspect
        };

        /// <summary>
        /// Shared by "$expand_element", "$collapse_element" and "$brief_view".
        /// </summary>
        private static string[] EXPAND_COLLAPSE_SUBJECTS = new[]
        {
            Namespace, Class, Interface, AssociationClass
        };

        /// <summary>
        /// Used for "$do_route_sel_links", which routes links attached to the selected nodes.
        /// </summary>
        private static string[] ROUTE_SEL_LINKS_SUBJECTS = new[]
        {
            Namespace, Class, Interface, AssociationClass, AssociationClassLinkAspect
        };

        /// <summary>
        /// The single subject of "$do_route_link".
        /// </summary>
        private static string[] ROUTE_LINK_SUBJECTS = new[]
        {
            AssociationClassConnectorAspect
        };

        /// <summary>
        /// Link types only, used for "$show_link_destination_on_diagram".
        /// </summary>
        private static string[] SUBJECTS_SHOW_LINK_DESTINATION_ON_DIAGRAM = new[]
        {
            AssociationEndLink, AssociationLink, GeneralizationLink,
            ImplementationLink, DependencyLink, "DesignPatternLink"
        };

        /// <summary>
        /// Shared by the three hyperlink infos. It includes both diagram types, but no link types.
        /// </summary>
        private static string[] SUBJECTS_HYPERLINKS = new[]
        {
            Namespace, Class, Interface, Attribute, Operation,
            Constructor, AssociationClassLinkAspect, AssociationClass,
            Constraint, Design_Class, Design_Package
        };

        /// <summary>
        /// For each id here, RegisterActions builds a class, an interface and an association-class
        /// action, which gives 4 × 3 = 12 actions. GroupCreateAssociationEndLink is also registered
        /// as a menu group in RegisterActionGroups, so its three actions have a group to live in.
        /// </summary>
        private static string[] LINK_TOOL_GROUPS =
        {
            GroupCreateAssociationLink,
            GroupCreateGeneralizationLink,
            GroupCreateDependencyLink,
            GroupCreateAssociationEndLink
        };

        /// <summary>
        /// Same contents as SUBJECTS_ASSOCIATION_LINK, but a separate array, so editing one leaves
        /// the other unchanged.
        /// </summary>
        private static string[] SUBJECTS_GENERALIZATION_LINK = new[]
        {
            Class, AssociationClass, Interface
        };

        /// <summary>
        /// Also used for the GroupCreateAssociationEndLink info, so association ends start from the
        /// same three classifier types.
        /// </summary>
        private static string[] SUBJECTS_ASSOCIATION_LINK = new[]
        {
            Class, AssociationClass, Interface
        };

        /// <summary>
        /// Adds Namespace and Object to the classifiers, since a dependency may start from a
        /// package or an object.
        /// </summary>
        private static string[] SUBJECTS_DEPENDENCY_LINK = new[]
        {
            Class, AssociationClass, Interface, Namespace, Object
        };

        /// <summary>
        /// The widest link-source list. It adds Note and ImageNode, and "$create_note_link" and
        /// "$create_image_link" both use it.
        /// </summary>
        private static string[] SUBJECTS_NOTE_LINK = new[]
        {
            Class, AssociationClass, Interface, Namespace, Object, Note, ImageNode
        };

        /// <summary>
        /// Creates each concrete action and adds it to the base. The three toolbox variants come
        /// first, then the menu and insert actions, then the link-combined actions, and finally the
        /// two external-parent popup actions.
        /// </summary>
        private void RegisterActions()
        {
            // The toolbox variants use the "$create" group and the toolbox and connection-create
            // use areas, not the main or diagram menus.
            AddAction(CreateClassFromToolboxAction());
            AddAction(CreateInterfaceFromToolboxAction());
            AddAction(CreateAssociationClassFromToolboxAction());

            // These use the "$diagram.basic.create_new" menu group, except
            // CreateClassDiagramAction, which sits in "$diagram.basic.create_other_diagram".
            AddAction(CreateAddPackageAction());
            AddAction(CreateAddClassAction());
            AddAction(CreateAddInterfaceAction());
            AddAction(CreateAddAttributeAction());
            AddAction(CreateAddOperationAction());
            // The Insert actions share the "$diagram.basic.insert" group and are offered when a
            // member (Attribute, Operation or Constructor) is the subject.
            AddAction(CreateInsertClassAction());
            AddAction(CreateInsertInterfaceAction());
            AddAction(CreateAddConstructorAction());
            AddAction(CreateClassDiagramAction());
            AddAction(CreateAddAssociationClassAction());
            AddAction(CreateAddConstraintAction());
            AddAction(CreateAddConstraintLinkAction());
            AddAction(CreateAddAssociationEndLinkAction());
            // These four have no ActionKind argument, or use "$default", "$edit" or
            // GROUP_CLASS_CONSTRAINT groups instead of a create group.
            AddAction(CreateLollyPopAction());
            AddAction(CreateEditConstraintsAction());
            AddAction(CreateInsertAttributeAction());
            AddAction(CreateInsertOperationAction());
            AddAction(CreateInsertConstructorAction());
            AddAction(CreateRenameConstraintAction());
            AddAction(CreateConstraintFromToolboxAction());

            // link toolbox groups
            foreach (string group in LINK_TOOL_GROUPS)
            {
                // Each call builds the id as group + node action id. For example, with
                // GroupCreateDependencyLink the class action id is GroupCreateDependencyLink +
                // ActionCreateClass. The three ids stay distinct within one group, and across the
                // four groups.
                AddAction(CreateClassWithLinkAction(group));
                AddAction(CreateInterfaceWithLinkAction(group));
                AddAction(CreateAssociationClassWithLinkAction(group));
            }
            // A package can only be created together with a dependency link, so this is added
            // once, outside the loop.
            AddAction(CreatePackageWithLinkAction(GroupCreateDependencyLink));

            // Both external-parent actions live only in Popup_Event_Menu.
            AddAction(CreateAddExternalParentAction());
            AddAction(CreateAddExternalParentTreeAction());
        }

        #region RegisterActionGroups

        /// <summary>
        /// Adds the three menu groups that later descriptors refer to by id.
        /// </summary>
        private void RegisterActionGroups()
        {
            // Only an id and the number 90 are given. GROUP_CLASS_CONSTRAINT in
            // CreateEditConstraintsAction names the group its descriptor uses.
            AddActionGroup(new ActionGroup("$class.action.group.constraint", 90));
            // A group with resource menu text, nested under the "$diagram.elements" parent. The
            // three *InPackage factories use it as their descriptor group.
            AddActionGroup(new ActionGroup("$diagram.design_class.elements", 20,
                                           true,
                                           ResProvider.GetString("menu_text_diagram.design_class.elements"),
                                           "$diagram.elements"));
            // Nested under "$create". Its resource key "menu_text_create_association_end_link" is
            // reused as the tooltip of CreateAddAssociationEndLinkAction.
            AddActionGroup(new ActionGroup(GroupCreateAssociationEndLink, 2107,
                                           true,
                                           ResProvider.GetString("menu_text_create_association_end_link"),
                                           "$create"));
        }

        #endregion

        /// <summary>
        /// Builds the general "create package" action, which appears in the main and diagram menus,
        /// in the toolbox and in the connection-create view.
        /// </summary>
        private IAction CreateAddPackageAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 27, 131141);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreatePackage, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            // Diagrams limits the action to diagrams of these types, while Subjects lists the
            // element types it can be invoked on.
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            // Namespace is the node type created. The "uml15" and true arguments are passed
            // through unchanged in every CreateUmlNodeAction built here.
            return new CreateUmlNodeAction(init, Namespace, "uml15", true);
        }

        /// <summary>
        /// Template shared by the *WithLink factories. The descriptor group is the link id itself,
        /// so the action appears inside that link's menu group.
        /// </summary>
        private IAction CreatePackageWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor(createLinkActionId, 27);

            // The action id is the link id followed by ActionCreatePackage, which matches the
            // "link + node" id form used in RegisterActionInfos.
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(createLinkActionId + ActionCreatePackage, ActionKind.Transient,
                                                     ui);
            // Only the connection-create view is set. No Diagrams entries are added, and the
            // subjects are the two diagram types.
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            // The extra createLinkActionId argument ties the new node to the link being created.
            return new CreateUmlNodeAction(init, Namespace, "uml15", true, createLinkActionId);
        }

        /// <summary>
        /// Same shape as CreateAddPackageAction, but Class and AssociationClass are also subjects,
        /// and the toolbox and connection-create areas are not set.
        /// </summary>
        private IAction CreateAddClassAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 15, 131148);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateClass, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Class);
            init.Subjects.Add(AssociationClass);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateUmlNodeAction(init, Class, "uml15", true);
        }

        /// <summary>
        /// Class counterpart of CreatePackageWithLinkAction. It is called once for each id in
        /// LINK_TOOL_GROUPS.
        /// </summary>
        private IAction CreateClassWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 15);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(createLinkActionId + ActionCreateClass, ActionKind.Transient,
                                                     ui);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            return new CreateUmlNodeAction(init, Class, "uml15", true, createLinkActionId);
        }

        /// <summary>
        /// Unlike CreateAddClassAction, it uses the "$create" group, is limited to the toolbox and
        /// connection-create areas, and has no "Project" subject.
        /// </summary>
        private IAction CreateClassFromToolboxAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$create", 15, 131148);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateClassFromToolbox, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Class);
            init.Subjects.Add(AssociationClass);
            init.Subjects.Add(Namespace);
            return new CreateUmlNodeAction(init, Class, "uml15", true);
        }

        /// <summary>
        /// Uses the "$diagram.design_class.elements" group. It applies to Namespace and "Project"
        /// subjects with no Diagrams restriction.
        /// </summary>
        private IAction CreateClassInPackageAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.design_class.elements", 15, 131148);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateClassInPackage, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateUmlNodeAction(init, Class, "uml15", true);
        }

        /// <summary>
        /// Same setup as CreateAddClassAction, with Interface as the node type and its own
        /// descriptor numbers.
        /// </summary>
        private IAction CreateAddInterfaceAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 20, 196684);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateInterface, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Class);
            init.Subjects.Add(AssociationClass);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateUmlNodeAction(init, Interface, "uml15", true);
        }

        /// <summary>
        /// Interface counterpart of CreateClassWithLinkAction, with an id of the form link id +
        /// ActionCreateInterface.
        /// </summary>
        private IAction CreateInterfaceWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 20);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(createLinkActionId + ActionCreateInterface,
                                                     ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            return new CreateUmlNodeAction(init, Interface, "uml15", true, createLinkActionId);
        }

        /// <summary>
        /// Interface counterpart of CreateClassFromToolboxAction, again without the "Project"
        /// subject.
        /// </summary>
        private IAction CreateInterfaceFromToolboxAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$create", 20, 196684);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateInterfaceFromToolbox, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Class);
            init.Subjects.Add(AssociationClass);
            init.Subjects.Add(Namespace);
            return new CreateUmlNodeAction(init, Interface, "uml15", true);
        }

        /// <summary>
        /// Interface counterpart of CreateClassInPackageAction, in the same elements group.
        /// </summary>
        private IAction CreateInterfaceInPackageAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.design_class.elements", 20, 196684);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateInterfaceInPackage, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateUmlNodeAction(init, Interface, "uml15", true);
        }

        /// <summary>
        /// Offered on the three classifier types, including Interface. It is built as a
        /// CreateAttributeAction rather than a generic node action.
        /// </summary>
        private IAction CreateAddAttributeAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 25, 131159);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateAttribute, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Class);
            init.Subjects.Add(Interface);
            init.Subjects.Add(AssociationClass);
            return new CreateAttributeAction(init, Attribute);
        }

        /// <summary>
        /// Same subjects as the attribute action, but built with BaseCreateNodeAction and Operation
        /// as the node type.
        /// </summary>
        private IAction CreateAddOperationAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 30, 131149);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateOperation, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Class);
            init.Subjects.Add(Interface);
            init.Subjects.Add(AssociationClass);
            return new BaseCreateNodeAction(init, Operation);
        }

        /// <summary>
        /// Interface is not a subject, so constructors can only be added to Class and
        /// AssociationClass. The descriptor has no third numeric argument, and menu and description
        /// texts come from ResProvider keys instead.
        /// </summary>
        private IAction CreateAddConstructorAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 117);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateConstructor, ActionKind.Transient, ui);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_create_constructor", ResProvider);
            ui.SetUIResourceText(ActionUIResource.DiagramMenu, "text_create_constructor", ResProvider);
            ui.SetUIResourceText(ActionUIResource.Description, "description_create_constructor", ResProvider);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Class);
            init.Subjects.Add(AssociationClass);
            return new BaseCreateNodeAction(init, Constructor);
        }

        /// <summary>
        /// CreateAssociationClassAction gets no node-type argument, unlike the CreateUmlNodeAction
        /// factories.
        /// </summary>
        private IAction CreateAddAssociationClassAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 25);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateAssociationClass, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateAssociationClassAction(init);
        }

        /// <summary>
        /// Association-class counterpart of CreateClassWithLinkAction. The link id is passed as the
        /// action's second argument.
        /// </summary>
        private IAction CreateAssociationClassWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor ui = new ActionUIDescriptor(createLinkActionId, 25);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(createLinkActionId + ActionCreateAssociationClass,
                                                     ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            return new CreateAssociationClassAction(init, createLinkActionId);
        }

        /// <summary>
        /// Toolbox variant, with no "Project" subject and no third descriptor argument.
        /// </summary>
        private IAction CreateAssociationClassFromToolboxAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$create", 25);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateAssociationClassFromToolbox, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Namespace);
            return new CreateAssociationClassAction(init);
        }

        /// <summary>
        /// Elements-group variant for Namespace and "Project" subjects.
        /// </summary>
        private IAction CreateAssociationClassInPackageAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.design_class.elements", 25);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateAssociationClassInPackage, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateAssociationClassAction(init);
        }

        /// <summary>
        /// Menu constraint creation on diagrams, packages and "Project".
        /// </summary>
        private IAction CreateAddConstraintAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_new", 990);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateConstraint, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            init.Subjects.Add(Design_Class);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add(Namespace);
            init.Subjects.Add("Project");
            return new CreateConstraintAction(init);
        }

        /// <summary>
        /// Offered only as a toolbox item with a "Project" subject. Its diagram-menu text, tooltip,
        /// image and description all come from ResProvider.
        /// </summary>
        private IAction CreateConstraintFromToolboxAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$create", 990);
            ui.SetUIResourceText(ActionUIResource.DiagramMenu, "RegistrationClass.CONSTRAINT", ResProvider);
            ui.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_constraint", ResProvider);
            ui.SetUIResourceImage(ActionUIResource.Image, "tb_constraint", ResProvider);
            ui.SetUIResourceText(ActionUIResource.Description, "description_create_constraint", ResProvider);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateConstraintFromToolbox, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.Subjects.Add("Project");
            return new CreateConstraintAction(init);
        }

        /// <summary>
        /// Uses ActionKind.TransientLink. It sets no Diagrams and no Subjects, only the toolbox use
        /// area.
        /// </summary>
        private IAction CreateAddConstraintLinkAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$create", 991);
            ui.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_constraint_link", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateConstraintLink, ActionKind.TransientLink, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            return new BaseCreateLinkAction(init, ConstraintLink);
        }

        /// <summary>
        /// A link action limited to the two diagram types. Which sources it can start from is
        /// declared separately, by the GroupCreateAssociationEndLink info with
        /// SUBJECTS_ASSOCIATION_LINK.
        /// </summary>
        private IAction CreateAddAssociationEndLinkAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$create", 42);
            ui.SetUIResourceText(ActionUIResource.TOOL_TIP, "menu_text_create_association_end_link", ResProvider);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateAssociationEndLink, ActionKind.TransientLink, ui);
            init.UseAreas.Add(ActionUseArea.Menu_Model_View_Toolbox_Item);
            init.UseAreas.Add(ActionUseArea.View_Connection_Create_View);
            init.Diagrams.Add(Design_Class);
            init.Diagrams.Add(Design_Package);
            return new BaseCreateLinkAction(init, AssociationEndLink);
        }

        /// <summary>
        /// Creates a Design_Class diagram. Its subjects are Namespace, Design_Package and
        /// "Project", not Design_Class itself. It also appears in the file-new "other diagram"
        /// menu.
        /// </summary>
        private IAction CreateClassDiagramAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.create_other_diagram", 50);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionCreateClassDiagram, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.ActionBarFileNewOtherDiagramMenu);
            init.UseAreas.Add(ActionUseArea.Main);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.Subjects.Add(Namespace);
            init.Subjects.Add(Design_Package);
            init.Subjects.Add("Project");
            return new CreateUmlDiagramAction(init, Design_Class, "uml15", true);
        }

        /// <summary>
        /// The five Insert actions use descriptor values 1 to 5 within the "$diagram.basic.insert"
        /// group. This one is offered when any member is selected.
        /// </summary>
        private IAction CreateInsertOperationAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.insert", 1, 131149);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_add_operation", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionInsertOperation, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Operation);
            init.Subjects.Add(Attribute);
            init.Subjects.Add(Constructor);
            return new BaseCreateMemberAction(init, Operation);
        }

        /// <summary>
        /// Unlike the other Insert actions, this one is offered only when a Constructor is the
        /// subject.
        /// </summary>
        private IAction CreateInsertConstructorAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.insert", 2, 45);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_add_constructor", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionInsertConstructor, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Constructor);
            return new BaseCreateMemberAction(init, Constructor);
        }

        /// <summary>
        /// Uses InsertAttributeAction instead of BaseCreateMemberAction, with the same three member
        /// subjects as the operation insert.
        /// </summary>
        private IAction CreateInsertAttributeAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.insert", 3, 131159);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_add_attribute", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionInsertAttribute, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Attribute);
            init.Subjects.Add(Operation);
            init.Subjects.Add(Constructor);
            return new InsertAttributeAction(init, Attribute);
        }

        /// <summary>
        /// The subjects are members, but the created type is Class, so the action inserts a class
        /// from a member context.
        /// </summary>
        private IAction CreateInsertClassAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.insert", 4, 131148);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_add_class", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionInsertClass, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Attribute);
            init.Subjects.Add(Operation);
            init.Subjects.Add(Constructor);
            return new BaseCreateMemberAction(init, Class);
        }

        /// <summary>
        /// Same as CreateInsertClassAction, with Interface as the created type.
        /// </summary>
        private IAction CreateInsertInterfaceAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$diagram.basic.insert", 5, 196684);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_add_interface", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionInsertInterface, ActionKind.Transient, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Attribute);
            init.Subjects.Add(Operation);
            init.Subjects.Add(Constructor);
            return new BaseCreateMemberAction(init, Interface);
        }

        /// <summary>
        /// The initializer takes no ActionKind and no subjects. RegisterActionInfos separately ties
        /// "$lollypop" to Interface.
        /// </summary>
        private IAction CreateLollyPopAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$default", 1);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_lollypop", ResProvider);
            ui.SetUIResourceText(ActionUIResource.Description, "action_description_lollypop", ResProvider);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionLollypop, ui);
            init.UseAreas.Add(ActionUseArea.Main);
            return new LollyPopAction(init);
        }

        /// <summary>
        /// The descriptor is placed in GROUP_CLASS_CONSTRAINT. No subjects are set on the
        /// initializer; "$edit_constraints" gets its subjects from SUBJECTS_EDIT_CONSTRAINTS.
        /// </summary>
        private IAction CreateEditConstraintsAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor(GROUP_CLASS_CONSTRAINT, 2);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "text_edit_constraints", ResProvider);
            ui.SetUIResourceText(ActionUIResource.Description, "description_text_edit_constraints", ResProvider);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionEditConstraints, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            return new EditConstraintsAction(init);
        }

        /// <summary>
        /// Offered only on Constraint subjects, in the "$edit" group. This covers the gap left by
        /// Constraint being absent from SUBJECTS_RENAME.
        /// </summary>
        private IAction CreateRenameConstraintAction()
        {
            ActionUIDescriptor ui = new ActionUIDescriptor("$edit", 50, 113);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "rename_constraint.rename", ResProvider);

            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionRenameConstraint, ui);
            init.UseAreas.Add(ActionUseArea.Diagram);
            init.UseAreas.Add(ActionUseArea.Main);
            init.Subjects.Add(Constraint);
            return new ConstraintRenameAction(init);
        }

        /// <summary>
        /// A popup-menu action whose text is set after the initializer is created, from
        /// ResProvider.
        /// </summary>
        private IAction CreateAddExternalParentAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$default", 10);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionAddExternalParent, ActionKind.Transient, ui);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "menu_add_external_parent", ResProvider);
            init.UseAreas.Add(ActionUseArea.Popup_Event_Menu);
            return new AddExternalParentAction(init);
        }

        /// <summary>
        /// The tree variant of the external-parent action. It uses descriptor value 12 instead of
        /// 10 in the same "$default" group.
        /// </summary>
        private IAction CreateAddExternalParentTreeAction()
        {
            ActionUIDescriptor ui =
                new ActionUIDescriptor("$default", 12);
            AbstractAction.ActionInitializer init =
                new AbstractAction.ActionInitializer(ActionAddExternalParentTree, ActionKind.Transient, ui);
            ui.SetUIResourceText(ActionUIResource.MainMenu, "menu_add_external_parent_tree", ResProvider);
            init.UseAreas.Add(ActionUseArea.Popup_Event_Menu);
            return new AddExternalParentTreeAction(init);
        }
        #endregion


        #region RegisterActionInfos

        /// <summary>
        /// Ties generic action ids to the element types of this diagram. It uses several ActionInfo
        /// forms: (id, subject array, null), (id, one type), (id, type, type), (id, null, diagram
        /// type), and (id, UIDescriptorInfo).
        /// </summary>
        private void RegisterActionInfos()
        {
            // Cut, copy, paste, delete and delete-from-view all use the array form with null as
            // the third argument.
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null));
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));

            // Paste-shortcut is given once for each diagram type, as a single subject.
            AddActionInfo(new ActionInfo("$paste_shortcut", Design_Class));
            AddActionInfo(new ActionInfo("$paste_shortcut", Design_Package));

            // For both diagram types, the type is given in the second and third positions.
            // Namespace gets only the two-argument form.
            AddActionInfo(new ActionInfo("$create_object", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_object", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_object", Namespace));

            AddActionInfo(new ActionInfo("$create_object_toolbox", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_object_toolbox", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_object_toolbox", Namespace));

            AddActionInfo(new ActionInfo("$create_note", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_note", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_note", Namespace));
            AddActionInfo(new ActionInfo("$create_note_toolbox", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_note_toolbox", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_note_toolbox", Namespace));
            // Here the second argument is null and the diagram type is third, unlike the type-type
            // pairs used for "$create_note".
            AddActionInfo(new ActionInfo("$create_note_link", null, Design_Class));
            AddActionInfo(new ActionInfo("$create_note_link", null, Design_Package));

            AddActionInfo(new ActionInfo("$create_image_node", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_image_node", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_image_node", Namespace));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_image_node_toolbox", Namespace));
            AddActionInfo(new ActionInfo("$create_image_link", null, Design_Class));
            AddActionInfo(new ActionInfo("$create_image_link", null, Design_Package));

            AddActionInfo(new ActionInfo("$create_constraint", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_constraint", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_constraint", Namespace));
            AddActionInfo(new ActionInfo("$create_constraint_toolbox", Design_Class, Design_Class));
            AddActionInfo(new ActionInfo("$create_constraint_toolbox", Design_Package, Design_Package));
            AddActionInfo(new ActionInfo("$create_constraint_toolbox", Namespace));
            AddActionInfo(new ActionInfo("$create_constraint_link", null, Design_Class));
            AddActionInfo(new ActionInfo("$create_constraint_link", null, Design_Package));

            // Add-as-shortcut and navigate-to-element share one array, itself the
            // SUBJECTS_DELETE_FROM_VIEW instance.
            AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));

            AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));

            // Open-diagram includes the literal "Project" subject.
            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));

            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));

            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));

            // Rename-diagram is given for Design_Class only. Update-diagram below covers both
            // diagram types.
            AddActionInfo(new ActionInfo("$rename_diagram", Design_Class));
            // "$edit_custom_properties" is registered with SUBJECTS_EDIT_CUSTOM_PROPERTIES, which
            // is the SUBJECTS_DELETE instance.
            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));

            AddActionInfo(new ActionInfo("$edit_constraints", SUBJECTS_EDIT_CONSTRAINTS, null));

            AddActionInfo(new ActionInfo("$update_diagram", Design_Class));
            AddActionInfo(new ActionInfo("$update_diagram", Design_Package));

            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));

            // Select-in-model-view uses the full delete list. Select-all is given once for each
            // diagram type.
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            AddActionInfo(new ActionInfo("$select_all", Design_Class));
            AddActionInfo(new ActionInfo("$select_all", Design_Package));

            // Hide and show/hide use the two-argument array form, without a trailing null.
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
            AddActionInfo(new ActionInfo("$show_link_destination_on_diagram", SUBJECTS_SHOW_LINK_DESTINATION_ON_DIAGRAM, null));

            // All three hyperlink actions share SUBJECTS_HYPERLINKS.
            AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, null));

            // Pairs with CreateLollyPopAction. Only Interface is a subject.
            AddActionInfo(new ActionInfo("$lollypop", Interface));

            AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));

            // Expand, collapse and brief view share one array, so they apply to the same four
            // types.
            AddActionInfo(new ActionInfo("$expand_element", EXPAND_COLLAPSE_SUBJECTS));
            AddActionInfo(new ActionInfo("$collapse_element", EXPAND_COLLAPSE_SUBJECTS));
            AddActionInfo(new ActionInfo("$brief_view", EXPAND_COLLAPSE_SUBJECTS));

            AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
            AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));

            // Deleting a link point is given only for AssociationEndLink.
            AddActionInfo(new ActionInfo("$delete_link_point", AssociationEndLink));

            // The alignment subjects go to the base helper RegisterAlignmentActions. The same
            // array instance backs partial layout below.
            RegisterAlignmentActions(SUBJECTS_ALIGNMENT);

            // Each call creates a new two-element array, so these three infos do not share storage
            // with one another or with the static fields.
            AddActionInfo(new ActionInfo("$expand_all_elements", new[] { Design_Class, Design_Package }));
            AddActionInfo(new ActionInfo("$collapse_all_elements", new[] { Design_Class, Design_Package }));
            AddActionInfo(new ActionInfo("$brief_view_all_elements_on", new[] { Design_Class, Design_Package }));
            AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
            AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));
            #region create actions

            // One descriptor in GROUP_CREATE is reused for the package entries of both diagram
            // types.
            ActionUIDescriptor descrClass = new ActionUIDescriptor(GROUP_CREATE, 10);
            UIDescriptorInfo umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOOLBOX, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Class, descrClass);
            // The MENU_TOOLBOX entry for ActionCreatePackage in the toolbox use area, first for
            // Design_Class and then for Design_Package.
            AddActionInfo(new ActionInfo(ActionCreatePackage, umDescr));
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOOLBOX, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Package, descrClass);
            AddActionInfo(new ActionInfo(ActionCreatePackage, umDescr));

            // The MENU_TOP entries take a number instead of a descriptor. The values are 35 for
            // generalization, 40 for association and 45 for dependency links, and each is repeated
            // for both diagram types.
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Class, 35);
            AddActionInfo(new ActionInfo("$create_generalization_link", umDescr));
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Package, 35);
            AddActionInfo(new ActionInfo("$create_generalization_link", umDescr));

            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Class, 40);
            AddActionInfo(new ActionInfo("$create_association_link", umDescr));
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Package, 40);
            AddActionInfo(new ActionInfo("$create_association_link", umDescr));

            // The association-end-link group gets a MENU_TOOLBOX descriptor with value 42, the
            // same number used in CreateAddAssociationEndLinkAction's descriptor.
            ActionUIDescriptor descrComponent = new ActionUIDescriptor(GROUP_CREATE, 42);
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOOLBOX, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Class, descrComponent);
            AddActionInfo(new ActionInfo(GroupCreateAssociationEndLink, umDescr));
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOOLBOX, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Package, descrComponent);
            AddActionInfo(new ActionInfo(GroupCreateAssociationEndLink, umDescr));

            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Class, 45);
            AddActionInfo(new ActionInfo("$create_dependency_link", umDescr));
            umDescr = new UIDescriptorInfo(DescriptorInfoType.MENU_TOP, ActionUseArea.Menu_Model_View_Toolbox_Item, Design_Package, 45);
            AddActionInfo(new ActionInfo("$create_dependency_link", umDescr));

            // These entries declare which element types each link may start from, separately from
            // the toolbox placement entries above.
            AddActionInfo(new ActionInfo("$create_generalization_link", SUBJECTS_GENERALIZATION_LINK));
            AddActionInfo(new ActionInfo("$create_association_link", SUBJECTS_ASSOCIATION_LINK));
            AddActionInfo(new ActionInfo(GroupCreateAssociationEndLink, SUBJECTS_ASSOCIATION_LINK));

            AddActionInfo(new ActionInfo("$create_dependency_link", SUBJECTS_DEPENDENCY_LINK));

            AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
            AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));

            // The concatenated literals form "$create_note_link$create_note", the same
            // link-id-plus-node-id form that the *WithLink factories build at run time.
            AddActionInfo(new ActionInfo("$create_note_link" + "$create_note", Design_Class));
            AddActionInfo(new ActionInfo("$create_note_link" + "$create_note", Design_Package));

            // Image-link-plus-image-node combination, for each diagram type.
            AddActionInfo(new ActionInfo("$create_image_link" + "$create_image_node", Design_Class));
            AddActionInfo(new ActionInfo("$create_image_link" + "$create_image_node", Design_Package));

            // Dependency-link-plus-object combination, for both diagram types.
            AddActionInfo(new ActionInfo("$create_dependency_link" + "$create_object", Design_Class));
            AddActionInfo(new ActionInfo("$create_dependency_link" + "$create_object", Design_Package));
            #endregion
        }

        #endregion
    }
}
