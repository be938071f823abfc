using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.InternalAPI.Inspector;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties
{
    /// <summary>
    /// The "$property.common20.*" factories the 2.0 diagrams' property lists name, and the
    /// interface editors they open.
    /// </summary>
    class PropertyProvider : PropertyExtensionProvider
    {
        public PropertyProvider(string group) : base(group)
        {
            IResProvider caller = ResourcesAccess.ResManager.CallerResourceProvider();

            AddPropertyFactory(new PropertyFactory(CommonProperties20.QNAME, "$qualified_name", null, PropertyAttributes.ReadOnly,
                "$property.category.general", "Property.QName.DisplayName", "Property.QName.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.VISIBILITY, "@visibility", "$property.editor.common.visibility",
                "$property.category.general", "Property.Visibility.DisplayName", "Property.Visibility.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.MULTIPLICITY, "@multiplicity", "$property.editor.common.multiplicity",
                "$property.category.general", "Property.Multiplicity.DisplayName", "Property.Multiplicity.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.CARDINALITY, "@cardinality", "$property.editor.common.cardinality",
                "$property.category.general", "Property.Cardinality.DisplayName", "Property.Cardinality.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.ROLE, "@role", "$property.category.general",
                "Property.Role.DisplayName", "Property.Role.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.QUALIFIER, "@qualifier", "$property.category.general",
                "Property.Qualifier.DisplayName", "Property.Qualifier.Description", caller));
            AddPropertyFactory(new MultiValuePropertyFactory(CommonProperties20.STEREOTYPE, "@stereotype", "$property.category.general",
                "Property.Common.Stereotype.DisplayName", "Property.Common.Stereotype.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.NAMESPACE, "$namespace", null, PropertyAttributes.ReadOnly,
                "$property.category.general", "Property.Namespace.DisplayName", "Property.Namespace.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.ABSTRACT, "@isAbstract", "$editor.boolean",
                "$property.category.general", "Property.Abstract.DisplayName", "Property.Abstract.Description", caller));
            AddPropertyFactory(new PropertyFactory(CommonProperties20.FINAL, "@isLeaf", "$editor.boolean",
                "$property.category.general", "Property.Final.DisplayName", "Property.Final.Description", caller));
            AddPropertyFactory(new CustomEditorPropertyFactory(CommonProperties20.TYPE, "$elementType",
                "Property.Type.DisplayName", "Property.Type.Description", caller, typeof(ClassifierEditor)));
            AddPropertyFactory(new CustomEditorPropertyFactory(CommonProperties20.TYPE2, "$shortType",
                "Property.Type.DisplayName", "Property.Type.Description", caller, typeof(ClassifierEditor)));
            AddPropertyFactory(new CustomEditorPropertyFactory(CommonProperties20.PROVIDED_INTERFACE, "$ProvidedInterfaces",
                "Property.ProvidedInterface.DisplayName", "Property.ProvidedInterface.Description", caller, typeof(ProvidedInterfaceEditor)));
            AddPropertyFactory(new CustomEditorPropertyFactory(CommonProperties20.REQUIRED_INTERFACE, "$RequiredInterfaces",
                "Property.RequiredInterface.DisplayName", "Property.RequiredInterface.Description", caller, typeof(RequiredInterfaceEditor)));
        }
    }
}
