/*
 * Builds the diagram editor's command set and registers it with the host action framework: menu
 * groups, the actions themselves, and lists of element type names tied to some action ids. The
 * constructor runs three passes in a fixed order: groups, then actions, then action infos, each
 * through an Add method inherited from the base provider. Each action comes from a private
 * factory. The factory fills an ActionUIDescriptor with a group id, a number, and sometimes a
 * Windows Forms Keys value, plus localized menu text, description text and image keys. It then
 * wraps the descriptor in an ActionInitializer that carries the action id and the use areas.
 * Action infos link some of those ids, by string only, to static arrays of type names declared
 * near the end, several of which alias one another. Most texts come from the inherited
 * ResProvider, but the cut, copy, paste and delete actions take menu text and images from the core
 * provider returned by the property at the end.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.Diagram.Basics.Actions
{
    /// <summary>
    /// Each instance holds its own registrations. By the time the constructor returns, groups,
    /// actions and infos have all been added, so code that creates a provider gets a filled one.
    /// All state used here, apart from what the base class keeps, is in the static subject arrays.
    /// </summary>
    internal class DiagramActionsExtensionProvider : ActionExtensionProvider
    {
        /// <summary>
        /// The group argument goes straight to the base constructor and is not read again in this
        /// class. Action descriptors name groups such as '$edit' and '$diagram.basic.layout' by
        /// string, so the groups are added first and the actions that refer to them come after.
        /// </summary>
        public DiagramActionsExtensionProvider(string group) : base(group)
        {
            RegisterActionGroups();
            RegisterActions();
            // Action infos come last. Each one refers by id to an action string used in the
            // factories: for example, '$cut' matches the id CreateCutAction passes to its
            // ActionInitializer.
            RegisterActionInfos();
        }

        #region Registration

        /// <summary>
        /// Calls each factory below once and hands the new action to AddAction. A factory that is
        /// not listed here is never called, so a new action needs both a factory and a line in this
        /// method.
        /// </summary>
        private void RegisterActions()
        {
            // The four clipboard and delete actions come first. Unlike most actions in this class,
            // they take menu text and images from CoreResourceProvider rather than ResProvider.
            AddAction(CreateCutAction()); //D2.0
            AddAction(CreateCopyAction()); //D2.0
            AddAction(CreatePasteAction()); //D2.0
            AddAction(CreateDeleteAction()); //D2.0
            // Three rename entries share the '$edit' group, number 50 and the F2 key value. They
            // differ in id and use areas: '$rename_element' covers browser and editor,
            // '$rename_element_mv' covers the browser only, and '$rename_diagram' covers both but
            // uses its own action class.
            AddAction(CreateRenameElementAction()); //D2.0
            AddAction(CreateRenameElementActionInMV()); //D2.0
            AddAction(CreateRenameDiagramAction()); //D2.0
            // The layout group numbers are 10 for full layout, 11 for printing layout, 12 for
            // partial layout, 13 for inner substructure, 14 for arranging links and 20 for routing
            // all links. The registration order here differs from that numbering.
            AddAction(CreateDoArrangeLinksAction());
            AddAction(CreateDoPartialLayoutAction());
            AddAction(CreateLayoutInnerSubstructureAction()); //D2.0
            AddAction(CreateDoFullLayoutAction());
            AddAction(CreateDoFullLayoutForPrintingAction());
            AddAction(CreateDoRouteAllLinksAction());
            AddAction(CreateDoRouteSelLinksAction());
            AddAction(CreateDoRouteLinkAction());
            // Both optimize-size actions use '$diagram.basic.layout' with the same number, 30.
            // Only the selected-size one has an action info, which links it to
            // OPTIMIZE_SIZE_SUBJECTS.
            AddAction(CreateOptimizeAllSizeAction());
            AddAction(CreateOptimizeSelectedSizeAction());
            // The expand, collapse and brief view entries sit in the layout group: 40, 41 and 43
            // for single-element actions, and 33 to 36 for the all-elements actions.
            AddAction(CreateExpandElementAction());
            AddAction(CreateCollapseElementAction());
            AddAction(CreateBriefViewAction());
            AddAction(CreateExpandAllElementsAction());
            AddAction(CreateCollapseAllElementsAction());
            AddAction(CreateBriefViewElementsOnAction());
            AddAction(CreateBriefViewElementsOffAction());
            AddAction(CreateHideAction());
            AddAction(CreateShowHideAction());
            // The zoom entries use the Keys values Add, Subtract, Divide and Multiply, which are
            // 107, 109, 111 and 106 once cast to int, at numbers 10, 20, 30 and 40 in
            // '$diagram.basic.zoom'.
            AddAction(CreateZoomInAction());
            AddAction(CreateZoomOutAction());
            AddAction(CreateToActualSizeAction());
            AddAction(CreateFitInWindowAction());
            AddAction(CreateUpdateDiagramAction());
            AddAction(CreateDeleteFromViewAction()); //D2.0
            AddAction(CreateDeleteLinkPointAction()); //D2.0
            AddAction(CreatePasteShortcutAction()); //D2.0
            AddAction(CreateSelectInModelViewAction()); //D2.0
            AddAction(CreateNavigateToElementAction()); //D2.0
            AddAction(CreateSelectAllAction()); //D2.0
            // Alignment actions are added in the order left, right, top, bottom, center X, center
            // Y. Their numbers in '$diagram.basic.alignment' are 40, 30, 10, 20, 50 and 60, so
            // ordering by number would put top first and center Y last.
            AddAction(CreateAlignLeftAction());
            AddAction(CreateAlignRightAction());
            AddAction(CreateAlignTopAction());
            AddAction(CreateAlignBottomAction());
            AddAction(CreateAlignCenterXAction());
            AddAction(CreateAlignCenterYAction());
            AddAction(CreateAddDiagramItemAction());
            // Find is the only action here whose sole use area is SYSTEM and whose descriptor gets
            // no menu text, description or image.
            AddAction(CreateFindAction());
        }

        /// <summary>
        /// Pairs action ids with the element type arrays declared below. The first fifteen entries
        /// pass a third argument of null and the last five use the two-argument constructor. Each
        /// id must spell exactly the string given to an ActionInitializer, because a shared string
        /// is the only link between the two in this file.
        /// </summary>
        private void RegisterActionInfos()
        {
            // '$cut' and '$copy' get the same array, because SUBJECTS_COPY is assigned
            // SUBJECTS_CUT. That array holds three names: Object, Note and Image Node.
            AddActionInfo(new ActionInfo("$cut", SUBJECTS_CUT, null));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
            AddActionInfo(new ActionInfo("$copy", SUBJECTS_COPY, null));
            // '$delete' gets SUBJECTS_DELETE, which has seven names. It adds Note Link, the
            // dependency link, Image Point and Image Link to the three node types used by cut and
            // copy.
            AddActionInfo(new ActionInfo("$delete", SUBJECTS_DELETE, null));
            // SUBJECTS_DELETE_FROM_VIEW holds the same three names as SUBJECTS_CUT, but it is a
            // separate array instance.
            AddActionInfo(new ActionInfo("$delete_from_view", SUBJECTS_DELETE_FROM_VIEW, null));
            AddActionInfo(new ActionInfo("$add_as_shortcut", SUBJECTS_ADD_AS_SHORTCUT, null));
            // SUBJECTS_SHOW_ON_DIAGRAM is an alias of SUBJECTS_HIDE, so this entry uses the same
            // six names as '$hide' below.
            AddActionInfo(new ActionInfo("$show_elements_on_diagram", SUBJECTS_SHOW_ON_DIAGRAM, null));
            // All six alignment ids share the single SUBJECTS_ALIGNMENT instance.
            // '$do_partial_layout' gets that same instance through the alias
            // SUBJECTS_PARTIAL_LAYOUT.
            AddActionInfo(new ActionInfo("$align_left", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$align_right", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$align_top", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$align_bottom", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$align_center_x", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$align_center_y", SUBJECTS_ALIGNMENT, null));
            AddActionInfo(new ActionInfo("$do_partial_layout", SUBJECTS_PARTIAL_LAYOUT, null));
            // SUBJECTS_SELECT_IN_MODEL_VIEW is a third alias of SUBJECTS_HIDE.
            AddActionInfo(new ActionInfo("$select_element_in_model_view", SUBJECTS_SELECT_IN_MODEL_VIEW, null));
            // OPTIMIZE_SIZE_SUBJECTS has 25 names. ROUTE_SEL_LINKS_SUBJECTS has 23 and lacks
            // 'rc:AssociationClass' and 'Constraint', so those two types appear only in the
            // optimize list.
            AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));
            AddActionInfo(new ActionInfo("$do_route_sel_links", ROUTE_SEL_LINKS_SUBJECTS));
            // '$do_route_link' and '$delete_link_point' are both tied to ROUTE_LINK_SUBJECTS, the
            // 13 link type names, not to the node type lists used by the entries above.
            AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$hide", SUBJECTS_HIDE));
        }

        /// <summary>
        /// Declares the menu groups that the action descriptors name. Every group has an id and a
        /// number. Some also take the flag true and a localized text, which is fetched once here
        /// through ResProvider.GetString. Some end with another group's id. Every group named that
        /// way ('$diagram.basic.add', '$diagram.basic.view', '$diagram.basic.link') is added before
        /// the groups that name it.
        /// </summary>
        private void RegisterActionGroups()
        {
            // In this class, '$edit' holds the rename, delete, delete-from-view,
            // delete-link-point, paste-shortcut, select-all, find, cut, copy and paste actions,
            // and '$source_navigation' holds the model view and navigate-to-element actions.
            AddActionGroup(new ActionGroup("$default", 30));
            AddActionGroup(new ActionGroup("$create", 8));
            AddActionGroup(new ActionGroup("$edit", 15));
            AddActionGroup(new ActionGroup("$wizards", 5));
            AddActionGroup(new ActionGroup("$export", 35));
            AddActionGroup(new ActionGroup("$select", 55));
            AddActionGroup(new ActionGroup("$source_navigation", 11));
            // The two go-to groups share number 11 with '$source_navigation'. Unlike it, they pass
            // the flag true together with a localized menu text.
            AddActionGroup(new ActionGroup("$go_to_definition", 11, true, ResProvider.GetString("menu_text_goto_definition"))); //D2.0
            AddActionGroup(new ActionGroup("$go_to_declaration", 11, true, ResProvider.GetString("menu_text_goto_declaration"))); //D2.0

            // '$diagram.basic.insert' takes only an id and a number. The add group that follows
            // carries the localized create-new text.
            AddActionGroup(new ActionGroup("$diagram.basic.insert", 3));
            // Four groups below end with '$diagram.basic.add' and use numbers 1 to 4.
            // CreateAddDiagramItemAction places its action in one of them,
            // '$diagram.basic.create_other_diagram'.
            AddActionGroup(new ActionGroup("$diagram.basic.add", 6, true, ResProvider.GetString("menu_text_create_new")));
            AddActionGroup(new ActionGroup("$diagram.basic.create_new", 1, "$diagram.basic.add"));
            AddActionGroup(new ActionGroup("$diagram.basic.create_diagram", 2, "$diagram.basic.add"));
            AddActionGroup(new ActionGroup("$diagram.basic.create_other_diagram", 3, "$diagram.basic.add"));
            AddActionGroup(new ActionGroup("$diagram.elements", 4, "$diagram.basic.add"));

            // Zoom, layout, alignment and update name '$diagram.basic.view' as their last
            // argument. The route-selected-links, route-link, hide and show-hide descriptors place
            // their actions directly in '$diagram.basic.view' rather than in one of those groups.
            AddActionGroup(new ActionGroup("$diagram.basic.view", 33));
            AddActionGroup(new ActionGroup("$diagram.basic.zoom", 30, true, ResProvider.GetString("menu_text_zoom"), "$diagram.basic.view"));
            AddActionGroup(
                new ActionGroup("$diagram.basic.layout", 20, true, ResProvider.GetString("menu_text_layout"),
                                "$diagram.basic.view"));
            AddActionGroup(
                new ActionGroup("$diagram.basic.alignment", 21, true, ResProvider.GetString("menu_text_alignment"),
                                "$diagram.basic.view"));
            // Update uses the three-argument form: an id, a number and the group it names, with no
            // flag and no text. The F5 update action goes here.
            AddActionGroup(new ActionGroup("$diagram.basic.update", 35, "$diagram.basic.view"));

            // '$diagram.basic.link' is declared before '$diagram.basic.link_type', which names it.
            // This follows the same before-use order as every other group reference in this
            // method.
            AddActionGroup(new ActionGroup("$diagram.basic.note", 100));
            AddActionGroup(new ActionGroup("$diagram.basic.link", 38));
            AddActionGroup(new ActionGroup("$diagram.basic.link_type", 1, true, ResProvider.GetString("menu_text_link_type"), "$diagram.basic.link"));

            // 10000 is the largest number given to any group in this method.
            AddActionGroup(new ActionGroup("$diagram.basic.properties", 10000));
        }

        #endregion Registration

        #region Action creation

        /// <summary>
        /// Builds the element rename command in '$edit', with number 50 and F2 as the key value
        /// (113 as an int). It uses the two-argument ActionInitializer form, which takes no
        /// ActionKind; brief view, find and the four clipboard and delete factories use the same
        /// form. The UseAreas collection initializer calls Add on the collection the initializer
        /// already holds; it does not assign a new collection.
        /// </summary>
        private IAction CreateRenameElementAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 50, (int)Keys.F2);

            // Both texts are resource keys looked up through ResProvider. All three rename
            // factories use these same two keys, so they show identical menu and description text.
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_rename", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_rename_description", ResProvider); //D2.0

            return
                new RenameAction(new AbstractAction.ActionInitializer("$rename_element", actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.BROWSER,
                                ActionUseArea.EDITOR
                            }
                    });
        }

        /// <summary>
        /// The descriptor values are the same as in CreateRenameElementAction, and the same
        /// RenameAction class is built. Only the id '$rename_element_mv' and the single BROWSER
        /// area differ.
        /// </summary>
        private IAction CreateRenameElementActionInMV()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 50, (int)Keys.F2);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_rename", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_rename_description", ResProvider); //D2.0

            return
                new RenameAction(new AbstractAction.ActionInitializer("$rename_element_mv", actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.BROWSER
                            }
                    });
        }

        /// <summary>
        /// Same descriptor and the same two areas as the element rename, but the initializer goes
        /// to RenameDiagramAction under the id '$rename_diagram'.
        /// </summary>
        private IAction CreateRenameDiagramAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 50, (int)Keys.F2);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_rename", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_rename_description", ResProvider); //D2.0

            return
                new RenameDiagramAction(new AbstractAction.ActionInitializer("$rename_diagram", actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.BROWSER,
                                ActionUseArea.EDITOR
                            }
                    });
        }

        /// <summary>
        /// The layout factories keep the initializer in a local variable, pass ActionKind.ACTION
        /// explicitly, and add EDITOR with UseAreas.Add before building the action. For the
        /// UseAreas collection, this is the same as the object-initializer syntax used by most
        /// other factories.
        /// </summary>
        private IAction CreateDoFullLayoutAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 10);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_full_layout", ResProvider);
            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$do_full_layout", ActionKind.ACTION, actionDescriptor);
            // The description is set after the initializer has been built, on the same descriptor
            // object that was passed to it.
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_do_full_layout",
                                               ResProvider); //D2.0
            // The five layout factories that set an image all use the 'mn_layout' key.
            // Route-all-links, in the same group, sets no image.
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_layout", ResProvider);
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new FullLayoutAction(actionInitializer);
        }

        /// <summary>
        /// Same steps as CreateDoFullLayoutAction, with number 11, its own id, its own text keys
        /// and the FullLayoutForPrintingAction class.
        /// </summary>
        private IAction CreateDoFullLayoutForPrintingAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 11);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_full_layout_for_printing",
                                               ResProvider);
            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$do_full_layout_for_printing", ActionKind.ACTION, actionDescriptor);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_do_full_layout_for_printing", ResProvider); //D2.0
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_layout", ResProvider);
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new FullLayoutForPrintingAction(actionInitializer);
        }

        //Each link is arrangd
        private IAction CreateDoArrangeLinksAction()
        {
            // Number 14 is the highest of the layout entries that use 'mn_layout'.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 14);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_arrange_links", ResProvider);

            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$arrange_links", ActionKind.ACTION, actionDescriptor);
            // This description key is the one CreateDoPartialLayoutAction uses, so arrange links
            // and partial layout show the same description text.
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_do_partial_layout", ResProvider); //D2.0
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_layout", ResProvider);
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new ArrangeLinksAction(actionInitializer);
        }

        /// <summary>
        /// Number 12. The '$do_partial_layout' id is also registered as an action info, which ties
        /// it to the three names in SUBJECTS_ALIGNMENT.
        /// </summary>
        private IAction CreateDoPartialLayoutAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 12);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_partial_layout", ResProvider);

            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$do_partial_layout", ActionKind.ACTION, actionDescriptor);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_do_partial_layout", ResProvider); //D2.0
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_layout", ResProvider);
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new PartialLayoutAction(actionInitializer);
        }

        /// <summary>
        /// Number 13, between partial layout and arrange links. It follows the same steps with its
        /// own id, texts and action class.
        /// </summary>
        private IAction CreateLayoutInnerSubstructureAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 13);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_layout_inner_substructure",
                                               ResProvider);
            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$layout_inner_substructure", ActionKind.ACTION, actionDescriptor);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_layout_inner_substructure", ResProvider); //D2.0
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_layout", ResProvider);
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new LayoutInnerSubstructureAction(actionInitializer);
        }

        /// <summary>
        /// Number 20 in the layout group. It has no image and no action info for its id, so no
        /// subject list is tied to it in this class.
        /// </summary>
        private IAction CreateDoRouteAllLinksAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 20);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_route_all_links", ResProvider);
            AbstractAction.ActionInitializer actionInitializer =
                new AbstractAction.ActionInitializer("$do_route_all_links", ActionKind.ACTION, actionDescriptor);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_do_route_all_links",
                                               ResProvider); //D2.0
            actionInitializer.UseAreas.Add(ActionUseArea.EDITOR);
            return new RouteAllLinksAction(actionInitializer);
        }

        /// <summary>
        /// This entry goes directly into '$diagram.basic.view' at number 21. Its id has an action
        /// info that links it to the 23 node type names in ROUTE_SEL_LINKS_SUBJECTS.
        /// </summary>
        private IAction CreateDoRouteSelLinksAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.view", 21);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_route_sel_links", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_do_route_sel_links",
                                               ResProvider); //D2.0
            return
                new RouteSelLinksAction(
                    new AbstractAction.ActionInitializer("$do_route_sel_links", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        /// <summary>
        /// Builds the same RouteSelLinksAction class as the previous factory. The two differ in id,
        /// number (22), texts, and the subject list tied to each id: this id maps to the 13 link
        /// type names.
        /// </summary>
        private IAction CreateDoRouteLinkAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.view", 22);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_do_route_link", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_do_route_link",
                                               ResProvider); //D2.0
            return
                new RouteSelLinksAction(
                    new AbstractAction.ActionInitializer("$do_route_link", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        /// <summary>
        /// Number 30 in the layout group, the same as CreateOptimizeSelectedSizeAction, which
        /// covers selected elements rather than all of them.
        /// </summary>
        private IAction CreateOptimizeAllSizeAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 30);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_optimize_all_size", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_optimize_all_size",
                                               ResProvider); //D2.0
            return
                new OptimizeAllSizeAction(new AbstractAction.ActionInitializer("$optimize_all_size", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        /// <summary>
        /// Number 40 in '$diagram.basic.view'. The '$hide' action info ties it to SUBJECTS_HIDE,
        /// whose six names also serve three alias fields.
        /// </summary>
        private IAction CreateHideAction()
        {
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.view", 40);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_hide", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_hide",
                                               ResProvider); //D2.0
            return
                new HideAction(new AbstractAction.ActionInitializer("$hide", ActionKind.ACTION, actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.EDITOR
                            }
                    });
        }

        //D2.0 BEGIN
        private IAction CreateShowHideAction()
        {
            // Number 50, after hide at 40, in the same view group. Its id, '$show_hide', has no
            // action info in this class.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.view", 50);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_show_hide", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_show_hide",
                                               ResProvider);
            return
                new ShowHideAction(new AbstractAction.ActionInitializer("$show_hide", ActionKind.ACTION, actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.EDITOR
                            }
                    });
        }

        //D2.0 END
        private IAction CreateOptimizeSelectedSizeAction()
        {
            // Its id is linked to OPTIMIZE_SIZE_SUBJECTS, the 25-name list, through the
            // '$optimize_selected_size' action info.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 30);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_optimize_selected_size", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_optimize_selected_size", ResProvider); //D2.0
            return
                new OptimizeSelectedSizeAction(
                    new AbstractAction.ActionInitializer("$optimize_selected_size", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateExpandElementAction()
        {
            // Expand at 40 and collapse at 41 are the single-element pair. The all-elements pair
            // sits lower, at 33 and 34.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 40);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_expand_element", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_expand_element",
                                               ResProvider);
            return
                new ExpandElementAction(
                    new AbstractAction.ActionInitializer("$expand_element", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateCollapseElementAction()
        {
            // This mirrors CreateExpandElementAction, with number 41, the collapse text keys and
            // the CollapseElementAction class.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 41);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_collapse_element", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_collapse_element",
                                               ResProvider);
            return
                new CollapseElementAction(
                    new AbstractAction.ActionInitializer("$collapse_element", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateExpandAllElementsAction()
        {
            // Number 33, one below the collapse-all entry at 34, with its own text keys and action
            // class.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 33);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_expand_all_elements", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_expand_all_elements", ResProvider);
            return
                new ExpandAllElementsAction(
                    new AbstractAction.ActionInitializer("$expand_all_elements", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateCollapseAllElementsAction()
        {
            // Number 34 pairs with expand-all at 33. The brief-view-on and brief-view-off toggles
            // follow at 35 and 36.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 34);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_collapse_all_elements", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_collapse_all_elements", ResProvider);
            return
                new CollapseAllElementsAction(
                    new AbstractAction.ActionInitializer("$collapse_all_elements", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateBriefViewAction()
        {
            // Brief view is the only layout-group action built with the two-argument initializer,
            // so no ActionKind is passed for it here.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 43);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_brief_view", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_brief_view",
                                               ResProvider);
            return
                new BriefElementViewAction(
                    new AbstractAction.ActionInitializer("$brief_view", actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateBriefViewElementsOnAction()
        {
            // Number 35. The off counterpart below is at 36, and both use the three-argument
            // initializer with ActionKind.ACTION.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 35);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_brief_view_all_elements_on",
                                               ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_brief_view_all_elements_on", ResProvider);
            return
                new BriefViewElementsOnAction(
                    new AbstractAction.ActionInitializer("$brief_view_all_elements_on", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateBriefViewElementsOffAction()
        {
            // Number 36. It mirrors the brief-view-on factory, with off text keys and the
            // BriefViewElementsOffAction class.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.layout", 36);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_brief_view_all_elements_off",
                                               ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION,
                                               "action_description_text_brief_view_all_elements_off", ResProvider);
            return
                new BriefViewElementsOffAction(
                    new AbstractAction.ActionInitializer("$brief_view_all_elements_off", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateZoomInAction()
        {
            // Keys.Add is 107 as an int. The zoom factories are the only ones in the zoom group,
            // at 10, 20, 30 and 40.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.zoom", 10, (int)Keys.Add);
            //D2.0
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_zoom_in", ResProvider);

            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_zoom_in",
                                               ResProvider);
            return
                new ZoomInAction(new AbstractAction.ActionInitializer("$zoom_in", ActionKind.ACTION, actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.EDITOR
                            }
                    });
        }

        private IAction CreateZoomOutAction()
        {
            // Keys.Subtract is 109 as an int; the entry number is 20.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.zoom", 20, (int)Keys.Subtract);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_zoom_out", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_zoom_out",
                                               ResProvider);
            return
                new ZoomOutAction(new AbstractAction.ActionInitializer("$zoom_out", ActionKind.ACTION, actionDescriptor)
                    {
                        UseAreas =
                            {
                                ActionUseArea.EDITOR
                            }
                    });
        }

        private IAction CreateToActualSizeAction()
        {
            // Keys.Divide is 111 as an int; the entry number is 30. The action class is
            // SetActualSizeAction.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.zoom", 30, (int)Keys.Divide);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_to_actual_size", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_to_actual_size",
                                               ResProvider);
            return
                new SetActualSizeAction(
                    new AbstractAction.ActionInitializer("$to_actual_size", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateFitInWindowAction()
        {
            // Keys.Multiply is 106 as an int; the entry number is 40, the highest in the zoom
            // group.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.zoom", 40, (int)Keys.Multiply);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_fit_in_window", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_fit_in_window",
                                               ResProvider);
            return
                new FitInWindowAction(new AbstractAction.ActionInitializer("$fit_in_window", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateUpdateDiagramAction()
        {
            // F5 is 116 as an int. This is the only action placed in '$diagram.basic.update'.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.update", 10, (int)Keys.F5);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_update_diagram", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_update_diagram",
                                               ResProvider);
            return
                new UpdateDiagramAction(
                    new AbstractAction.ActionInitializer("$update_diagram", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        /// <summary>
        /// Placed in '$edit' at 45, with no key value, for both editor and browser. Its id maps to
        /// SUBJECTS_DELETE_FROM_VIEW, which has the same three names as SUBJECTS_CUT.
        /// </summary>
        private IAction CreateDeleteFromViewAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 45);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_delete_from_view", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_delete_from_view",
                                               ResProvider); //D2.0

            return
                new DeleteFromViewAction(
                    new AbstractAction.ActionInitializer("$delete_from_view", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.BROWSER
                                }
                        });
        }

        private IAction CreateDeleteLinkPointAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 47, (int)Keys.Delete);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_delete_link_point", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_delete_link_point",
                                               ResProvider); //D2.0

            return
                new DeleteLinkPointAction(
                    new AbstractAction.ActionInitializer("$delete_link_point", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreatePasteShortcutAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 35);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_paste_shortcut", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_paste_shortcut",
                                               ResProvider); //D2.0

            return
                new PasteShortcutAction(
                    new AbstractAction.ActionInitializer("$paste_shortcut", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.BROWSER
                                }
                        });
        }

        private IAction CreateSelectInModelViewAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$source_navigation", 4);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_select_in_model_view", ResProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "menu_synchronize_model_view", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_select_in_model_view",
                                               ResProvider); //D2.0
            return
                new SelectInModelViewAction(new AbstractAction.ActionInitializer("$select_element_in_model_view", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateNavigateToElementAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$source_navigation", 5);

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_navigate_to_element", ResProvider);

            return
                new NavigateToElementAction(
                    new AbstractAction.ActionInitializer("$navigate_to_element", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.BROWSER
                                }
                        });
        }

        private IAction CreateSelectAllAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 50, (int)(Keys.Control | Keys.A));

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_select_all", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_select_all",
                                               ResProvider); //D2.0

            return
                new SelectAllAction(new AbstractAction.ActionInitializer("$select_all", ActionKind.ACTION, actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.EDITOR
                                }
                        });
        }

        private IAction CreateAddDiagramItemAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$diagram.basic.create_other_diagram", 60, (int)(Keys.Control | Keys.Shift | Keys.D));

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_add_new_diagram", ResProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "tp_project16", ResProvider);
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_text_add_new_diagram",
                                               ResProvider); //D2.0

            // This is the only action here built with ActionKind.ACTIVE_ELEMENT. It is also the
            // only one that fills Subjects directly in its initializer, with three names, rather
            // than through RegisterActionInfos. The collection initializer adds these names to the
            // existing Subjects collection.
            return
                new AddNewDiagramAction(new AbstractAction.ActionInitializer("$add_new_diagram", ActionKind.ACTIVE_ELEMENT,
                                                                actionDescriptor)
                {
                    UseAreas =
                        {
                            ActionUseArea.BROWSER,
                            ActionUseArea.EDITOR
                        },
                    Subjects = {"Project", "rc:Namespace", "Package Diagram" }
                });
        }

        /// <summary>
        /// The six align factories spell out full namespaces and type the local as the concrete
        /// ActionUIDescriptor class. The calls resolve to the same types and the same inherited
        /// ResProvider that the short names elsewhere reach through the using directives.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignLeftAction()
        {
            // Number 40. The alignment numbers run from 10 (top) to 60 (center Y).
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 40);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_left", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_left", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return new AlignLeftAction(new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_left", Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION, actionDescriptor)
            {
                UseAreas =
                                {
                                    Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                }
            });
        }

        /// <summary>
        /// Number 30, placed after bottom at 20 and before left at 40.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignRightAction()
        {
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor = new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 30);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_right", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_right", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return new AlignRightAction(new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_right", Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION, actionDescriptor)
            {
                UseAreas =
                                {
                                    Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                }
            });
        }

        /// <summary>
        /// Number 10, the lowest alignment number.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignTopAction()
        {
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor =
                new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 10);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_top", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_top", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return
                new AlignTopAction(
                    new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_top", Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION, actionDescriptor)
                    {
                        UseAreas =
                                        {
                                            Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                        }
                    });
        }

        /// <summary>
        /// Number 20, between top and right.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignBottomAction()
        {
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor =
                new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 20);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_bottom", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_bottom", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return
                new AlignBottomAction(new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_bottom",
                                                              Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION,
                                                              actionDescriptor)
                {
                    UseAreas =
                                    {
                                        Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                    }
                });
        }

        /// <summary>
        /// Number 50. Its id, '$align_center_x', has an action info that uses SUBJECTS_ALIGNMENT,
        /// like the other five.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignCenterXAction()
        {
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor =
                new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 50);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_centerx", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_centerx", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return
                new AlignCenterXAction(new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_center_x",
                                                                Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION,
                                                                actionDescriptor)
                {
                    UseAreas =
                                    {
                                        Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                    }
                });
        }

        /// <summary>
        /// Number 60, the highest alignment number, with the SUBJECTS_ALIGNMENT action info like
        /// the rest.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Actions.IAction CreateAlignCenterYAction()
        {
            Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor actionDescriptor =
                new Elrevia.Together.OpenAPI3.Actions.Utils.ActionUIDescriptor("$diagram.basic.alignment", 60);

            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.MENU, "menu_text_align_centery", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);
            actionDescriptor.SetUIResourceText(Elrevia.Together.OpenAPI3.Actions.ActionUIResource.DESCRIPTION, "action_description_align_centery", Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);

            return
                new AlignCenterYAction(new Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer("$align_center_y",
                                                                Elrevia.Together.OpenAPI3.Actions.ActionKind.ACTION,
                                                                actionDescriptor)
                {
                    UseAreas =
                                    {
                                        Elrevia.Together.OpenAPI3.Actions.ActionUseArea.EDITOR
                                    }
                });
        }

        /// <summary>
        /// Number 1000 is the largest number given to any '$edit' entry. No texts or images are
        /// set, and SYSTEM is the only use area.
        /// </summary>
        private IAction CreateFindAction()
        {
            IActionUIDescriptorEx action_descriptor = new ActionUIDescriptor("$edit", 1000);

            return new FindAction(new AbstractAction.ActionInitializer("$find", action_descriptor) { UseAreas = { ActionUseArea.SYSTEM } });
        }

        //D2.0
        private IAction CreateCutAction()
        {
            // Control plus X is 0x20000 + 88 = 131160. Cut, copy and paste use '$edit' numbers 10,
            // 20 and 30.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 10, (int)(Keys.Control | Keys.X));

            // Each use of CoreResourceProvider calls ResManager.CoreResourceProvider() again,
            // because the property stores nothing. This factory sets no description.
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_cut", this.CoreResourceProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_cut", this.CoreResourceProvider);

            return
                new CutAction(
                    new AbstractAction.ActionInitializer("$cut", actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.BROWSER,
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.SYSTEM
                                }
                        });
        }

        private IAction CreateCopyAction()
        {
            // Control plus C is 0x20000 + 67 = 131139. As with cut, menu text and image come from
            // the core provider and no description is set.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 20, (int)(Keys.Control | Keys.C));

            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_copy", this.CoreResourceProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_copy", this.CoreResourceProvider);

            return
                new CopyAction(
                    new AbstractAction.ActionInitializer("$copy", actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.BROWSER,
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.SYSTEM
                                }
                        });
        }

        private IAction CreatePasteAction()
        {
            //D2.0
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 30, (int)(Keys.Control | Keys.V));
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_paste", this.CoreResourceProvider);
            // Paste mixes two providers: the menu text and image come from the core provider, and
            // the description key 'Paste.Description' comes from ResProvider.
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "Paste.Description", ResProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_paste", this.CoreResourceProvider);

            return
                new PasteAction(
                    new AbstractAction.ActionInitializer("$paste", actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.BROWSER,
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.SYSTEM
                                }
                        });
        }

        //D2.0
        private IAction CreateDeleteAction()
        {
            // Keys.Delete is 46 as an int; the entry number in '$edit' is 40.
            IActionUIDescriptorEx actionDescriptor = new ActionUIDescriptor("$edit", 40, (int)Keys.Delete);
            actionDescriptor.SetUIResourceText(ActionUIResource.MENU, "menu_text_delete", this.CoreResourceProvider);
            actionDescriptor.SetUIResourceImage(ActionUIResource.IMAGE, "mn_delete", this.CoreResourceProvider);
            // Like paste, the description key 'Delete.Description' is read from ResProvider, while
            // the menu text and image come from the core provider.
            actionDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "Delete.Description",
                                               ResProvider); //D2.0

            return
                new DeleteAction(
                    new AbstractAction.ActionInitializer("$delete", actionDescriptor)
                        {
                            UseAreas =
                                {
                                    ActionUseArea.BROWSER,
                                    ActionUseArea.EDITOR,
                                    ActionUseArea.SYSTEM
                                }
                        });
        }

        #endregion Action creation

        #region Action names

        /// <summary>
        /// The subject arrays are static and not readonly. Several fields below point to the same
        /// array instance, so a change to one element would be seen through every alias.
        /// </summary>
        private static string[] SUBJECTS_CUT = new[] { "Object", "Note", "Image Node"};
        /// <summary>
        /// Static field initializers run in textual order, so SUBJECTS_CUT on the line above is
        /// already set when this alias is assigned. Moving this line above it would leave
        /// SUBJECTS_COPY null.
        /// </summary>
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        /// <summary>
        /// This array has the same three names as SUBJECTS_CUT but is a separate instance, so it is
        /// not affected by anything that changes the cut array.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new[]
                                                                {
                                                                    "Object", "Note", "Image Node"
                                                                };

        /// <summary>
        /// This 25-name list mixes 'rc:'-prefixed type names with plain names.
        /// 'rc:AssociationClass' and 'Constraint' appear here but not in ROUTE_SEL_LINKS_SUBJECTS.
        /// </summary>
        private static string[] OPTIMIZE_SIZE_SUBJECTS = new[]
                                                             {
                                                                 "Activity",
                                                                 "Actor",
                                                                 "rc:Namespace",
                                                                 "rc:Class",
                                                                 "rc:AssociationClass",
                                                                 "rc:Interface",
                                                                 "rc:Struct",
                                                                 "rc:Enum",
                                                                 "rc:Delegate",
                                                                 "Component",
                                                                 "Decision",
                                                                 "Synchronization Bar",
                                                                 "History",
                                                                 "Node",
                                                                 "Note",
                                                                 "Constraint",
                                                                 "Object",
                                                                 "Signal Receipt",
                                                                 "Signal Sending",
                                                                 "State",
                                                                 "Subsystem",
                                                                 "Swimlane",
                                                                 "System Boundary",
                                                                 "Use Case",
                                                                 "Image Node"
                                                             };

        /// <summary>
        /// This list has 23 node type names and no link names. It is linked only to
        /// '$do_route_sel_links'.
        /// </summary>
        private static string[] ROUTE_SEL_LINKS_SUBJECTS = new[]
                                                               {
                                                                   "rc:Namespace",
                                                                   "rc:Class",
                                                                   "rc:Interface",
                                                                   "rc:Struct",
                                                                   "rc:Enum",
                                                                   "rc:Delegate",
                                                                   "Activity",
                                                                   "Actor",
                                                                   "Component",
                                                                   "Decision",
                                                                   "Synchronization Bar",
                                                                   "History",
                                                                   "Node",
                                                                   "Note",
                                                                   "Object",
                                                                   "Signal Receipt",
                                                                   "Signal Sending",
                                                                   "State",
                                                                   "Subsystem",
                                                                   "Swimlane",
                                                                   "System Boundary",
                                                                   "Use Case",
                                                                   "Image Node"
                                                               };

        /// <summary>
        /// This list has 13 link type names, some 'rc:design:'-prefixed and some plain. It is
        /// shared by '$do_route_link' and '$delete_link_point'.
        /// </summary>
        private static string[] ROUTE_LINK_SUBJECTS = new[]
                                                          {
                                                              "rc:design:AssociationLink",
                                                              "Collaboration Link",
                                                              "rc:design:DependencyLink",
                                                              "Extends Link",
                                                              "rc:design:GeneralizationLink",
                                                              "rc:design:ImplementationLink",
                                                              "Includes Link",
                                                              "Note Link",
                                                              "Object Flow",
                                                              "DesignPatternLink",
                                                              "Transition",
                                                              "ConstraintLink",
                                                              "Image Link"
                                                          };

        /// <summary>
        /// This list holds seven names and is the only one here that includes 'Image Point'.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new[]
                                                      {
                                                          "Object",
                                                          "Note",
                                                          "Note Link",
                                                          "rc:design:DependencyLink",
                                                          "Image Node",
                                                          "Image Point",
                                                          "Image Link"
                                                      };

        /// <summary>
        /// This array is shared by the six alignment infos and, through SUBJECTS_PARTIAL_LAYOUT, by
        /// the partial layout info.
        /// </summary>
        private static string[] SUBJECTS_ALIGNMENT = new[]
                                                         {
                                                             "Object", "Note", "Image Node"
                                                         };

        /// <summary>
        /// This alias depends on SUBJECTS_ALIGNMENT being declared above it. Because static
        /// initializers run in textual order, declaring it earlier would leave it null.
        /// </summary>
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;
        /// <summary>
        /// This is another separate three-name array with the same contents as SUBJECTS_CUT. It is
        /// used by the '$add_as_shortcut' info.
        /// </summary>
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = new[]
                                                               {
                                                                   "Object", "Note", "Image Node"
                                                               };

        /// <summary>
        /// This six-name list is SUBJECTS_DELETE without 'Image Point'. Three alias fields below
        /// point to it.
        /// </summary>
        private static string[] SUBJECTS_HIDE = new[]
                                                    {
                                                        "Object",
                                                        "Note",
                                                        "Note Link",
                                                        "rc:design:DependencyLink",
                                                        "Image Node",
                                                        "Image Link"
                                                    };

        /// <summary>
        /// This alias is valid because SUBJECTS_HIDE is declared and initialized above it.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_HIDE;

        /// <summary>
        /// Used by the '$show_elements_on_diagram' info, and the same array instance as
        /// SUBJECTS_HIDE.
        /// </summary>
        private static string[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;

        /// <summary>
        /// Used by the '$select_element_in_model_view' info. It is the same array as SUBJECTS_HIDE,
        /// so both lists always have the same six names.
        /// </summary>
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_HIDE;

        #endregion Action names

        /// <summary>
        /// Provides resources for the cut, copy, paste and delete factories: their menu text and
        /// images, but not their descriptions. It is protected, so derived providers can use it as
        /// well.
        /// </summary>
        protected Elrevia.Together.OpenAPI3.Resources.IResProvider CoreResourceProvider
        {
            get
            {
                // There is no backing field: every get calls ResManager.CoreResourceProvider() and
                // returns whatever that call returns.
                return ResManager.CoreResourceProvider();
            }
        }
    }
}
