/*
 * Registers, under the group given to the constructor, which editor actions the Delphi language
 * offers on which model elements and diagrams. The constructor first adds one complete action
 * object, the union field creator built on CreateUnionFieldAction. It then records many ActionInfo
 * entries that bind action ids to subjects by name. Each entry pairs one id with one subject,
 * which is either an "rc:"-prefixed metaclass or a diagram or project kind, with a null third
 * argument and the language tag "delphi". The per-kind lists go through registerManyActions, and
 * the remaining pairs are written out one by one.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.Actions{

    internal class DelphiActionExtensionProvider : ActionExtensionProvider{

        /// <summary>
        /// The group string goes unchanged to the base provider. Everything else is fixed here, so
        /// every instance registers the same Delphi action set.
        /// </summary>
        public DelphiActionExtensionProvider(String group)
            : base(group){
            // Only the union field action is supplied as a full action object. Every other action
            // is referenced only by its id string in an ActionInfo entry.
            AddAction(CreateAddUnionFieldAction());
            registerActionInfos();
        }

        /// <summary>
        /// Runs the four per-kind helpers first, then lists single id-subject pairs. An id offered
        /// on several subjects needs one entry per subject, as "$create_typedef" shows for a
        /// namespace and two diagram kinds.
        /// </summary>
        private void registerActionInfos(){
            registerProjectActions();
            registerModuleActions();
            registerClassHelperActions();
            registerClassOfActions();
            registerTypedefActions();
            // Typedef creation is bound to namespaces and to class and package diagrams, not to
            // any element kind.
            AddActionInfo(new ActionInfo("$create_typedef", "rc:Namespace", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_typedef", "Class Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_typedef", "Package Diagram", null, "delphi"));
            // Destructor creation is bound to classes and association classes.
            AddActionInfo(new ActionInfo("$create_destructor", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_destructor", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_attribute", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_attribute", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_attribute", "rc:Struct", null, "delphi"));
            // Subroutine creation covers seven subjects: classes, class helpers, association
            // classes, interfaces, dispinterfaces, structs and modules.
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:ClassHelper", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:Interface", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:DispInterface", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:Struct", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_subroutine", "rc:Module", null, "delphi"));
            // Dispinterfaces get "$create_operation" here as well as "$create_subroutine".
            AddActionInfo(new ActionInfo("$create_operation", "rc:DispInterface", null, "delphi"));
            // Both delegate ids use the same seven subjects: namespace, class diagram, package
            // diagram, class, association class, interface and struct.
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "rc:Namespace", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "Class Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "Package Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "rc:Interface", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate_as_function", "rc:Struct", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "rc:Namespace", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "Class Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "Package Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "rc:Interface", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_delegate", "rc:Struct", null, "delphi"));
            // Interfaces can be created at namespace and diagram level and also nested in classes,
            // association classes and structs.
            AddActionInfo(new ActionInfo("$create_interface", "rc:Namespace", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_interface", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_interface", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_interface", "rc:Struct", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_interface", "Class Diagram", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_interface", "Package Diagram", null, "delphi"));
            // Property creation includes interfaces and dispinterfaces; class helpers receive
            // "$create_property" through registerClassHelperActions instead.
            AddActionInfo(new ActionInfo("$create_property", "rc:Class", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_property", "rc:AssociationClass", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_property", "rc:Interface", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_property", "rc:Struct", null, "delphi"));
            AddActionInfo(new ActionInfo("$create_property", "rc:DispInterface", null, "delphi"));
        }

        /// <summary>
        /// Builds the action that adds a union field to a Delphi struct. Its text, icon and
        /// description are looked up by key in ResProvider.
        /// </summary>
        private IAction CreateAddUnionFieldAction() {
            var actionUIDescriptor = new ActionUIDescriptor("$diagram.basic.create_new",111);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.Text, "action_text_create_unionField",
                                                 ResProvider);
            actionUIDescriptor.SetUIResourceImage(ActionUIResource.ImageNormal,
                                                  "tb_attribute16",
                                                  ResProvider);
            actionUIDescriptor.SetUIResourceText(ActionUIResource.Description, "action_description_create_unionField",
                                                 ResProvider);
            // The initializer sets the id "$create_union_field", the Create kind, the quick menu
            // and context menu areas, "rc:Struct" as the only subject and the delphi language.
            return new CreateUnionFieldAction(
                new AbstractAction.ActionInitializer("$create_union_field", ActionKind.Create,
                                      actionUIDescriptor) {
                                          UseAreas = { ActionUseArea.Quickmenu, ActionUseArea.Context},
                                          Subjects = {"rc:Struct"}, Language = "delphi"
                                      });
        }

        /// <summary>
        /// Projects get only package creation, written in the same loop form as the larger lists.
        /// </summary>
        void registerProjectActions() {
            string[] actions = { "$create_package" };
            foreach (var action in actions) {
                AddActionInfo(new ActionInfo(action, "Project", null, "delphi"));
            }
        }

        /// <summary>
        /// Class helpers get the shared editing, navigation, hyperlink and alignment ids. They also
        /// get attribute, operation and property creation and "$goto_definition_default".
        /// </summary>
        void registerClassHelperActions() {
            string[] actions = {
                "$copy",
                "$cut",
                "$paste",
                "$delete",
                "$add_as_shortcut",
                "$select_element_in_model_view",
                "$show_elements_on_diagram",
                "$delete_from_view",
                "$paste_shortcut",
                "$paste_shortcut",
                "$optimize_selected_size",
                "$expand_element",
                "$collapse_element",
                "$hyperlinks",
                "$hyperlink_to_new_diagram",
                "$hyperlinks.dynamic",
                "$open_source",
                "$create_attribute",
                "$create_operation",
                "$create_property",
                "$align_left",
                "$align_right",
                "$align_top",
                "$align_bottom",
                "$align_center_x",
                "$align_center_y",
                "$goto_definition_default"
            };
            // Binds every id in the list to "rc:ClassHelper" in array order.
            registerManyActions(actions, "rc:ClassHelper");
        }

        /// <summary>
        /// This is the class helper list without the three member-creation ids and
        /// "$goto_definition_default". Class-of elements can be edited, linked and aligned, but
        /// these registrations give them no member creation.
        /// </summary>
        void registerClassOfActions() {
            string[] actions = {
                "$copy",
                "$cut",
                "$paste",
                "$delete",
                "$add_as_shortcut",
                "$select_element_in_model_view",
                "$show_elements_on_diagram",
                "$delete_from_view",
                "$paste_shortcut",
                "$paste_shortcut",
                "$optimize_selected_size",
                "$expand_element",
                "$collapse_element",
                "$hyperlinks",
                "$hyperlink_to_new_diagram",
                "$hyperlinks.dynamic",
                "$open_source",
                "$align_left",
                "$align_right",
                "$align_top",
                "$align_bottom",
                "$align_center_x",
                "$align_center_y"
            };
            registerManyActions(actions, "rc:ClassOf");
        }

        /// <summary>
        /// Modules get attribute and operation creation but no "$hyperlinks.dynamic". Their
        /// "$create_subroutine" entry is registered separately in registerActionInfos.
        /// </summary>
        void registerModuleActions() {
            string[] actions = {
                "$copy",
                "$cut",
                "$paste",
                "$delete",
                "$add_as_shortcut",
                "$select_element_in_model_view",
                "$show_elements_on_diagram",
                "$delete_from_view",
                "$paste_shortcut",
                "$paste_shortcut",
                "$optimize_selected_size",
                "$expand_element",
                "$collapse_element",
                "$hyperlinks",
                "$hyperlink_to_new_diagram",
                "$open_source",
                "$create_attribute",
                "$create_operation",
                "$align_left",
                "$align_right",
                "$align_top",
                "$align_bottom",
                "$align_center_x",
                "$align_center_y"
            };
            registerManyActions(actions, "rc:Module");
        }

        /// <summary>
        /// Typedefs get "$rename_element", which the other lists lack. They have no copy, cut,
        /// paste, expand or collapse ids and no create ids.
        /// </summary>
        void registerTypedefActions() {
            string[] actions = {
                "$rename_element",
                "$delete",
                "$add_as_shortcut",
                "$select_element_in_model_view",
                "$show_elements_on_diagram",
                "$delete_from_view",
                "$optimize_selected_size",
                "$hyperlinks",
                "$hyperlink_to_new_diagram",
                "$hyperlinks.dynamic",
                "$open_source",
                "$align_left",
                "$align_right",
                "$align_top",
                "$align_bottom",
                "$align_center_x",
                "$align_center_y",
                "$goto_definition_default"
            };
            registerManyActions(actions, "rc:Typedef");
        }

        /// <summary>
        /// Adds one ActionInfo per array element, with the given subject, a null third argument and
        /// "delphi", so an empty array registers nothing.
        /// </summary>
        void registerManyActions(string[] actions, string rc) {
            foreach (string action in actions) {
                AddActionInfo(new ActionInfo(action, rc, null, "delphi"));
            }
        }
    }
}
