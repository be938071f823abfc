/*
 * Sets up the property inspector for Component diagrams. It registers a stereotype combo editor
 * and defines two Component-specific properties. It also lists which property keys Subsystem,
 * Component and Component Diagram each show. The constructor registers the editor and the
 * factories before building the lists that name their keys.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;

using Elrevia.Together.InternalAPI.Inspector;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Properties
{
    public class ComponentPropertyProvider : PropertyExtensionProvider
    {
        public ComponentPropertyProvider(String group)
            : base
            (group)
        {
            AddEditors();
            AddPropertyFactories();
            AddSubsystemProperties();
            AddComponentProperties();
            AddComponentDiagramProperties();
        }

        private void AddEditors()
        {
            AddPropertyEditor(new ComponentStereotypeEditor());
        }

        private void AddPropertyFactories()
        {
            IResProvider prov = ResourcesAccess.ResManager.CallerResourceProvider();
            // Binds the model property "@stereotype" to the editor key
            // "$editor.component.stereotype" registered in AddEditors, under the general category.
            // It uses MultiValuePropertyFactory, unlike the plain factory used for "$type".
            AddPropertyFactory(new MultiValuePropertyFactory("$property.component.stereotype", "@stereotype", "$editor.component.stereotype", "$property.category.general", "Property.Component.Stereotype.DisplayName", "Property.Component.Stereotype.Description", prov));
            // Exposes "$type", the value that ComponentTranslator appends after a colon in the
            // name label.
            AddPropertyFactory(new PropertyFactory("$property.component.type", "$type", "$property.category.general", "Property.Component.Type.DisplayName", "Property.Component.Type.Description", prov));
        }

        private void AddSubsystemProperties()
        {
            // Common entries only, including the common stereotype, so a Subsystem does not get
            // the component stereotype combo.
            string[] props = new string[]{"$property.common.name", "$property.common.foregroundcolor", "$property.common.backgroundcolor", "$property.common.gradient_on", "$property.common.gradient_colorone", "$property.common.gradient_colortwo", "$property.common.gradient_mode", "$property.common.gradient_area", "$property.common.stereotype", "$property.common.explanation", "$property.common.custom_property", "$property.common.description", "$property.common.visibility"};

            AddPropertyInfo(props, "Subsystem");
        }

        private void AddComponentProperties()
        {
            // Same list as for Subsystem, except that the common stereotype entry is replaced by
            // the component stereotype and type entries defined above. A Component therefore gets
            // the combo editor and a type field.
            string[] props = new string[]{"$property.common.name", "$property.common.foregroundcolor", "$property.common.backgroundcolor", "$property.common.gradient_on", "$property.common.gradient_colorone", "$property.common.gradient_colortwo", "$property.common.gradient_mode", "$property.common.gradient_area", "$property.component.stereotype", "$property.component.type", "$property.common.explanation", "$property.common.custom_property", "$property.common.description", "$property.common.visibility"};

            AddPropertyInfo(props, "Component");
        }

        private void AddComponentDiagramProperties()
        {
            // The diagram itself shows only alias, name, diagram stereotype, custom properties and
            // description.
            string[] props = new string[]{"$property.common.alias", "$property.common.name", "$property.common.diagram_stereotype", "$property.common.custom_property", "$property.common.description"};

            AddPropertyInfo(props, "Component Diagram");
        }
    }
}
