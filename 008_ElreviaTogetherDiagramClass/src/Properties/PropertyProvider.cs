/*
 * Registers with the PropertyExtensionProvider base the property editors, the property factories
 * and the lists of property ids that the inspector shows for several element kinds. The
 * constructor runs five registration steps in a fixed order: editor instances first, then
 * factories, then id lists keyed by element-kind strings such as "Class Diagram" or
 * "rc:association_end". Each factory ties a property id to a model key (for example "$abstract" or
 * "@stereotype"), an optional editor id, a category, and resource keys for its display name and
 * description. An element kind shows a property only when its list names that property's id, so
 * the factories and the lists meet through matching id strings.
 */
using System.ComponentModel;
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties;

namespace Elrevia.Together.DiagramClass.Properties {
    /// <summary>
    /// Supplies property definitions for class and package diagrams, their association ends and
    /// dependency links. All state lives in the base class, filled once by the constructor.
    /// </summary>
    public class PropertyProvider : PropertyExtensionProvider {
        /// <summary>
        /// The group string goes straight to the base constructor. The five Add calls that follow
        /// only register definitions, so they must finish before the provider is used.
        /// </summary>
        public PropertyProvider(string group) : base(group) {
            AddEditors();
            AddPropertyFactories();
            AddClassDiagramProperties();
            AddAssociationEndProperties();
            AddDependencyLinkProperties();
        }

        /// <summary>
        /// Registers every property factory of the provider. Most take a model key, an editor id, a
        /// category and two resource keys. The nulls passed as the editor id leave those properties
        /// without an editor id.
        /// </summary>
        private void AddPropertyFactories() {
            // This caller-based provider resolves the display-name and description keys of every
            // factory below except the two qualifier-link factories, which get their own provider
            // further down.
            IResProvider resourceProvider = ResourcesAccess.ResManager.CallerResourceProvider();
            // The stereotype properties for classes, attributes and operations, and the simpler
            // class variant, all read "@stereotype". They differ only in editor id and resource
            // keys, so which one an element shows depends on the id its list names.
            AddPropertyFactory(new MultiValuePropertyFactory("$property.class_stereotype", "@stereotype",
                "$property.common.class_stereotype_editor", "$property.category.general",
                "Property.Class.Stereotype.DisplayName", "Property.Class.Stereotype.Description", resourceProvider));
            AddPropertyFactory(new MultiValuePropertyFactory("$property.class_stereotype_simple", "@stereotype",
                "$property.common.class_stereotype_simple_editor", "$property.category.general", "Property.Class.Stereotype_Simple.DisplayName",
                "Property.Class.Stereotype_Simple.Description", resourceProvider));
            // Sealed, abstract, virtual and override all use this same factory type, with the
            // boolean editor and the general category.
            AddPropertyFactory(new InterfaceAndStructHiddenPropertyFactory("$property.sealed", "$Sealed",
                "$editor.boolean", "$property.category.general", "Property.Class.Sealed.DisplayName",
                "Property.Class.Sealed.Description", resourceProvider));
            AddPropertyFactory(new VisibilityPropertyFactory("$property.visibility", "$editor.visibility"));
            AddPropertyFactory(new InterfaceAndStructHiddenPropertyFactory("$property.abstract", "$abstract",
                "$editor.boolean", "$property.category.general", "Property.Class.Abstract.DisplayName",
                "Property.Class.Abstract.Description", resourceProvider));
            // This is a read-only twin of "$property.abstract": it has the same model key and the
            // same resource keys, so both show the same label. Const/const_ro and static/static_ro
            // follow the same pattern, and a list picks the editable or read-only form by id.
            AddPropertyFactory(new PropertyFactory("$property.abstract_ro", "$abstract", "$editor.boolean",
                PropertyAttributes.readOnly, "$property.category.general", "Property.Class.Abstract.DisplayName",
                "Property.Class.Abstract.Description", resourceProvider));
            // The file property has no editor id and is read-only, so it can only be displayed.
            AddPropertyFactory(new PropertyFactory("$property.file", "$file", null,
                PropertyAttributes.readOnly, "$property.category.general", "Property.Class.File.DisplayName", 
                "Property.Class.File.Description", resourceProvider));
            // Unlike most factories, this one gets a resource key for a dialog title as its last
            // argument. The interface "extends" factory below is built the same way.
            AddPropertyFactory(new ClassExtendsPropertyFactory("$property.class_extends",
                "Property.Class.Extends.DisplayName", "Property.Class.Extends.Description",
                resourceProvider, "property.editor.extendsdlg.title"));
            // Like CircleViewPropertyFactory, AssociatesPropertyFactory and TestPropertyFactory,
            // this factory takes no arguments, so its id and keys come from inside that class.
            AddPropertyFactory(new ClassImplementsPropertyFactory());
            AddPropertyFactory(new ClassPropertyFactory("$property.persistent", "@persistent", "$editor.boolean",
                "$property.category.general", "Property.Class.Persistent.DisplayName", "Property.Class.Persistent.Description", resourceProvider));
            AddPropertyFactory(new ClassDotNetPropertyFactory("$property.attributes", "$attributesectionText",
                "$property.category.general", "Property.Attributes.DisplayName",
                "Property.Attributes.Description", resourceProvider));
            // The generic parameters and constraints properties read separate text keys.
            // "$property.class.generic_parameters" is also named in the association-end list
            // below.
            AddPropertyFactory(new GenericPropertyFactory("$property.class.generic_parameters", "$generic_parameters_text",
                "$property.category.general", "Property.GenericParameters.DisplayName",
                "Property.GenericParameters.Description", resourceProvider));
            AddPropertyFactory(new GenericPropertyFactory("$property.class.generic_constraints", "$generic_constraints_text",
                "$property.category.general", "Property.GenericConstraints.DisplayName",
                "Property.GenericConstraints.Description", resourceProvider));
            AddPropertyFactory(new InterfaceExtendsPropertyFactory("$property.interface_extends", "Property.Interface.Extends.DisplayName",
                "Property.Interface.Extends.Description", resourceProvider, "property.editor.interface.extendsdlg.title"));
            AddPropertyFactory(new CircleViewPropertyFactory());
            AddPropertyFactory(new MultiValuePropertyFactory("$property.attribute_stereotype", "@stereotype",
                "$editor.attribute.stereotype", "$property.category.general",
                "Property.Attribute.Stereotype.DisplayName", "Property.Attribute.Stereotype.Description", resourceProvider));
            // Three properties read "$shortType": attribute type, event type and return type. The
            // event type reuses the attribute-type resource keys but passes the EventTypeEditor
            // type instead of an editor id string.
            AddPropertyFactory(new ClassPropertyFactory("$property.type", "$shortType", "$property.category.general",
                "Property.Attribute.Type.DisplayName", "Property.Attribute.Type.Description", resourceProvider));
            AddPropertyFactory(
                new CustomEditorPropertyFactory("$property.event_type", "$shortType", "Property.Attribute.Type.DisplayName",
                    "Property.Attribute.Type.Description", resourceProvider, typeof(EventTypeEditor)));
            AddPropertyFactory(new AssociatesPropertyFactory());
            // The attribute initial value and the enum initial value share the "$InitialValue"
            // key. They differ only in resource keys, so the same stored value gets two different
            // labels.
            AddPropertyFactory(new InitialPropertyFactory("$property.initial", "$InitialValue", null,
                "$property.category.general", "Property.Attribute.Initial.DisplayName", "Property.Attribute.Initial.Description",
                resourceProvider));
            AddPropertyFactory(new ClassPropertyFactory("$property.const", "$Const", "$editor.boolean",
                "$property.category.general", "Property.Attribute.Const.DisplayName", "Property.Attribute.Const.Description", resourceProvider));
            // This read-only const property uses the overload that takes PropertyAttributes,
            // matching the pattern of abstract_ro.
            AddPropertyFactory(new ClassPropertyFactory("$property.const_ro", "$Const", "$editor.boolean",
                PropertyAttributes.readOnly, "$property.category.general", "Property.Attribute.Const.DisplayName", "Property.Attribute.Const.Description",
                resourceProvider));
            AddPropertyFactory(new ClassPropertyFactory("$property.readonly", "$ReadOnlyModifier", "$editor.boolean",
                "$property.category.general", "Property.Attribute.Readonly.DisplayName", "Property.Attribute.Readonly.Description", resourceProvider));
            AddPropertyFactory(new NewPropertyFactory("$property.new", "@New", "$editor.boolean",
                "$property.category.general", "Property.Attribute.New.DisplayName", "Property.Attribute.New.Description", resourceProvider));
            AddPropertyFactory(new ClassPropertyFactory("$property.volatile", "$volatile", "$editor.boolean",
                "$property.category.general", "Property.Volatile.DisplayName", "Property.Volatile.Description", resourceProvider));
            AddPropertyFactory(new InitialPropertyFactory("$property.initial_enum_value", "$InitialValue", null,
                "$property.category.general", "Property.Attribute.Initial_Enum_Value.DisplayName",
                "Property.Attribute.Initial_Enum_Value.Description", resourceProvider));
            AddPropertyFactory(new MultiValuePropertyFactory("$property.operation_stereotype", "@stereotype",
                "$editor.operation.stereotype", "$property.category.general",
                "Property.Operation.Stereotype.DisplayName", "Property.Operation.Stereotype.Description", resourceProvider));
            AddPropertyFactory(new ParamsPropertyFactory("$property.params", "$Params", "$property.category.general",
                "Property.Operation.Params.DisplayName", "Property.Operation.Params.Description", resourceProvider));
            AddPropertyFactory(new InterfaceAndStructHiddenPropertyFactory("$property.virtual",
                "$Virtual", "$editor.boolean", "$property.category.general", "Property.Operation.Virtual.DisplayName",
                "Property.Operation.Virtual.Description", resourceProvider));
            AddPropertyFactory(new InterfaceAndStructHiddenPropertyFactory("$property.override",
                "$Override", "$editor.boolean", "$property.category.general", "Property.Operation.Override.DisplayName",
                "Property.Operation.Override.Description", resourceProvider));
            // The return type reads the same "$shortType" key as the attribute type, with a null
            // editor id and its own operation resource keys.
            AddPropertyFactory(new ClassPropertyFactory("$property.return_type", "$shortType", null,
                "$property.category.general", "Property.Operation.Returns.DisplayName",
                "Property.Operation.Returns.Description", resourceProvider));
            AddPropertyFactory(new ExternPropertyFactory("$property.extern", "$Extern", "$editor.boolean",
                "$property.category.general", "Property.Operation.Extern.DisplayName", "Property.Operation.Extern.Description",
                resourceProvider));
            // The input, output, time, precondition, postcondition and semantics properties use
            // the overload without an editor id, each reading one "@"-prefixed key.
            AddPropertyFactory(new PropertyFactory("$property.input", "@input", "$property.category.general",
                "Property.Operation.Input.DisplayName", "Property.Operation.Input.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.output", "@output", "$property.category.general",
                "Property.Operation.Output.DisplayName", "Property.Operation.Output.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.time", "@time", "$property.category.general",
                "Property.Operation.Time.DisplayName", "Property.Operation.Time.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.precondition", "@preconditions", "$property.category.general",
                "Property.Operation.Precondition.DisplayName",
                "Property.Operation.Precondition.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.postcondition", "@postconditions", "$property.category.general",
                "Property.Operation.Postcondition.DisplayName",
                "Property.Operation.Postcondition.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.semantics", "@semantics", "$property.category.general",
                "Property.Operation.Semantics.DisplayName", "Property.Operation.Semantics.Description", resourceProvider));
            // The read-only and editable static properties share "@Static" and the same resource
            // keys. Only the editable one uses InterfaceHiddenPropertyFactory.
            AddPropertyFactory(new PropertyFactory("$property.static_ro", "@Static", "$editor.boolean",
                PropertyAttributes.readOnly, "$property.category.general", "Property.Class.Static.DisplayName", "Property.Class.Static.Description",
                resourceProvider));
            AddPropertyFactory(new InterfaceHiddenPropertyFactory("$property.static", "@Static", "$editor.boolean",
                "$property.category.general", "Property.Class.Static.DisplayName", "Property.Class.Static.Description", resourceProvider));
            // Getter and setter are both read-only booleans, so the inspector shows them but
            // cannot change them.
            AddPropertyFactory(new PropertyFactory("$property..getter", "$Getter", "$editor.boolean",
                PropertyAttributes.readOnly, "$property.category.general", "Property.Property.Getter.DisplayName",
                "Property.Property.Getter.Description", resourceProvider));
            AddPropertyFactory(new PropertyFactory("$property.setter", "$Setter", "$editor.boolean",
                PropertyAttributes.readOnly, "$property.category.general", "Property.Property.Setter.DisplayName",
                "Property.Property.Setter.Description", resourceProvider));
            // The path property is read-only, has no editor id, and passes one extra null as its
            // last argument.
            AddPropertyFactory(new PropertyFactory("$property.path", "$Path", null,
                PropertyAttributes.readOnly, "$property.category.general", "Property.Project.Path.DisplayName",
                "Property.Project.Path.Description", resourceProvider, null));
            // This provider is tied to the assembly that defines ClassDiagramProperties, and only
            // the two qualifier-link factories below use it to resolve their resource keys.
            IResProvider assemblyResourceProvider = ResourcesAccess.ResManager.AssemblyResourceProvider(typeof (ClassDiagramProperties).Assembly);
            // The supplier and client qualifiers read separate keys and go into the supplier and
            // client categories, so each end of a link gets its own qualifier row.
            AddPropertyFactory(new QualifierLinkPropertyFactory("$property.class.supplier_qualifier", "@$supplierQualifier",
                "$property.category.supplier", "Property.Link.SQualifier.DisplayName",
                "Property.Link.SQualifier.Description", assemblyResourceProvider));
            AddPropertyFactory(new QualifierLinkPropertyFactory("$property.class.client_qualifier", "@$clientQualifier",
                "$property.category.client", "Property.Link.CQualifier.DisplayName",
                "Property.Link.CQualifier.Description", assemblyResourceProvider));
            AddPropertyFactory(new TestPropertyFactory());
        }

        /// <summary>
        /// Lists the ids shown for elements of kind "rc:sc:DependencyLink". Apart from the
        /// factories above, none of the "$property.common.*" ids are created in this file.
        /// </summary>
        private void AddDependencyLinkProperties() {
            string[] propertyIds = {
                "$property.common.name",
                "$property.common.client",
                "$property.common.supplier",
                "$property.common.supplier_role",
                "$property.common.client_role",
                "$property.common.label",
                "$property.common.link_stereotype",
                "$property.common.custom_property"
            };
            // AddPropertyInfo pairs the whole id array with one element-kind string. A dependency
            // link shows name, both ends, both roles, label, stereotype and custom property.
            AddPropertyInfo(propertyIds, "rc:sc:DependencyLink");
        }

        /// <summary>
        /// For association ends the list uses "$property.common.name_ro" instead of the editable
        /// name, and adds the generic-parameters property registered in AddPropertyFactories.
        /// </summary>
        private void AddAssociationEndProperties() {
            string[] propertyIds = {
                "$property.common.name_ro",
                "$property.common.supplier",
                "$property.common.qualifier",
                "$property.common.role",
                "$property.common.multiplicity",
                "$property.common.custom_property",
                "$property.class.generic_parameters"
            };
            AddPropertyInfo(propertyIds, "rc:association_end");
        }

        /// <summary>
        /// Adds eight editor instances without any id argument, so the ids the factories refer to,
        /// such as "$editor.visibility", must come from the editor classes themselves.
        /// </summary>
        private void AddEditors() {
            AddPropertyEditor(new ClassChooserEditor());
            AddPropertyEditor(new VisibilityEditor());
            AddPropertyEditor(new Visibility2Editor());
            AddPropertyEditor(new ClassStereotypeEditor());
            AddPropertyEditor(new ClassStereotypeSimpleEditor());
            AddPropertyEditor(new AttributeStereotypeEditor());
            AddPropertyEditor(new OperationStereotypeEditor());
            AddPropertyEditor(new RWAccessEditor());
        }

        /// <summary>
        /// Registers two lists that differ in only one entry. The class diagram gets the editable
        /// "$property.common.name", while the package diagram gets "$property.common.name_ro".
        /// </summary>
        private void AddClassDiagramProperties() {
            string[] diaprops = {
                "$property.common.alias",
                "$property.common.name",
                "$property.common.custom_property",
                "$property.common.diagram_stereotype",
                "$property.common.description"
            };
            AddPropertyInfo(diaprops, "Class Diagram");
            
            string[] pkgprops = {
                "$property.common.alias",
                "$property.common.name_ro",
                "$property.common.custom_property",
                "$property.common.diagram_stereotype",
                "$property.common.description"
            };
            // "Class Diagram" and "Package Diagram" are matched as exact element-kind strings. A
            // change in spelling would leave that kind without these properties.
            AddPropertyInfo(pkgprops, "Package Diagram");
        }
    }
}
