/*
 * Sets up the use case diagram actions for the diagram key "UseCaseDiagram20" and a group name
 * supplied by the caller. The constructor runs three steps in a fixed order: it adds menu groups,
 * then builds and adds the node, link and diagram creation actions, then adds action infos. Each
 * action info attaches an action id to the element type names, arrays or diagram type it works
 * with. Each factory fills an ActionInitializer with an id, an action kind, a parent menu
 * descriptor, use areas, diagrams and subjects, then hands it to a creation action with the
 * element type to create. The static arrays at the end list element type names for the shared
 * commands, and several of them are references to other arrays.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using ActionInitializer = Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer;

namespace Elrevia.Together.UMLDiagrams20.DiagramUseCase.Actions
{
    class ActionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// The diagram key is fixed here, and the group comes from the caller. Groups are added
        /// before the actions that name them as menu parents, and action infos come last. The
        /// static arrays they use are already initialized, because static field initializers run
        /// before the first instance constructor.
        /// </summary>
        public ActionProvider(String group) : base("UseCaseDiagram20", group)
        {
            RegisterActionGroups();
            RegisterActions();
            RegisterActionInfos();
        }
        #region Private methods

        #region RegisterActionGroups

        /// <summary>
        /// The ids of the second and third groups are the same strings as the extends and includes
        /// link action ids. CreateUseCaseWithLinkAction passes those ids as the parent of its menu
        /// descriptors, so the use case actions it builds hang under these groups.
        /// </summary>
        private void RegisterActionGroups()
        {
            // "$diagram.usecase20.elements" is the parent named by the three *InPackage factories.
            AddActionGroup( new ActionGroup( 
                                            "$diagram.usecase20.elements", 
                                            80, 
                                            true,
                                          ResProvider.GetString( "menu_text_diagram.use_case20.elements" ),
                                            "$diagram.elements") );
            AddActionGroup( new ActionGroup(
                "$create_extends_link_20",
                2109,
                true,
                ResProvider.GetString("menu_text_create_extends_link20"),
                "$create"));
            AddActionGroup(new ActionGroup(
                "$create_includes_link_20",
                2110,
                true,
                ResProvider.GetString("menu_text_create_includes_link20"),
                "$create"));
        }

        #endregion

        #region RegisterActions

        /// <summary>
        /// The first six calls add the package-menu and toolbox variants of subject, actor and use
        /// case creation. The rest add the diagram-menu variants, extension points, both link
        /// kinds, the diagram itself and the link-bound variants.
        /// </summary>
        private void RegisterActions()
        {
            AddAction(CreateSubjectInPackageAction());
            AddAction(CreateActorInPackageAction());
            AddAction(CreateUseCaseInPackageAction());
            AddAction(CreateSubjectFromToolboxAction());
            AddAction(CreateActorFromToolboxAction());
            AddAction(CreateUseCaseFromToolboxAction());

            AddAction(CreateAddSubjectAction());
            AddAction(CreateAddActorAction());
            AddAction(CreateAddUseCaseAction());
            AddAction(CreateAddExtensionPointAction());
            AddAction(CreateAddExtendsLinkAction());
            AddAction(CreateAddIncludesLinkAction());
            AddAction(CreateUseCaseDiagramAction());
            // Each link-bound factory joins the link id and its own id. For example,
            // "$create_association_link_20" plus "$create_actor_20" gives
            // "$create_association_link_20$create_actor_20". Actors are paired with the
            // generalization and association links only.
            AddAction(CreateActorWithLinkAction("$create_generalization_link_20"));
            AddAction(CreateActorWithLinkAction("$create_association_link_20"));
            // Use cases get the four link ids: generalization, association, extends and includes.
            // The extends and includes ids are also the group ids added in RegisterActionGroups.
            AddAction(CreateUseCaseWithLinkAction("$create_generalization_link_20"));
            AddAction(CreateUseCaseWithLinkAction("$create_association_link_20"));
            AddAction(CreateUseCaseWithLinkAction("$create_extends_link_20"));
            AddAction(CreateUseCaseWithLinkAction("$create_includes_link_20"));            
        }

        #endregion

        #region RegisterActionInfos

        /// <summary>
        /// Action info calls take a second argument that is a single type name, one of the arrays
        /// below, or null. Some also take a third argument, the diagram name or null. Ids defined
        /// elsewhere, such as "$cut" or "$select_all", are tied here to this diagram's element
        /// types.
        /// </summary>
        private void RegisterActionInfos()
        {      
            // Both link ids are added three times in this method. Here they get a null second
            // argument, later a toolbox UI descriptor, and later again
            // SUBJECTS_GENERALIZATION_LINK.
            AddActionInfo(new ActionInfo("$create_association_link_20", null, "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$create_generalization_link_20", null, "UseCaseDiagram20"));

            // Copy shares SUBJECTS_CUT. Delete uses the larger SUBJECTS_DELETE list, which adds
            // the link types and "classifierBehavior". Paste accepts only the three container
            // types in SUBJECTS_PASTE.
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null ));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null ));
            AddActionInfo(new ActionInfo("$paste", SUBJECTS_PASTE, null ));
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null ));
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null ));  
          
          
            // The diagram name is the only subject, so shortcuts can be pasted onto the diagram
            // but not into a subject.
            AddActionInfo( new ActionInfo( "$paste_shortcut", "UseCaseDiagram20" ) );            

            // Notes can be created on the diagram here, and on a subject through the two
            // "UseCaseClassifier20" infos below. The subject infos have no third argument.
            AddActionInfo( new ActionInfo( "$create_note", "UseCaseDiagram20", "UseCaseDiagram20" ) );
            AddActionInfo( new ActionInfo( "$create_note_toolbox", "UseCaseDiagram20", "UseCaseDiagram20" ) );
            AddActionInfo( new ActionInfo( "$create_note_link", null, "UseCaseDiagram20" ) );
            
            AddActionInfo( new ActionInfo( "$create_note", "UseCaseClassifier20" ) );
            AddActionInfo( new ActionInfo( "$create_note_toolbox", "UseCaseClassifier20" ) );

            AddActionInfo( new ActionInfo( "$create_image_node", "UseCaseDiagram20", "UseCaseDiagram20" ) );
            AddActionInfo( new ActionInfo( "$create_image_node_toolbox", "UseCaseDiagram20", "UseCaseDiagram20" ) );
            AddActionInfo( new ActionInfo( "$create_image_link", null, "UseCaseDiagram20" ) );
            
          
            // Activities and interactions are tied to "UseCase20" alone.
            AddActionInfo(new ActionInfo("$create_activity_20", "UseCase20"));
            AddActionInfo(new ActionInfo("$create_interaction_20", "UseCase20"));

            AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));       
            // Navigation reuses the add-as-shortcut array, which is itself the same array as
            // SUBJECTS_DELETE_FROM_VIEW.
            AddActionInfo(new ActionInfo("$navigate_to_element", SUBJECTS_ADD_AS_SHORTCUT, null));
            AddActionInfo(new ActionInfo("$open_diagram", SUBJECTS_OPEN_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
            AddActionInfo(new ActionInfo("$rename_element", SUBJECTS_RENAME, null));
            AddActionInfo(new ActionInfo("$rename_diagram", "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$update_diagram", "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$edit_custom_properties", SUBJECTS_EDIT_CUSTOM_PROPERTIES, null));
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            AddActionInfo(new ActionInfo("$select_all", "UseCaseDiagram20"));
            // These two calls use the two-argument form with an array, unlike the neighbouring
            // three-argument calls that pass null.
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
            AddActionInfo(new ActionInfo("$show_hide", SUBJECTS_SHOW_HIDE));
            AddActionInfo(new ActionInfo("$hyperlinks", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlinks.dynamic", SUBJECTS_HYPERLINKS, null));
            AddActionInfo(new ActionInfo("$hyperlink_to_new_diagram", SUBJECTS_HYPERLINKS, null));          
            // Size optimization and routing of selected links work on the four node types. Routing
            // a single link and deleting a link point work on the two link types in
            // ROUTE_LINK_SUBJECTS.
            AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));
            AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
            AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));
         

            // The base class helper receives the four node types in SUBJECTS_ALIGNMENT.
            RegisterAlignmentActions(SUBJECTS_ALIGNMENT);

            AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
            AddActionInfo(new ActionInfo("$layout_inner_substructure", SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE, null));
            AddActionInfo(new ActionInfo("$arrange_links", SUBJECTS_ARRANGE_LINKS, null));

            // The expand, collapse and brief-view commands are tied to the diagram as a whole.
            AddActionInfo(new ActionInfo("$expand_all_elements", "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$collapse_all_elements", "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$brief_view_all_elements_on", "UseCaseDiagram20"));

            #region Drop down menus

            // This descriptor ties the generalization link to the diagram's toolbox. The variable
            // is then reused for a second descriptor for the association link, which differs only
            // in its last argument.
            IUIDescriptorInfo relatedToUseCaseDescriptor =
                            new UIDescriptorInfo(
                                                  DescriptorInfoType.FROM_ACTION,
                                                  ActionUseArea.TOOLBOX,
                                                  "UseCaseDiagram20",
                                                  40);
            AddActionInfo(new ActionInfo("$create_generalization_link_20", relatedToUseCaseDescriptor));

            relatedToUseCaseDescriptor =
                new UIDescriptorInfo(
                                      DescriptorInfoType.FROM_ACTION,
                                      ActionUseArea.TOOLBOX,
                                      "UseCaseDiagram20",
                                      165);
            AddActionInfo(new ActionInfo("$create_association_link_20", relatedToUseCaseDescriptor));

            #endregion

            #region Drop down menus

            // The generalization and association links both use SUBJECTS_GENERALIZATION_LINK,
            // which lists "Actor20" and "UseCase20". Extends and includes are tied to "UseCase20"
            // alone.
            AddActionInfo(new ActionInfo("$create_generalization_link_20", SUBJECTS_GENERALIZATION_LINK));
            AddActionInfo(new ActionInfo("$create_association_link_20", SUBJECTS_GENERALIZATION_LINK));
            AddActionInfo(new ActionInfo("$create_extends_link_20", "UseCase20"));
            AddActionInfo(new ActionInfo("$create_includes_link_20", "UseCase20"));

            #endregion

            #region new shorcut buttons

            // Note and image links can start from the node types or from another note or image
            // node, as listed in SUBJECTS_NOTE_LINK.
            AddActionInfo(new ActionInfo("$create_note_link", SUBJECTS_NOTE_LINK));
            AddActionInfo(new ActionInfo("$create_image_link", SUBJECTS_NOTE_LINK));
            // These compound ids join the link id and the node id, the same pattern the link-bound
            // node factories use.
            AddActionInfo(new ActionInfo("$create_note_link$create_note", "UseCaseDiagram20"));
            AddActionInfo(new ActionInfo("$create_image_link$create_image_node", "UseCaseDiagram20"));

            #endregion
        }

        #endregion

        #region ID_ACTION_ADD_SUBJECT

        /// <summary>
        /// This builds a subject as a "UseCaseClassifier20" element under "uml20", with colour RGB
        /// (200, 200, 200) and Color.Empty passed as the two colour arguments. The menu values 10,
        /// 15 and 20 are used for actor, subject and use case in every parent in this class.
        /// </summary>
        private static IAction CreateAddSubjectAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 15);

          IAction action = new BaseCreateNodeActionWithSpecColors(new ActionInitializer("$create_subject_20", ActionKind.ACT_PALETTE, menuUIDescriptor)
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Diagrams = { "UseCaseDiagram20" },
            Subjects = { "UseCaseDiagram20" },
          }, "UseCaseClassifier20", "uml20", System.Drawing.Color.FromArgb( 200, 200, 200 ), System.Drawing.Color.Empty 
          );

          return action;         
        }

        #endregion

        #region CreateSubjectFromToolboxAction

        /// <summary>
        /// The id joins the link id and "$create_subject_20". For example,
        /// "$create_association_link_20" gives "$create_association_link_20$create_subject_20". The
        /// link id is passed again just before the colours. Use is limited to the subject area on
        /// the diagram.
        /// </summary>
        private static IAction CreateSubjectWithLinkAction( string createLinkActionId )
        {
            ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( createLinkActionId, 15 );

            IAction action = new BaseCreateNodeActionWithSpecColors( new ActionInitializer( createLinkActionId + "$create_subject_20", ActionKind.ACT_PALETTE, menuUIDescriptor ) {
                UseAreas = { ActionUseArea.SUBJECT_AREA },
                Subjects = { "UseCaseDiagram20" },
            }, "UseCaseClassifier20", "uml20", createLinkActionId, System.Drawing.Color.FromArgb(200, 200, 200), System.Drawing.Color.Empty);
            return action;
        }


        /// <summary>
        /// The toolbox variant also accepts "rc:design:Namespace20" as a subject, and it is listed
        /// both in the toolbox and in the subject area.
        /// </summary>
        private static IAction CreateSubjectFromToolboxAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$create", 15 );

          IAction action = new BaseCreateNodeActionWithSpecColors(
                  new ActionInitializer( "$create_subject_20_toolbox", ActionKind.ACT_PALETTE, menuUIDescriptor )
                   {
                     UseAreas = { ActionUseArea.TOOLBOX, ActionUseArea.SUBJECT_AREA },
                     Diagrams = { "UseCaseDiagram20" },
                     Subjects = { "UseCaseDiagram20", "rc:design:Namespace20" },
                   }, "UseCaseClassifier20", "uml20", System.Drawing.Color.FromArgb( 200, 200, 200 ), System.Drawing.Color.Empty
                   );
          return action;
        }

        #endregion

        
        #region CreateSubjectInPackageAction
        /// <summary>
        /// This uses CreateUmlNodeAction rather than the diagram node actions. It lists no
        /// diagrams, and its subjects are a namespace or "Project", so it applies to model elements
        /// rather than canvas contents.
        /// </summary>
        private static IAction CreateSubjectInPackageAction()
        {
          ActionUIDescriptor descriptor = new ActionUIDescriptor( "$diagram.usecase20.elements", 15 );
          IAction action = new CreateUmlNodeAction( new ActionInitializer( "$create_subject_20_in_package", ActionKind.ACT_PALETTE, descriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Subjects = { "rc:design:Namespace20", "Project" },
          }, "UseCaseClassifier20", "uml20" );

          return action;
        }
        #endregion CreateSubjectInPackageAction

        #region ID_ACTION_ADD_ACTOR

        /// <summary>
        /// Actors are created with BaseCreateNodeAction and only the type name, with no package or
        /// colour arguments.
        /// </summary>
        private static IAction CreateAddActorAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$diagram.basic.create_new", 10 );

          IAction action = new BaseCreateNodeAction( new ActionInitializer( "$create_actor_20", ActionKind.ACT_PALETTE, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Diagrams = { "UseCaseDiagram20" },
            Subjects = { "UseCaseDiagram20" },
          }, "Actor20"
          );

          return action;         
        }

        /// <summary>
        /// The null stands in the argument slot where the subject factories pass "uml20". The link
        /// id comes after it.
        /// </summary>
        private static IAction CreateActorWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor(createLinkActionId, 10);

            IAction action = new BaseCreateNodeAction(new ActionInitializer(createLinkActionId + "$create_actor_20", ActionKind.ACT_PALETTE, menuUIDescriptor)
            {
                UseAreas = { ActionUseArea.SUBJECT_AREA },
                Subjects = { "UseCaseDiagram20" },
            }, "Actor20", null, createLinkActionId);
            return action;
        }

        #endregion

        #region CreateActorFromToolboxAction

        private static IAction CreateActorFromToolboxAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$create", 10 );

          IAction action = new BaseCreateNodeAction(
                  new ActionInitializer( "$create_actor_20_toolbox", ActionKind.ACT_PALETTE, menuUIDescriptor )
                   {
                     UseAreas = { ActionUseArea.TOOLBOX, ActionUseArea.SUBJECT_AREA },
                     Diagrams = { "UseCaseDiagram20" },
                     Subjects = { "UseCaseDiagram20", "rc:design:Namespace20" },
                   }, "Actor20" );
          return action;
        }

        #endregion

        #region CreateActorInPackageAction
        /// <summary>
        /// This has the same shape as the subject package variant, with "Actor20" and menu value
        /// 10.
        /// </summary>
        private static IAction CreateActorInPackageAction()
        {
          ActionUIDescriptor descriptor = new ActionUIDescriptor( "$diagram.usecase20.elements", 10 );
          IAction action = new CreateUmlNodeAction( new ActionInitializer( "$create_actor_20_in_package", ActionKind.ACT_PALETTE, descriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Subjects = { "rc:design:Namespace20", "Project" },
          }, "Actor20", "uml20" );

          return action;
        }
        #endregion CreateActorInPackageAction

        #region ID_ACTION_ADD_USE_CASE

        /// <summary>
        /// The null is the same slot where CreateUseCaseWithLinkAction passes its link id.
        /// "UseCaseClassifier20" among the subjects lets use cases be created inside a subject as
        /// well as on the diagram.
        /// </summary>
        private static IAction CreateAddUseCaseAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$diagram.basic.create_new", 20 );

          IAction action = new CreateUsecaseAction( new ActionInitializer( "$create_usecase_20", ActionKind.ACT_PALETTE, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Diagrams = { "UseCaseDiagram20" },
            Subjects = { "UseCaseDiagram20", "UseCaseClassifier20" },
          }, null );
          return action;         
        }

        /// <summary>
        /// For example, "$create_extends_link_20" gives the id
        /// "$create_extends_link_20$create_usecase_20", with that link id as the descriptor parent.
        /// </summary>
        private static IAction CreateUseCaseWithLinkAction(string createLinkActionId)
        {
            ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor(createLinkActionId, 20);

            IAction action = new CreateUsecaseAction(new ActionInitializer(createLinkActionId + "$create_usecase_20", ActionKind.ACT_PALETTE, menuUIDescriptor)
            {
                UseAreas = { ActionUseArea.SUBJECT_AREA },
                Subjects = { "UseCaseDiagram20", "UseCaseClassifier20" },
            }, createLinkActionId);
            return action;
        }
        #endregion

        #region CreateUseCaseFromToolboxAction

        /// <summary>
        /// The toolbox use case accepts diagram, subject and namespace subjects. That is one more
        /// subject than the diagram-menu variant has.
        /// </summary>
        private static IAction CreateUseCaseFromToolboxAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$create", 20 );

          IAction action = new CreateUsecaseAction(
                  new ActionInitializer( "$create_usecase_20_toolbox", ActionKind.ACT_PALETTE, menuUIDescriptor )
                   {
                     UseAreas = { ActionUseArea.TOOLBOX, ActionUseArea.SUBJECT_AREA },
                     Diagrams = { "UseCaseDiagram20" },
                     Subjects = { "UseCaseDiagram20", "UseCaseClassifier20", "rc:design:Namespace20" },
                   }, null );
          return action;
        }

        #endregion
        
        #region CreateUseCaseInPackageAction
        /// <summary>
        /// The use case package variant still uses CreateUsecaseAction with a null link id, unlike
        /// the subject and actor package variants, which use CreateUmlNodeAction.
        /// </summary>
        private static IAction CreateUseCaseInPackageAction()
        {
          ActionUIDescriptor descriptor = new ActionUIDescriptor( "$diagram.usecase20.elements", 20 );
          IAction action = new CreateUsecaseAction( new ActionInitializer( "$create_usecase_20_in_package", ActionKind.ACT_PALETTE, descriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Subjects = { "rc:design:Namespace20", "Project" },
          }, null );

          return action;
        }
        #endregion CreateUseCaseInPackageAction

        #region ID_ACTION_ADD_EXTENSION_POINT

        /// <summary>
        /// Extension points have "UseCase20" as their only subject and no Diagrams entry, so they
        /// are offered on a use case.
        /// </summary>
        private static IAction CreateAddExtensionPointAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$diagram.basic.create_new", 30 );

          IAction action = new BaseCreateNodeAction( new ActionInitializer( "$create_extension_point_20", ActionKind.ACT_PALETTE, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.DIAGRAM_AREA_MENUS, ActionUseArea.CANVAS_MENUS },
            Subjects = { "UseCase20" },
          }, "ExtensionPoint20"
          );

          return action;         
        }

        #endregion
   
        #region ID_ACTION_ADD_EXTENDS_LINK

        /// <summary>
        /// Link actions use ACT_LINK with the link element type "Extend20". The value 150 here and
        /// 160 for includes are the only values under "$create" above the node values 10, 15 and
        /// 20.
        /// </summary>
        private static IAction CreateAddExtendsLinkAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$create", 150 );

          IAction action = new BaseCreateLinkAction( new ActionInitializer( "$create_extends_link_20", ActionKind.ACT_LINK, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.TOOLBOX, ActionUseArea.SUBJECT_AREA },
            Diagrams = { "UseCaseDiagram20" },
          }, "Extend20"
          );
          return action;         
        }

        #endregion

        #region ID_ACTION_ADD_INCLUDES_LINK

        private static IAction CreateAddIncludesLinkAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$create", 160 );

          IAction action = new BaseCreateLinkAction( new ActionInitializer( "$create_includes_link_20", ActionKind.ACT_LINK, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.TOOLBOX, ActionUseArea.SUBJECT_AREA },
            Diagrams = { "UseCaseDiagram20" },
          }, "Include20"
          );
          return action;         
        }

        #endregion

        #region ID_ACTION_ADD_USE_CASE_DIAGRAM

        /// <summary>
        /// The diagram creation action is offered only in model view menus on a namespace or
        /// "Project". It passes "UseCaseDiagram20" as the diagram type.
        /// </summary>
        private static IAction CreateUseCaseDiagramAction()
        {
          ActionUIDescriptor menuUIDescriptor = new ActionUIDescriptor( "$diagram.basic.create_other_diagram", 105 );
          
          IAction action = new CreateUml20DiagramAction( new ActionInitializer( "$create_usecase_diagram_20", ActionKind.ACT_PALETTE, menuUIDescriptor )
          {
            UseAreas = { ActionUseArea.MODEL_VIEW_MENUS },
            Subjects = { "rc:design:Namespace20", "Project" },
          }, "UseCaseDiagram20" );

          return action;         
        }

        #endregion  
#endregion Private methods  

        #region Members

        /// <summary>
        /// Lists the node types plus the diagram. Copy and hyperlinks refer to this same array
        /// object.
        /// </summary>
        private static String[] SUBJECTS_CUT =
        {
            "Actor20",
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
            "ExtensionPoint20",
            "UseCaseDiagram20",
        };
        /// <summary>
        /// This is the same array reference, not a copy. Static initializers run in textual order,
        /// so moving this line above SUBJECTS_CUT would leave it null.
        /// </summary>
        private static String[] SUBJECTS_COPY = SUBJECTS_CUT;
        private static String[] SUBJECTS_PASTE =
        {
            "UseCase20",
            "UseCaseClassifier20",
            "UseCaseDiagram20",
        };
        /// <summary>
        /// The contents match SUBJECTS_CUT, but this is a separate array. Add-as-shortcut and
        /// navigation share this one.
        /// </summary>
        private static String[] SUBJECTS_DELETE_FROM_VIEW =
        {
            "Actor20",
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
            "ExtensionPoint20",
            "UseCaseDiagram20",
          };
        /// <summary>
        /// This is the largest list: node types, "classifierBehavior", the five link types and the
        /// diagram. Show-hide, custom properties and model-view selection all reference this same
        /// array.
        /// </summary>
        private static String[] SUBJECTS_DELETE =
        {
            "Actor20",
            "UseCase20",
            "ExtensionPoint20",
            "UseCaseClassifier20",
            "Behavior",
            "classifierBehavior",
            "Generalization20",
            "Implementation20",
            "KernelAssociation20",
            "Extend20",
            "Include20",
            "UseCaseDiagram20",
          };
          /// <summary>
          /// Contains the four node types, with no extension points, links or diagram. Partial
          /// layout reuses this exact array.
          /// </summary>
          static String[] SUBJECTS_ALIGNMENT =
          {
            "Actor20", 
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
          };
          /// <summary>
          /// Includes the node and link types but not "ExtensionPoint20" or the diagram.
          /// </summary>
          static String[] SUBJECTS_ARRANGE_LINKS =
          {
            "Actor20", 
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
            "classifierBehavior",
            "Generalization20",
            "Implementation20",
            "KernelAssociation20",
            "Extend20",
            "Include20",
            };
          static String[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
          /// <summary>
          /// Only subjects have an inner structure that can be laid out here.
          /// </summary>
          static String[] SUBJECTS_LAYOUT_INNER_SUBSTRUCTURE =
          {
            "UseCaseClassifier20",
          };

          /// <summary>
          /// Each alias is the same array object as its source, so a change to an element through
          /// any name is seen by all of them. Each alias must also come after its source in this
          /// file.
          /// </summary>
          static String[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
          static String[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;
          static String[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

          /// <summary>
          /// This is SUBJECTS_DELETE without "UseCaseDiagram20". Show-on-diagram references it
          /// directly.
          /// </summary>
          static String[] SUBJECTS_HIDE = new String[]  
            {
              "Actor20",
              "UseCase20",
              "ExtensionPoint20",
              "UseCaseClassifier20",
              "Behavior",
              "classifierBehavior",
              "Generalization20",
              "Implementation20",
              "KernelAssociation20",
              "Extend20",
              "Include20"
            };
          static String[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;
          /// <summary>
          /// Opening a diagram applies only to the use case diagram type.
          /// </summary>
          static String[] SUBJECTS_OPEN_DIAGRAM  = { "UseCaseDiagram20" };
          static String[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;	  
          static String[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;
          /// <summary>
          /// The contents match SUBJECTS_HIDE, but this is a separate array.
          /// </summary>
          static String[] SUBJECTS_RENAME = new String[]
          {
            "Actor20",
            "UseCase20",
            "ExtensionPoint20",
            "UseCaseClassifier20",
            "Behavior",
            "classifierBehavior",
            "Generalization20",
            "Implementation20",
            "KernelAssociation20",
            "Extend20",
            "Include20",
          };
          static String[] SUBJECTS_HYPERLINKS = SUBJECTS_CUT;
          /// <summary>
          /// The same four node types as SUBJECTS_ALIGNMENT, in separate arrays for size
          /// optimization and for routing selected links.
          /// </summary>
          static String[] OPTIMIZE_SIZE_SUBJECTS =
          {
            "Actor20",
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
          };
          static String[] ROUTE_SEL_LINKS_SUBJECTS =
          {
            "Actor20",
            "UseCase20",
            "UseCaseClassifier20",
            "Behavior",
          };
          /// <summary>
          /// Single-link routing and link point deletion apply to the extends and includes links.
          /// </summary>
          static String[] ROUTE_LINK_SUBJECTS =
          {
            "Extend20",
            "Include20"
          };

          /// <summary>
          /// Besides the node types, "Note" and "Image Node" are listed, so a note or image link
          /// can start from another note or image node.
          /// </summary>
          static String[] SUBJECTS_NOTE_LINK =
          {
            "Actor20",
            "UseCase20",
            "UseCaseClassifier20",
            "Note",
            "Image Node"            
          };
          /// <summary>
          /// Shared by the generalization and association link infos, limiting both to actors and
          /// use cases.
          /// </summary>
          static String[] SUBJECTS_GENERALIZATION_LINK =
          {
            "Actor20",
            "UseCase20",
          };

        #endregion
    }
}
