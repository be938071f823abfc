/*
 * Builds the shared actions for the UML diagram editor and registers them with the
 * ActionExtensionProvider base: three link action groups, twenty actions, and a set of ActionInfo
 * entries that attach extra subject strings to action ids. The constructor runs three registration
 * steps in a fixed order once the base constructor has taken the group string. Each Create*
 * factory follows one pattern. It fills an ActionUIDescriptor with resource keys resolved through
 * the shared static ResProvider, and wraps that descriptor in an ActionInitializer that sets the
 * id, an optional kind, the use areas and any subject or diagram filter. It then constructs the
 * concrete action class. Several actions come as context-menu, toolbox and in-link variants, which
 * reuse resource keys and a descriptor number but differ in id and use areas.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
  /// <summary>
  /// Has no fields of its own. Everything it registers goes into the base provider through
  /// AddActionGroup, AddAction and AddActionInfo, so the members here only build objects and hand
  /// them over.
  /// </summary>
  internal class CommonActionsExtensionProvider : ActionExtensionProvider
  {
    /// <summary>
    /// The base constructor receives group before this body runs, so the registration calls act on
    /// an initialized provider. Groups come first, then actions, then ActionInfo entries. The link
    /// action ids used in RegisterActions, such as "$create_dependency_link", are the same strings
    /// as the group ids declared in RegisterActionGroups.
    /// </summary>
    public CommonActionsExtensionProvider(string group)
      : base(group)
    {
      this.RegisterActionGroups();
      this.RegisterActions();
      this.RegisterActionInfo();
    }

    /// <summary>
    /// All three groups hang under the "$create" parent and pass true as their third argument.
    /// Their menu text is resolved to a plain string with GetString here, at registration time,
    /// whereas the action descriptors receive a resource key plus the provider. Each group id
    /// equals the id of the matching link creation action, for example
    /// "$create_generalization_link".
    /// </summary>
    private void RegisterActionGroups()
    {
      this.AddActionGroup(new ActionGroup("$create_generalization_link", 2101, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_generalization_link"), "$create"));
      this.AddActionGroup(new ActionGroup("$create_association_link", 2103, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_association_link"), "$create"));
      this.AddActionGroup(new ActionGroup("$create_dependency_link", 2150, true, ActionExtensionProvider.ResProvider.GetString("menu_text_create_dependency_link"), "$create"));
    }

    /// <summary>
    /// Twenty actions are added in this order. The last three calls pass a link action id that
    /// becomes both the prefix of the new action's id and an extra constructor argument of the
    /// action.
    /// </summary>
    private void RegisterActions()
    {
      this.AddAction(this.CreateAddNoteAction());
      this.AddAction(this.CreateAddNoteLinkAction());
      this.AddAction(this.CreateAddObjectAction());
      this.AddAction(this.CreateAddAssociationLinkToolboxAction());
      this.AddAction(this.CreateAddDependencyLinkToolboxAction());
      this.AddAction(this.CreateAddGeneralizationLinkToolboxAction());
      this.AddAction(this.CreateSetLinkTypeAggregationAction());
      this.AddAction(this.CreateSetLinkTypeCompositionAction());
      this.AddAction(this.CreateSetLinkTypeAssociationAction());
      this.AddAction(this.CreateEditCustomPropertiesAction());
      this.AddAction(this.CreateRenameNoteAction());
      this.AddAction(this.CreateAddImageNodeAction());
      this.AddAction(this.CreateAddImageLinkAction());
      this.AddAction(this.CreateStretchImageNodeAction());
      this.AddAction(this.CreateNoteFromToolboxAction());
      this.AddAction(this.CreateImageNodeFromToolboxAction());
      this.AddAction(this.CreateObjectFromToolboxAction());
      // The argument is concatenated in front of "$create_note", so the registered id is
      // "$create_note_link$create_note". The same string also goes to CreateNoteAction.
      this.AddAction(this.CreateNoteWithLinkAction("$create_note_link"));
      // Same scheme as the note variant: the id becomes "$create_image_link$create_image_node".
      this.AddAction(this.CreateImageNodeWithLinkAction("$create_image_link"));
      // Pairs object creation with the dependency link id, giving
      // "$create_dependency_link$create_object". This string also becomes the descriptor's first
      // argument inside CreateObjectWithLinkAction.
      this.AddAction(this.CreateObjectWithLinkAction("$create_dependency_link"));
    }

    /// <summary>
    /// Binds subject strings to action ids, some defined in other providers ("$add_new_diagram",
    /// "$save_as_image", "$show_elements_on_diagram", "$rename_element_mv") and some defined in
    /// this class. Three ActionInfo constructor forms are used: a subject collection, a subject
    /// collection followed by a null collection, and a single subject string.
    /// </summary>
    private void RegisterActionInfo()
    {
      // The subject strings are passed exactly as written, including their "rc:" prefixes. The
      // array is cast to ICollection to select the collection overload.
      this.AddActionInfo(new ActionInfo("$add_new_diagram", (ICollection) new string[2]
      {
        "rc:Design Package Diagram",
        "rc:design:Namespace"
      }));
      // Adds the same namespace subject string to the save-as-image action id.
      this.AddActionInfo(new ActionInfo("$save_as_image", (ICollection) new string[1]
      {
        "rc:design:Namespace"
      }));
      // A further entry for "$add_new_diagram" that takes its subject list from
      // CreateUmlDiagramAction.SUBJECTS_CREATE_DIAGRAM instead of a literal array.
      this.AddActionInfo(new ActionInfo("$add_new_diagram", CreateUmlDiagramAction.SUBJECTS_CREATE_DIAGRAM));
      // Uses the two-collection overload. The first collection holds "Image Point", and the second
      // is passed explicitly as null.
      this.AddActionInfo(new ActionInfo("$show_elements_on_diagram", (ICollection) new string[1]
      {
        "Image Point"
      }, (ICollection) null));
      // Lists both image subjects for the rename action id, again with a null second collection.
      this.AddActionInfo(new ActionInfo("$rename_element_mv", (ICollection) new string[2]
      {
        "Image Node",
        "Image Point"
      }, (ICollection) null));
      // The note link and image link only apply when the subject is a Note or an Image Node,
      // and stretching only applies to an Image Node.
      this.AddActionInfo(new ActionInfo("$create_note_link", "Note"));
      this.AddActionInfo(new ActionInfo("$create_image_link", "Image Node"));
      // Pairs with CreateStretchImageNodeAction, whose initializer sets no Subjects of its own.
      this.AddActionInfo(new ActionInfo("$stretch_image", "Image Node"));
    }

    /// <summary>
    /// Uses the ActionInitializer overload without an ActionKind. The initializer limits the action
    /// to the "Note" subject in the tooltip and diagram areas, and NoteRenameAction does the actual
    /// work.
    /// </summary>
    private IAction CreateRenameNoteAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$edit", 50, 113);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "rename_note.rename", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description.rename", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$rename_note", uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_TIP,
          ActionUseArea.DIAGRAM
        },
        Subjects = {
          "Note"
        }
      };
      return new NoteRenameAction(init);
    }

    /// <summary>
    /// The context-menu form of note creation. It is filed under "$diagram.basic.create_new",
    /// offered for the "Project" subject in the diagram and tooltip areas, and given a toolbar
    /// image and a description. The in-link and toolbox variants below reuse the menu key, the
    /// image and the number 3010.
    /// </summary>
    private IAction CreateAddNoteAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 3010);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_note", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_note16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_note", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_note", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.DIAGRAM,
          ActionUseArea.TOOL_TIP
        },
        Subjects = {
          "Project"
        }
      };
      return new CreateNoteAction(init);
    }

    /// <summary>
    /// The in-link-only variant. It sets no description and no subject, and it passes
    /// createLinkActionId to CreateNoteAction as a second argument, unlike the single-argument
    /// constructor used by the other two note factories.
    /// </summary>
    private IAction CreateNoteWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3010);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_note", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_note16", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer(createLinkActionId + "$create_note", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.IN_LINK
        }
      };
      return new CreateNoteAction(init, createLinkActionId);
    }

    /// <summary>
    /// The toolbox variant takes its tooltip and menu text from the same "tb_" key and sets its
    /// image for the DIAGRAM resource rather than TOOL_BAR. It appears in both the toolbox and the
    /// in-link areas and has no subject filter.
    /// </summary>
    private IAction CreateNoteFromToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3010);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_note", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "tb_text_create_note", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_note16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_note", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_note_toolbox", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        }
      };
      return new CreateNoteAction(init);
    }

    /// <summary>
    /// Note link creation uses ActionKind.CREATE_LINK. Its id "$create_note_link" is the prefix
    /// passed to CreateNoteWithLinkAction and the id that RegisterActionInfo binds to "Note".
    /// </summary>
    private IAction CreateAddNoteLinkAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3011);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_note_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_note_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_note_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_note_link", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_note_link", ActionKind.CREATE_LINK, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        }
      };
      return new CreateNoteLinkAction(init);
    }

    /// <summary>
    /// Object creation is delegated to CreateUmlNodeAction with the strings "Object" and "uml15"
    /// passed as they stand. The with-link and toolbox object factories reuse the number 960.
    /// </summary>
    private IAction CreateAddObjectAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 960);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_object", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_object16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_object", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_object", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.DIAGRAM,
          ActionUseArea.TOOL_TIP
        },
        Subjects = {
          "Project"
        }
      };
      return new CreateUmlNodeAction(init, "Object", "uml15");
    }

    /// <summary>
    /// The note and image node with-link factories file their descriptor under "$create", but this
    /// one uses createLinkActionId as the descriptor's first argument. With the value from
    /// RegisterActions that is "$create_dependency_link", which is also a group id declared in
    /// RegisterActionGroups.
    /// </summary>
    private IAction CreateObjectWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 960);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_object", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_object16", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer(createLinkActionId + "$create_object", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.IN_LINK
        }
      };
      // Passes the link action id as a fourth argument, after the same two node strings used by
      // the other object factories.
      return new CreateUmlNodeAction(init, "Object", "uml15", createLinkActionId);
    }

    /// <summary>
    /// Unlike the note and image node toolbox variants, this toolbox variant keeps the "Project"
    /// subject filter.
    /// </summary>
    private IAction CreateObjectFromToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 960);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_object16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_object", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "tb_text_create_object", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_object", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_object_toolbox", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        },
        Subjects = {
          "Project"
        }
      };
      return new CreateUmlNodeAction(init, "Object", "uml15");
    }

    /// <summary>
    /// Generalization links are built by the generic BaseCreateLinkAction and parameterized by the
    /// link type string "rc:design:GeneralizationLink". The Diagrams filter limits them to class
    /// and package diagrams, and the image is set for both the TOOL_BAR and DIAGRAM resources. The
    /// association and dependency factories differ only in keys, descriptor number (510, 520
    /// against 500) and link type string.
    /// </summary>
    private IAction CreateAddGeneralizationLinkToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 500);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_generalization_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_generalization_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_generalization_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_generalization_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_generalization_link", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_generalization_link", ActionKind.CREATE_LINK, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        },
        Diagrams = {
          "Class Diagram",
          "Package Diagram"
        }
      };
      return new BaseCreateLinkAction(init, "rc:design:GeneralizationLink");
    }

    /// <summary>
    /// The subject string created here, "rc:design:AssociationLink", is the one the three
    /// SetLinkTypeAction factories filter on.
    /// </summary>
    private IAction CreateAddAssociationLinkToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 510);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_association_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_association_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_association_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_association_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_association_link", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_association_link", ActionKind.CREATE_LINK, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        },
        Diagrams = {
          "Class Diagram",
          "Package Diagram"
        }
      };
      return new BaseCreateLinkAction(init, "rc:design:AssociationLink");
    }

    /// <summary>
    /// Its id "$create_dependency_link" is used three times: as an action id here, as a group id in
    /// RegisterActionGroups, and as the prefix of the object-with-link id.
    /// </summary>
    private IAction CreateAddDependencyLinkToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 520);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_dependency_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_dependency_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_dependency_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_dependency_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_dependency_link", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_dependency_link", ActionKind.CREATE_LINK, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        },
        Diagrams = {
          "Class Diagram",
          "Package Diagram"
        }
      };
      return new BaseCreateLinkAction(init, "rc:design:DependencyLink");
    }

    /// <summary>
    /// The three link type factories share the "$diagram.basic.link_type" descriptor with numbers
    /// 1, 2 and 3, the tooltip and diagram use areas, and the "rc:design:AssociationLink" subject.
    /// They differ only in resource keys, id, and the string given to SetLinkTypeAction.
    /// </summary>
    private IAction CreateSetLinkTypeAggregationAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.link_type", 1);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_aggregation", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_aggregation", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$link_type.aggregation", uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_TIP,
          ActionUseArea.DIAGRAM
        },
        Subjects = {
          "rc:design:AssociationLink"
        }
      };
      return new SetLinkTypeAction(init, "aggregation");
    }

    private IAction CreateSetLinkTypeCompositionAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.link_type", 2);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_composition", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_composition", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$link_type.composition", uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_TIP,
          ActionUseArea.DIAGRAM
        },
        Subjects = {
          "rc:design:AssociationLink"
        }
      };
      // The string passed for composition is "aggregationByValue", which differs from both the
      // action id "$link_type.composition" and the menu key.
      return new SetLinkTypeAction(init, "aggregationByValue");
    }

    private IAction CreateSetLinkTypeAssociationAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.link_type", 3);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_association", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_association", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$link_type.association", uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_TIP,
          ActionUseArea.DIAGRAM
        },
        Subjects = {
          "rc:design:AssociationLink"
        }
      };
      // Passes "association", the same word used in the action id.
      return new SetLinkTypeAction(init, "association");
    }

    /// <summary>
    /// Sets no Subjects or Diagrams, only the tooltip and diagram use areas. It uses the kind-less
    /// ActionInitializer overload, like the rename and link type actions.
    /// </summary>
    private IAction CreateEditCustomPropertiesAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.properties", 1);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "text_edit_custom_properties", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "description_text_edit_custom_properties", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$edit_custom_properties", uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_TIP,
          ActionUseArea.DIAGRAM
        }
      };
      return new EditCustomPropertiesAction(init);
    }

    /// <summary>
    /// Mirrors CreateAddNoteAction for image nodes: the same "$diagram.basic.create_new" filing and
    /// "Project" subject, with the number 3012 and the "tb_image16-2" image.
    /// </summary>
    private IAction CreateAddImageNodeAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 3012);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_image_node", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_image16-2", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_image_node", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_image_node", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.DIAGRAM,
          ActionUseArea.TOOL_TIP
        },
        Subjects = {
          "Project"
        }
      };
      return new CreateImageNodeAction(init);
    }

    /// <summary>
    /// The in-link variant: the id is built as "$create_image_link$create_image_node" from the
    /// value in RegisterActions, and the link id is passed on to CreateImageNodeAction.
    /// </summary>
    private IAction CreateImageNodeWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3012);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_image_node", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_image16-2", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer(createLinkActionId + "$create_image_node", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.IN_LINK
        }
      };
      return new CreateImageNodeAction(init, createLinkActionId);
    }

    /// <summary>
    /// Follows the same prefix scheme as the other with-link factories but builds a
    /// CreateImagePointAction with the "$create_image_point" suffix. It keeps 3012, the same number
    /// the image node factories use.
    /// </summary>
    private IAction CreateImagePointWithLinkAction(string createLinkActionId)
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3012);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_image_point", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_imagepoint16", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer(createLinkActionId + "$create_image_point", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.IN_LINK
        }
      };
      return new CreateImagePointAction(init, createLinkActionId);
    }

    /// <summary>
    /// The toolbox variant of image node creation has no subject filter, and it uses the DIAGRAM
    /// image resource and the "tb_" text key for both the tooltip and the menu.
    /// </summary>
    private IAction CreateImageNodeFromToolboxAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3012);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_image_node", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "tb_text_create_image_node", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_image16-2", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_create_image_node", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_image_node_toolbox", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        }
      };
      return new CreateImageNodeAction(init);
    }

    /// <summary>
    /// Uses the number 3013 and the plain id "$create_image_point", with only the in-link use area
    /// and the single-argument CreateImagePointAction constructor.
    /// </summary>
    private IAction CreateImagePointAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3013);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_image_point", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.TOOL_BAR, "tb_imagepoint16", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_image_point", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.IN_LINK
        }
      };
      return new CreateImagePointAction(init);
    }

    /// <summary>
    /// Image link creation uses ActionKind.CREATE_LINK. Its id is both the prefix of the
    /// image-node-with-link id and the id that RegisterActionInfo binds to "Image Node".
    /// </summary>
    private IAction CreateAddImageLinkAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 3014);
      uiDescriptor.SetUIResourceText(ActionUIResource.TOOL_TIP, "tb_text_create_image_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_create_image_link", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceImage(ActionUIResource.DIAGRAM, "tb_image_link16", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_create_image_link", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$create_image_link", ActionKind.CREATE_LINK, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.TOOL_BOX,
          ActionUseArea.IN_LINK
        }
      };
      return new CreateImageLinkAction(init);
    }

    /// <summary>
    /// Stretching is filed under "$diagram.basic.layout" with the number 32 and offered only in the
    /// diagram area. Its "Image Node" subject comes from the ActionInfo entry for "$stretch_image",
    /// not from this initializer.
    /// </summary>
    private IAction CreateStretchImageNodeAction()
    {
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 32);
      uiDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_stretch_image_node", ActionExtensionProvider.ResProvider);
      uiDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_stretch_image_node", ActionExtensionProvider.ResProvider);
      AbstractAction.ActionInitializer init = new AbstractAction.ActionInitializer("$stretch_image", ActionKind.CREATE, uiDescriptor)
      {
        UseAreas = {
          ActionUseArea.DIAGRAM
        }
      };
      return new StretchImageNodeAction(init);
    }
  }
}
