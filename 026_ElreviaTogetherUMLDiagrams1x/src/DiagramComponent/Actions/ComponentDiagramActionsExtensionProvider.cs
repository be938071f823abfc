/*
 * Registers the component diagram's action groups, create actions and action infos with the base
 * provider. The constructor runs three registration passes in a fixed order: groups, then actions,
 * then infos. Each create action comes from a private factory. The factory fills an
 * ActionUIDescriptor with resource keys for texts and images. It wraps that descriptor in an
 * ActionInitializer carrying the action id, kind, use areas, diagram filter and subject types, and
 * hands it to a concrete action class. The info pass reuses static subject-type arrays declared at
 * the end of the class, several of which alias one another.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Actions
{
  /// <summary>
  /// Provider bound to the component diagram type through the base constructor; everything this
  /// class adds is added while its constructor runs.
  /// </summary>
  internal class ComponentDiagramActionsExtensionProvider : BaseActionExtensionProvider
  {    
    /// <summary>
    /// The group argument is passed through to the base together with COMPONENT_DIAGRAM as the
    /// diagram type.
    /// </summary>
    public ComponentDiagramActionsExtensionProvider(string group) : base(DiagramConstants.COMPONENT_DIAGRAM, group)
    {
      // Groups come first so the group ids named by later descriptors, such as the element group
      // used by the in-package creators, are in place before those actions are added. The infos
      // come last and read the static SUBJECTS_* arrays, which are already set because static
      // initializers run before the first instance constructor.
      this.RegisterActionGroups();      
      this.RegisterActions();
      this.RegisterActionInfos();
    }

    /// <summary>
    /// Adds two groups: the element group that the three in-package factories name as their
    /// descriptor group, and a supports-link creation group whose last argument is the CREATE
    /// group. Group labels are resolved to strings here with GetString, whereas the factories hand
    /// resource keys plus a provider to the descriptor.
    /// </summary>
    private void RegisterActionGroups()
    {
      this.AddActionGroup(
        new ActionGroup(DiagramGroups.COMPONENT_DIAGRAM_ELEMENT_GROUP,
          30, true,
          ResProvider.GetString(ResourceConstants.ELEMENTS_TEXT),
          "$diagram.elements"));
      // Its label uses the same resource key, CREATE_SUPPORTS_LINK, as the menu text of the
      // supports-link toolbox action.
      this.AddActionGroup(new ActionGroup(DiagramActionGroups.CREATE_SUPPORTS_LINK, 2114, true,
        ResProvider.GetString(ResourceConstants.CREATE_SUPPORTS_LINK), DiagramActionGroups.CREATE));
    }

    /// <summary>
    /// Adds sixteen actions when the component diagram is licensed and thirteen otherwise. Each
    /// factory call builds a new IAction that goes straight to AddAction, so the factories keep no
    /// state between calls.
    /// </summary>
    private void RegisterActions()
    {
      // Only the three in-package creators, whose subjects are namespace and project types, depend
      // on this license check; the toolbox, create-new, diagram-creation and link-combined actions
      // are added whatever its result.
      if (LicenseManager.IsDiagramAllowed(DiagramConstants.COMPONENT_DIAGRAM))
      {
        this.AddAction(this.CreateSubsystemInPackageAction());
        this.AddAction(this.CreateComponentInPackageAction());
        this.AddAction(this.CreateInterfaceInPackageAction());
      }
      
      this.AddAction(this.CreateSubsystemFromToolboxAction());
      this.AddAction(this.CreateComponentFromToolboxAction());
      this.AddAction(this.CreateInterfaceFromToolboxAction());
      // Create-new menu entries for the three element types, then the diagram creator and the
      // supports-link toolbox action.
      this.AddAction(this.CreateAddSubsystemAction());
      this.AddAction(this.CreateAddComponentAction());
      this.AddAction(this.CreateAddInterfaceAction());
      this.AddAction(this.CreateComponentDiagramAction());
      this.AddAction(this.CreateAddSupportsLinkToolboxAction());
      
      // Combined create-with-link actions: component and interface each get one per link kind,
      // dependency and support, while subsystem gets only a dependency variant below.
      this.AddAction(this.CreateComponentWithLinkAction(DiagramActionConstants.CREATE_DEPENDENCY_LINK));
      this.AddAction(this.CreateComponentWithLinkAction(DiagramActionConstants.CREATE_SUPPORT_LINK));
      
      this.AddAction(this.CreateInterfaceWithLinkAction(DiagramActionConstants.CREATE_SUPPORT_LINK));
      this.AddAction(this.CreateInterfaceWithLinkAction(DiagramActionConstants.CREATE_DEPENDENCY_LINK));

      this.AddAction(this.CreateSubsystemWithLinkAction(DiagramActionConstants.CREATE_DEPENDENCY_LINK));
    }

    /// <summary>
    /// Attaches shared action ids such as cut, copy, delete, rename and layout to this diagram's
    /// subject types. Some ids are registered more than once with different arguments: CREATE_NOTE,
    /// CREATE_NOTE_TOOLBOX, CREATE_NOTE_LINK, CREATE_IMAGE_LINK and CREATE_DEPENDENCY_LINK.
    /// </summary>
    private void RegisterActionInfos()
    {
      // Cut and copy pass SUBJECTS_CUT and SUBJECTS_COPY, which are one and the same array
      // instance, with a null third argument.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CUT, ComponentDiagramActionsExtensionProvider.SUBJECTS_CUT, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.COPY, ComponentDiagramActionsExtensionProvider.SUBJECTS_COPY, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.PASTE, ComponentDiagramActionsExtensionProvider.SUBJECTS_PASTE, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.DELETE, ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.DELETE_FROM_VIEW, ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE_FROM_VIEW, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.ADD_NEW_ITEM, ComponentDiagramActionsExtensionProvider.SUBJECTS_ADD_NEW_ITEM, null));
      // The single-string overloads take the diagram type itself as subject instead of one of the
      // SUBJECTS_* arrays.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.PASTE_SHORTCUT, DiagramConstants.COMPONENT_DIAGRAM));
      // CREATE_NOTE is registered twice: once with the diagram type in both positions and once
      // with the subsystem type alone. The toolbox variant below repeats the same pairing.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE, DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE, DiagramConstants.SUBSYSTEM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE_TOOLBOX, DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE_TOOLBOX, DiagramConstants.SUBSYSTEM));
      // This form passes an explicit array holding only COMPONENT_DIAGRAM as third argument. A
      // second CREATE_NOTE_LINK info with the same subjects but no third argument follows further
      // down.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE_LINK, ComponentDiagramActionsExtensionProvider.SUBJECTS_CREATE_NOTE_LINK, new string [] { DiagramConstants.COMPONENT_DIAGRAM}));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_IMAGE_NODE, DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_IMAGE_NODE_TOOLBOX, DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      // Here the subject argument is null and only the third argument names the component diagram.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_IMAGE_LINK, null, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.ADD_AS_SHORTCUT, ComponentDiagramActionsExtensionProvider.SUBJECTS_ADD_AS_SHORTCUT, null));
      // Navigate-to-element reuses SUBJECTS_ADD_AS_SHORTCUT, which is the
      // SUBJECTS_DELETE_FROM_VIEW array: subsystem, component and component diagram.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.NAVIGATE_TO_ELEMENT, ComponentDiagramActionsExtensionProvider.SUBJECTS_ADD_AS_SHORTCUT, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.OPEN_DIAGRAM, ComponentDiagramActionsExtensionProvider.SUBJECTS_OPEN_DIAGRAM, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.SHOW_ELEMENTS_ON_DIAGRAM, ComponentDiagramActionsExtensionProvider.SUBJECTS_SHOW_ON_DIAGRAM, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.RENAME_ELEMENT, ComponentDiagramActionsExtensionProvider.SUBJECTS_RENAME, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.RENAME_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.UPDATE_DIAGRAM, DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.EDIT_CUSTOM_PROPERTIES, ComponentDiagramActionsExtensionProvider.SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.SELECT_ELEMENT_IN_MODEL_VIEW, ComponentDiagramActionsExtensionProvider.SUBJECTS_SELECT_IN_MODEL_VIEW, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.SELECT_ALL, DiagramConstants.COMPONENT_DIAGRAM));
      // Hide and show/hide use the two-argument overload. Through alias fields they get the
      // SUBJECTS_DELETE array: subsystem, component and component diagram.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.HIDE, ComponentDiagramActionsExtensionProvider.SUBJECTS_HIDE));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.SHOW_HIDE, ComponentDiagramActionsExtensionProvider.SUBJECTS_SHOW_HIDE));
      // Alignment infos are added by a base helper for subsystem and component only. Partial
      // layout and inner-substructure layout reuse that same array.
      this.RegisterAlignmentActions(ComponentDiagramActionsExtensionProvider.SUBJECTS_ALIGNMENT);
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.DO_PARTIAL_LAYOUT, ComponentDiagramActionsExtensionProvider.SUBJECTS_PARTIAL_LAYOUT, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.LAYOUT_INNER_SUBSTRUCTURE, ComponentDiagramActionsExtensionProvider.SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.ARRANGE_LINKS, ComponentDiagramActionsExtensionProvider.SUBJECTS_ARRANGE_LINKS, null));

      // The dependency link gets two infos. This one ties it to a toolbox menu descriptor for the
      // component diagram, and the next to the subsystem and component subjects. The value 40 is
      // higher than the 10, 15, 20 and 35 given to the toolbox descriptors built in this class.
      IUIDescriptorInfo componentDiagramDescriptor = new UIDescriptorInfo(DescriptorInfoType.MENU, ActionUseArea.TOOLBOX, DiagramConstants.COMPONENT_DIAGRAM, 40);
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_DEPENDENCY_LINK, componentDiagramDescriptor));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_DEPENDENCY_LINK, ComponentDiagramActionsExtensionProvider.SUBJECTS_CREATE_DEPENDENCY_LINK));
      // The support-link info names the component type alone, while the supports-link toolbox
      // action itself declares no subjects.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_SUPPORT_LINK, DiagramConstants.COMPONENT));
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_NOTE_LINK, ComponentDiagramActionsExtensionProvider.SUBJECTS_CREATE_NOTE_LINK));
      // The image link reuses the note-link subjects: subsystem, component, note element and
      // image-node element.
      this.AddActionInfo(new ActionInfo(DiagramActionConstants.CREATE_IMAGE_LINK, ComponentDiagramActionsExtensionProvider.SUBJECTS_CREATE_NOTE_LINK));

      // Literal ids in the same two-part form as the ids the WithLink factories build by joining a
      // link action id and a node action id.
      this.AddActionInfo(new ActionInfo("$create_note_link$create_note", DiagramConstants.COMPONENT_DIAGRAM));
      this.AddActionInfo(new ActionInfo("$create_image_link$create_image_node", DiagramConstants.COMPONENT_DIAGRAM));
    }
    
    /// <summary>
    /// Builds the create-new menu entry for a subsystem, with STD and SQD use areas, filtered to
    /// component diagrams, for the diagram or a subsystem as subject. The values 310, 320 and 325
    /// are used for subsystem, component and interface in every non-toolbox descriptor of this
    /// class.
    /// </summary>
    private IAction CreateAddSubsystemAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE_NEW, 310);
      // Each UI slot (menu, toolbar, popup menu, description) gets a resource key plus the
      // resource provider that resolves it.
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_SUBSYSTEM, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_SUBSYSTEM_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

      // The nested collection-initializer syntax calls Add on the UseAreas, Diagrams and Subjects
      // collections the initializer already holds instead of assigning new ones. Those properties
      // must therefore be non-null once the ActionInitializer constructor returns.
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_SUBSYSTEM, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.STD,
                    ActionUseArea.SQD
                  },
                Diagrams = 
                {
                  DiagramConstants.COMPONENT_DIAGRAM
                },
                Subjects = 
                  {
                    DiagramConstants.COMPONENT_DIAGRAM,
                    DiagramConstants.SUBSYSTEM
                  }
              };
            // The subsystem type is the node type to create; no link id is passed here.
            return new BaseCreateNodeAction(initializer, DiagramConstants.SUBSYSTEM);
    }

    /// <summary>
    /// Builds a subsystem creator tied to a link action. The descriptor's group is the link action
    /// id itself. The action id is the link id followed by CREATE_SUBSYSTEM, so a link id L gives L
    /// + CREATE_SUBSYSTEM, and one factory yields a separate id per link kind.
    /// </summary>
    private IAction CreateSubsystemWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(createLinkActionId, 310);
      // Only menu text and toolbar image are set here; this variant has no popup image or
      // description, unlike the create-new one.
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_SUBSYSTEM, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      
      AbstractAction.ActionInitializer initializer
        = new AbstractAction.ActionInitializer(
            createLinkActionId + DiagramActionConstants.CREATE_SUBSYSTEM,
            ActionKind.TOGGLE,
            desc)
        {
          UseAreas =
            {
              ActionUseArea.DSD
            },
          Subjects =
            {
              DiagramConstants.COMPONENT_DIAGRAM,
              DiagramConstants.SUBSYSTEM
            }
        };
      // The null third argument leaves that constructor slot empty and the link id goes fourth.
      // ComponentCreateAction instead takes the link id as its third argument.
      return new BaseCreateNodeAction(initializer, DiagramConstants.SUBSYSTEM, null, createLinkActionId);
    }
   
    /// <summary>
    /// Toolbox subsystem creator in the CREATE group with value 10, beside the component (15),
    /// interface (20) and supports-link (35) toolbox actions. Tooltip and menu share one resource
    /// key.
    /// </summary>
    private IAction CreateSubsystemFromToolboxAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE, 10);
      desc.SetUIResourceText(ActionUIResource.TOOLTIP, ResourceConstants.TOOLBAR_TEXT_CREATE_SUBSYSTEM, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.TOOLBAR_TEXT_CREATE_SUBSYSTEM, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_SUBSYSTEM_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_SUBSYSTEM_TOOLBOX, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DSD
                  },
                Diagrams = 
                {
                  DiagramConstants.COMPONENT_DIAGRAM
                },
                Subjects = 
                  {
                    DiagramConstants.COMPONENT_DIAGRAM,
                    DiagramConstants.SUBSYSTEM,
                    "rc:design:Namespace", 
                    "rc:Namespace" 
                  }
             };
      return new BaseCreateNodeAction(initializer, DiagramConstants.SUBSYSTEM);
    }    

    /// <summary>
    /// In-package subsystem creator, added only under the license check. Its descriptor sits in the
    /// element group from RegisterActionGroups, and its subjects are namespace and project types
    /// with no Diagrams filter. It is the only factory here that returns a CreateUmlNodeAction,
    /// passing the extra string argument as given.
    /// </summary>
    private IAction CreateSubsystemInPackageAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramGroups.COMPONENT_DIAGRAM_ELEMENT_GROUP, 310);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_SUBSYSTEM, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.SUBSYSTEM_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_SUBSYSTEM_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_SUBSYSTEM_IN_PACKAGE, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.STD,
                    ActionUseArea.SQD
                  },
                Subjects = 
                  {
                    ModelUtil.NAMESPACE_SYMBOL,
                    DiagramConstants.NS_NAMESPACE,
                    DiagramConstants.PROJECT
                  }
             };
      return new CreateUmlNodeAction(initializer, DiagramConstants.SUBSYSTEM, "uml15");
    }
    
    /// <summary>
    /// Create-new component entry. Its subjects add the component type to the diagram and subsystem
    /// types, and it returns a ComponentCreateAction rather than a BaseCreateNodeAction.
    /// </summary>
    private IAction CreateAddComponentAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE_NEW, 320);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_COMPONENT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_COMPONENT_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_COMPONENT, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.STD,
                    ActionUseArea.SQD
                  },
                Diagrams = 
                {
                  DiagramConstants.COMPONENT_DIAGRAM
                },
                Subjects = 
                    {
                      DiagramConstants.COMPONENT_DIAGRAM,
                      DiagramConstants.COMPONENT, 
                      DiagramConstants.SUBSYSTEM
                    }
             };
      return new ComponentCreateAction(initializer, DiagramConstants.COMPONENT);
    }
    
    /// <summary>
    /// Component creator tied to a link action, built like the subsystem one: the descriptor is
    /// grouped under the link id, the action id is the link id plus CREATE_COMPONENT, and only the
    /// DSD use area is set. RegisterActions calls it for both the dependency and the support link.
    /// </summary>
    private IAction CreateComponentWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(createLinkActionId, 320);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_COMPONENT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            createLinkActionId + DiagramActionConstants.CREATE_COMPONENT, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.DSD
                  },
                Subjects = 
                    {
                      DiagramConstants.COMPONENT_DIAGRAM,
                      DiagramConstants.COMPONENT, 
                      DiagramConstants.SUBSYSTEM
                    }
             };
      return new ComponentCreateAction(initializer, DiagramConstants.COMPONENT, createLinkActionId);
    }
    
    /// <summary>
    /// Toolbox component creator with value 15 in the CREATE group. Its subjects are the component,
    /// subsystem and diagram types plus the two literal strings shared with the other toolbox
    /// creators.
    /// </summary>
    private IAction CreateComponentFromToolboxAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE, 15);
      desc.SetUIResourceText(ActionUIResource.TOOLTIP, ResourceConstants.TOOLBAR_TEXT_CREATE_COMPONENT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.TOOLBAR_TEXT_CREATE_COMPONENT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_COMPONENT_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_COMPONENT_TOOLBOX, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.TOOLBOX,
                    ActionUseArea.DSD
                  },
                Diagrams = 
                    {
                      DiagramConstants.COMPONENT_DIAGRAM
                    },
                Subjects = 
                    {
                      DiagramConstants.COMPONENT_DIAGRAM,
                      DiagramConstants.COMPONENT, 
                      DiagramConstants.SUBSYSTEM, 
                      "rc:design:Namespace",  
                      "rc:Namespace" 
            }
             };
      return new ComponentCreateAction(initializer, DiagramConstants.COMPONENT);
    }
        
    /// <summary>
    /// In-package component creator, added only under the license check. It matches the subsystem
    /// one except that it returns a ComponentCreateAction with no extra string argument.
    /// </summary>
    private IAction CreateComponentInPackageAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramGroups.COMPONENT_DIAGRAM_ELEMENT_GROUP, 320);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_COMPONENT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.COMPONENT_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_COMPONENT_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            DiagramActionConstants.CREATE_COMPONENT_IN_PACKAGE, 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.STD,
                    ActionUseArea.SQD
                  },
                Subjects = 
                  {
                    ModelUtil.NAMESPACE_SYMBOL, 
                    DiagramConstants.NS_NAMESPACE, 
                    DiagramConstants.PROJECT
                  }
             };
      return new ComponentCreateAction(initializer, DiagramConstants.COMPONENT);
    }
    
    /// <summary>
    /// Create-new interface entry. Unlike the subsystem and component factories, its action id is a
    /// string literal rather than a DiagramActionConstants member, and CreateInterfaceAction
    /// receives only the initializer.
    /// </summary>
    private IAction CreateAddInterfaceAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE_NEW, 325);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_INTERFACE, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_INTERFACE_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            "$create_component_interface", 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = {ActionUseArea.STD, ActionUseArea.SQD},
                Diagrams = {DiagramConstants.COMPONENT_DIAGRAM},
                Subjects = {DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT, DiagramConstants.SUBSYSTEM}
              };
      return new CreateInterfaceAction(initializer);
    }
    
    /// <summary>
    /// Interface creator tied to a link action: a link id L gives the id L +
    /// "$create_component_interface". It is the only with-link factory that also sets a Diagrams
    /// filter.
    /// </summary>
    private IAction CreateInterfaceWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(createLinkActionId, 325);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_INTERFACE, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            createLinkActionId + "$create_component_interface", 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = {ActionUseArea.DSD},
                Diagrams = {DiagramConstants.COMPONENT_DIAGRAM},
                Subjects = {DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT, DiagramConstants.SUBSYSTEM}
              };
      return new CreateInterfaceAction(initializer, createLinkActionId);
    }
    
    /// <summary>
    /// Toolbox interface creator with value 20 in the CREATE group, with the same subject list as
    /// the other toolbox creators.
    /// </summary>
    private IAction CreateInterfaceFromToolboxAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE, 20);
      desc.SetUIResourceText(ActionUIResource.TOOLTIP, ResourceConstants.TOOLBAR_TEXT_CREATE_INTERFACE, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.TOOLBAR_TEXT_CREATE_INTERFACE, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_INTERFACE_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            "$create_component_interface_toolbox", 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = {ActionUseArea.TOOLBOX, ActionUseArea.DSD},
                Diagrams = {DiagramConstants.COMPONENT_DIAGRAM},
                Subjects = {DiagramConstants.COMPONENT_DIAGRAM, DiagramConstants.COMPONENT, DiagramConstants.SUBSYSTEM, "rc:design:Namespace", "rc:Namespace" }
              };
      return new CreateInterfaceAction(initializer);
    }

    /// <summary>
    /// In-package interface creator, added only under the license check, with a literal id and the
    /// same namespace and project subjects as the other in-package creators.
    /// </summary>
    private IAction CreateInterfaceInPackageAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramGroups.COMPONENT_DIAGRAM_ELEMENT_GROUP, 325);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_INTERFACE, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.INTERFACE_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_INTERFACE_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer 
        = new AbstractAction.ActionInitializer(
            "$create_component_interface_in_package", 
            ActionKind.TOGGLE,
            desc) 
              { 
                UseAreas = 
                  {
                    ActionUseArea.STD,
                    ActionUseArea.SQD
                  },
                Subjects = 
                  {
                    ModelUtil.NAMESPACE_SYMBOL, 
                    DiagramConstants.NS_NAMESPACE, 
                    DiagramConstants.PROJECT
                  }
              };
      return new CreateInterfaceAction(initializer);
    }
    
    /// <summary>
    /// Builds the action that creates a new component diagram, with the SAND use area and namespace
    /// and project subjects. Its initializer uses the constructor without an ActionKind, unlike
    /// every other factory here. Its descriptor sets LABEL text and a LARGE_IMAGE instead of menu
    /// text and a toolbar image.
    /// </summary>
    private IAction CreateComponentDiagramAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE_OTHER_DIAGRAM, 56);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.COMPONENT_DIAGRAM_SMALLICON, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.LARGE_IMAGE, ResourceConstants.COMPONENT_DIAGRAM_LARGEICON, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.LABEL, ResourceConstants.CREATE_CDD_MENU_TEXT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_CDD_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(
        DiagramActionConstants.CREATE_COMPONENT_DIAGRAM,
        desc)
                                                       {
                                                         UseAreas =
                                                           {
                                                             ActionUseArea.SAND
                                                           },
                                                         Subjects =
                                                           {
                                                             DiagramConstants.NS_NAMESPACE,
                                                             ModelUtil.NAMESPACE_SYMBOL,
                                                             DiagramConstants.PROJECT
                                                           }
                                                       };
      return new BaseCreateDiagramAction(initializer, DiagramConstants.COMPONENT_DIAGRAM);
    }

    /// <summary>
    /// Toolbox action for drawing a supports link. It is the only action here of kind TOGGLE_PAIR,
    /// and it sets no Subjects: only the TOOLBOX and DSD use areas and the component diagram
    /// filter.
    /// </summary>
    private IAction CreateAddSupportsLinkToolboxAction()
    {
      ActionUIDescriptor desc = new ActionUIDescriptor(DiagramActionGroups.CREATE, 35);
      desc.SetUIResourceText(ActionUIResource.TOOLTIP, ResourceConstants.CREATE_SUPPORTS_LINK_TEXT, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.MENU, ResourceConstants.CREATE_SUPPORTS_LINK, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.TOOLBAR, ResourceConstants.SUPPORTS_LINK_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceImage(ActionUIResource.POPUPMENU, ResourceConstants.SUPPORTS_LINK_TOOLBAR, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      desc.SetUIResourceText(ActionUIResource.DESCRIPTION, ResourceConstants.CREATE_SUPPORTS_LINK_DESCRIPTION, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer(
        DiagramActionConstants.CREATE_SUPPORT_LINK,
        ActionKind.TOGGLE_PAIR,
        desc)
                                                       {
                                                         UseAreas =
                                                           {
                                                             ActionUseArea.TOOLBOX,
                                                             ActionUseArea.DSD
                                                           },
                                                         Diagrams =
                                                           {
                                                             DiagramConstants.COMPONENT_DIAGRAM}
                                                       };
      return new CreateSupportsLinkAction(initializer);
    }

    /// <summary>
    /// Subject-type arrays read by RegisterActionInfos. Static initializers run in textual order,
    /// so an alias such as SUBJECTS_COPY must stay below the field it copies; moved above it, it
    /// would read null. Aliased fields share one array instance and none is readonly, so changing
    /// an element through one field changes it for every alias.
    /// </summary>
    private static string[] SUBJECTS_CUT = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT, DiagramConstants.COMPONENT_DIAGRAM };
    private static string[] SUBJECTS_COPY = ComponentDiagramActionsExtensionProvider.SUBJECTS_CUT;
    private static string[] SUBJECTS_PASTE = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT, DiagramConstants.COMPONENT_DIAGRAM };
    private static string[] SUBJECTS_DELETE_FROM_VIEW = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT, DiagramConstants.COMPONENT_DIAGRAM };
    private static string[] SUBJECTS_DELETE = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT, DiagramConstants.COMPONENT_DIAGRAM };
    private static string[] SUBJECTS_ARRANGE_LINKS = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT};
    private static string[] SUBJECTS_ALIGNMENT = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT};
    /// <summary>
    /// Partial layout and inner-substructure layout share the alignment array, so all three apply
    /// to subsystem and component only.
    /// </summary>
    private static string[] SUBJECTS_PARTIAL_LAYOUT = ComponentDiagramActionsExtensionProvider.SUBJECTS_ALIGNMENT;
    private static string[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE = ComponentDiagramActionsExtensionProvider.SUBJECTS_ALIGNMENT;
    private static string[] SUBJECTS_ADD_NEW_ITEM = { DiagramConstants.COMPONENT_DIAGRAM};
    /// <summary>
    /// Shared by the add-as-shortcut and navigate-to-element infos.
    /// </summary>
    private static string[] SUBJECTS_ADD_AS_SHORTCUT = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE_FROM_VIEW;
    /// <summary>
    /// Each of the following fields that is set from SUBJECTS_DELETE holds that same instance:
    /// subsystem, component and component diagram.
    /// </summary>
    private static string[] SUBJECTS_SHOW_ELEMENT_INFO = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE;
    private static string[] SUBJECTS_HIDE = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE;
    private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE;
    private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE;
    private static string[] SUBJECTS_OPEN_DIAGRAM = { DiagramConstants.COMPONENT_DIAGRAM};
    private static string[] SUBJECTS_SHOW_ON_DIAGRAM = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT};
    private static string[] SUBJECTS_SHOW_HIDE = ComponentDiagramActionsExtensionProvider.SUBJECTS_DELETE;
    private static string[] SUBJECTS_RENAME = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT};
    /// <summary>
    /// Besides subsystem and component, these subjects include the note and image-node elements;
    /// the second image-link info reuses this array.
    /// </summary>
    private static string[] SUBJECTS_CREATE_NOTE_LINK = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT, DiagramConstants.NOTE_DIAGRAM_ELEMENT, DiagramConstants.IMAGE_NODE_DIAGRAM_ELEMENT};
    private static string[] SUBJECTS_CREATE_DEPENDENCY_LINK = { DiagramConstants.SUBSYSTEM, DiagramConstants.COMPONENT };
  }
}
