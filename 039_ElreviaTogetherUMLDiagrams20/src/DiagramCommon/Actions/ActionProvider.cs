/*
 * Registers the UML 2.0 diagram actions with the extension framework. The constructor adds menu
 * groups first, then action infos that bind existing action ids to subject type strings, then the
 * action objects themselves. Link actions come in two forms: a 2.0 form that creates types such as
 * Generalization20, and a 1.x form that creates rc:design types. All link actions sit under the
 * "$create" group for the palette and model tree. Two interaction actions create
 * "SD20_Interaction" nodes. The three steps share only the group string passed to the base and the
 * static subject list at the end.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    class ActionProvider : ActionExtensionProvider
    {
        public ActionProvider(string group) : base(group)
        {
            RegisterActionGroups();
            RegisterActionInfos();
            RegisterActions();
        }

        private void RegisterActionGroups()
        {
            // The interaction group hangs under "$diagram.elements".
            // CreateInteractionInPackageAction places its action in this group by using this id as
            // its descriptor group.
            AddActionGroup(new ActionGroup("$diagram.interaction20.elements", 60, true,
                ResProvider.GetString("menu_text_diagram.interaction20.elements"), "$diagram.elements"));

            // Every create-link group has "$create" as its parent. Four of these ids reappear
            // below as link action ids, for example "$create_generalization_link_20". Realization
            // is registered after dependency even though its number, 2108, is lower than 2110.
            AddActionGroup(new ActionGroup("$create_generalization_link_20", 2101, true,
                ResProvider.GetString("menu_text_create_generalization_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_association_link_20", 2103, true,
                ResProvider.GetString("menu_text_create_association_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_association_end_20", 2104, true,
                ResProvider.GetString("menu_text_create_association_end_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_provided_interface_link_20", 2105, true,
                ResProvider.GetString("menu_text_create_provided_interface_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_required_interface_link_20", 2106, true,
                ResProvider.GetString("menu_text_create_required_interface_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_dependency_link_20", 2110, true,
                ResProvider.GetString("menu_text_create_dependency_link20"), "$create"));
            AddActionGroup(new ActionGroup("$create_realization_link_20", 2108, true,
                ResProvider.GetString("menu_text_create_realization_link20"), "$create"));
        }

        private void RegisterActionInfos()
        {
            // "$add_new_diagram" gets two infos. This one ties it to the package diagram type and
            // Namespace20; the second ties it to the 2.0 diagram subject list from
            // CreateUmlDiagramAction.
            AddActionInfo(new ActionInfo("$add_new_diagram", new string[]{"rc:Design Package Diagram 20",
                "rc:design:Namespace20"}));
            AddActionInfo(new ActionInfo("$save_as_image", new string[]{"rc:design:Namespace20"}));
            AddActionInfo(new ActionInfo("$add_new_diagram", CreateUmlDiagramAction.SUBJECTS_CREATE_DIAGRAM_20));
            // Link routing and link-point deletion share ROUTE_LINK_SUBJECTS, so a type added
            // there is listed for both actions.
            AddActionInfo(new ActionInfo("$do_route_link", ROUTE_LINK_SUBJECTS));
            AddActionInfo(new ActionInfo("$delete_link_point", ROUTE_LINK_SUBJECTS));
        }

        private void RegisterActions()
        {
            // The four 2.0 link actions come first, then the three 1.x ones. Each pairs
            // ActionKind.LinkCreate with the Palette and ModelTree areas and differs only in its
            // id, its number in the "$create" descriptor and the link type it creates.
            AddAction(CreateAddGeneralizationLinkAction());
            AddAction(CreateAddAssociationLinkAction());
            AddAction(CreateAddDependencyLinkAction());
            AddAction(CreateAddRealizationLinkAction());
            AddAction(CreateAddGeneralization1xLinkAction());
            AddAction(CreateAddAssociation1xLinkAction());
            AddAction(CreateAddDependency1xLinkAction());

            AddAction(CreateAddInteractionAction());
            AddAction(CreateInteractionInPackageAction());
        }

        private IAction CreateAddInteractionAction()
        {
            var descriptor = new ActionUIDescriptor("$diagram.basic.create_new", 167);
            // UseAreas = {...} is a collection initializer. It calls Add on the UseAreas
            // collection the initializer already holds rather than replacing it, so that
            // collection must exist and any areas already in it are kept.
            return new BaseCreateNodeAction(new AbstractAction.ActionInitializer("$create_interaction_20",
                ActionKind.Create, descriptor)
            {
                UseAreas = {ActionUseArea.Diagram, ActionUseArea.Tree}
            }, "SD20_Interaction");
        }

        /// <summary>
        /// Unlike CreateAddInteractionAction, this one uses CreateUmlNodeAction and sits in the
        /// interaction group. It lists Namespace20 and Project as subjects and passes "uml20" along
        /// with the same "SD20_Interaction" type.
        /// </summary>
        private IAction CreateInteractionInPackageAction()
        {
            var descriptor = new ActionUIDescriptor("$diagram.interaction20.elements", 167);
            return new CreateUmlNodeAction(new AbstractAction.ActionInitializer("$create_interaction_20_in_package",
                ActionKind.Create, descriptor)
            {
                UseAreas = {ActionUseArea.Diagram, ActionUseArea.Tree},
                 Subjects = { "rc:design:Namespace20", "Project" }
            }, "SD20_Interaction", "uml20");
        }
        
        private IAction CreateAddGeneralizationLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 115);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_generalization_link_20",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "Generalization20");
        }

        private IAction CreateAddAssociationLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 120);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_association_link_20",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "KernelAssociation20");
        }

        private IAction CreateAddDependencyLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 130);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_dependency_link_20",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "Dependency20");
        }

        private IAction CreateAddRealizationLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 139);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_realization_link_20",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = { ActionUseArea.Palette, ActionUseArea.ModelTree }   
            }, "Realization20");
        }

        /// <summary>
        /// The 1.x link actions create the rc:design link types. Their ids end in "_1x", and no
        /// group with those ids is registered in this class.
        /// </summary>
        private IAction CreateAddGeneralization1xLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 145);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_generalization_link_1x",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "rc:design:GeneralizationLink");
        }
        
        private IAction CreateAddAssociation1xLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 510);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_association_link_1x",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "rc:design:AssociationLink");
        }
        
        private IAction CreateAddDependency1xLinkAction()
        {
            var descriptor = new ActionUIDescriptor("$create", 520);
            return new BaseCreateLinkAction(new AbstractAction.ActionInitializer("$create_dependency_link_1x",
                ActionKind.LinkCreate, descriptor)
            {
                UseAreas = {ActionUseArea.Palette, ActionUseArea.ModelTree}
            }, "rc:design:DependencyLink");
        }

        /// <summary>
        /// The field is static, so its initializer runs before any constructor and the array is
        /// already set when RegisterActionInfos reads it. "Implementation20" is the type that
        /// RealizationLink20Data registers.
        /// </summary>
        private static string[] ROUTE_LINK_SUBJECTS = new string[]{"Generalization20",
            "Implementation20", "KernelAssociation20"};
    }
}
