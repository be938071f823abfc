/*
 * Supplies the inspector with property definitions for the component diagram. The constructor
 * first registers property factories and the connector-kind editor, which tie property ids to
 * model properties, editors and resource keys. It then registers, per registration class, the list
 * of property ids shown for components, delegation connectors, provided and required interface
 * links, realization links and the diagram itself. The lists refer to factories and editors only
 * by string id.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Properties
{
	using Elrevia.Together.ModelBasics;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.OpenAPI3.Inspector;
	using Elrevia.Together.OpenAPI3.Inspector.Basics;
	using Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories;

	/// <summary>
	/// This class provides the PropertyInfo, PersistencyInfo, PropertyEditorBase and a PropertyFactory
	/// specific for the component diagram extension.
	/// It is called in a lazy way the first the inspector asks for this info for this diagram.
	/// </summary>
	internal class PropertyProvider : PropertyExtensionProvider
	{
        public PropertyProvider(string group) : base(group)
        {
            // Factories and editors are added before the property lists that name their ids.
            this.AddPropertyFactories();
            this.AddPropertyEditors();

            this.AddComponent20Properties();
            this.AddConnectorLink20Properties();
            this.AddProvidedInterfaceLink20Properties();
            this.AddRequiredInterfaceLink20Properties();
            this.AddComponentDiagram20Properties();
            this.AddRealizationLinkProperties();
        }
   
        private void AddPropertyEditors()
        {
            // Registers the combo editor with id "$property.connector20.kind_editor", which the
            // connectorKind factory below names as its editor and which offers the values assembly
            // and delegation.
            this.AddPropertyEditor(new ConnectorKindEditor());
        }

		/// <summary>Adds PropertyFactory to the factory vector</summary>
        private void AddPropertyFactories()
        {
			// One resource provider, obtained for the calling code, is shared by all three
			// factories to resolve their display-name and description keys.
			IResProvider caller = ResourcesAccess.ResManager.CallerResourceProvider();

            // Maps the id "$property.component20.isIndirectedInstantiated", spelled as it stands,
            // to the model property @isIndirectlyInstantiated, which ModelProvider handles with a
            // BooleanPropertyPerformer; the Component20 list refers to it by this exact id.
            this.AddPropertyFactory(new PropertyFactory("$property.component20.isIndirectedInstantiated", "@isIndirectlyInstantiated",
                                                        "$editor.boolean", "$property.category.general",
                                                        "Property.IsIndirectlyInstantiated.DisplayName",
                                                        "Property.IsIndirectlyInstantiated.Description", caller));

            // Edits @kind through the combo editor; for delegation connectors ModelProvider
            // forwards @kind to the entity, and ConnectorRegPropertyPerformer reads @kind from the
            // design element when choosing between the plain and delegation connector classes.
            this.AddPropertyFactory(new PropertyFactory("$property.component20.connectorKind", "@kind", "$property.connector20.kind_editor", PropertyAttributes.DEFAULT, "$property.category.general",
                              "Property.ConnectorKind.DisplayName", "Property.ConnectorKind.Description", caller));

     		// The editor is passed as a type, not an instance; ComponentAncestorEditor's
     		// constructor takes the element being edited and builds its target sets from it.
     		this.AddPropertyFactory(new CustomEditorPropertyFactory("$property.component20.extends", "$ExtendsText",
			                                                      "Property.Extends.DisplayName",
			                                                      "Property.Extends.Description", caller, typeof(ComponentAncestorEditor)));
        }

		/// <summary>Adds the properties for component to property list.</summary>
        private void AddComponent20Properties()
        {
          // Components show the common appearance and naming entries, plus
          // $property.common.explanation, backed by the $explanation performer in ModelProvider,
          // and the two component entries defined by the factories above.
          string[] properties = new string[] {"$property.common.name",
                                      "$property.common.backgroundcolor",
                                      "$property.common.foregroundcolor",
                                      "$property.common.gradient_on",
                                      "$property.common.gradient_colorone",
                                      "$property.common.gradient_colortwo",
                                      "$property.common.gradient_mode",
                                      "$property.common.gradient_area",
                                      "$property.common.qname",
                                      "$property.common.description",
                                      "$property.common.visibility",
                                      "$property.common.explanation",
                                      "$property.common20.abstract",
                                      "$property.common20.final",
                                      "$property.common.custom_property",
                                      "$property.component20.isIndirectedInstantiated",
                                      "$property.component20.extends",
                                      "$property.common20.classifier_behavior",
                                      "$property.common20.required_interface",
                                      "$property.common20.provided_interface",
                                      "$property.component.stereotype" 
												};

           // Bound to Component20, the registration class under which ModelProvider and
           // Component20Data also describe components.
           this.AddPropertyInfo(properties, "Component20");    
        }

		/// <summary>Adds the properties for delegation connector to property list.</summary>
        private void AddConnectorLink20Properties()
        {
          // This is the only list here that includes the connector kind.
          string[] properties = new string[] {
                                      "$property.common.name",
                                      "$property.common.client",
                                      "$property.common.qname",
                                      "$property.common.description",
                                      "$property.common.custom_property",
                                      "$property.common.stereotype",
                                      "$property.common.supplier",
                                      "$property.common.label",
                                      "$property.component20.connectorKind"
												};

		   // Keyed by rc:delegationConnector20, the class ConnectorRegPropertyPerformer returns
		   // for the delegation kind, rather than by Connector20.
		   this.AddPropertyInfo(properties, "rc:delegationConnector20");    
        }

		/// <summary>Adds the properties for realization link to property list.</summary>
        private void AddRealizationLinkProperties()
        {
        	 // Realization links add client and supplier role entries, which ModelProvider
        	 // forwards to the entity as @clientRole and @supplierRole.
        	 string[] properties = new string[] {
                                      "$property.common.name",
                                      "$property.common.client",
                                      "$property.common.supplier",
                                      "$property.common.client_role",
                                      "$property.common.supplier_role",
                                      "$property.common.label",
                                      "$property.common.stereotype",
                                      "$property.common.custom_property",
                                      "$property.common.description"
												};

            this.AddPropertyInfo(properties, "Realization20");    
        }

		/// <summary>Adds the properties for provided interface link to property list.</summary>
        private void AddProvidedInterfaceLink20Properties()
        {
        	// Provided and required interface links show the same eight ids, only in a different
        	// order.
        	string[] properties = new string[] {
                                      "$property.common.name",
                                      "$property.common.client",
                                      "$property.common.supplier",
                                      "$property.common.stereotype",
                                      "$property.common.description",
                                      "$property.common.custom_property",
                                      "$property.common.qname",
                                      "$property.common.label"
												};

            this.AddPropertyInfo(properties, "ProvidedInterface20");   
		}

		/// <summary>Adds the properties for required interface link to property list.</summary>
        private void AddRequiredInterfaceLink20Properties()
        {
        	string[] properties = new string[] {
                                      "$property.common.name",
                                      "$property.common.client",
                                      "$property.common.supplier",
                                      "$property.common.qname",
                                      "$property.common.description",
                                      "$property.common.custom_property",
                                      "$property.common.stereotype",
                                      "$property.common.label"
												 };

            this.AddPropertyInfo(properties, "RequiredInterface20");    
        }

		private void AddComponentDiagram20Properties()
        {
        	// The diagram gets alias, package and diagram stereotype entries instead of the
        	// appearance properties used for elements.
        	string[] properties = new string[] {"$property.common.alias",
                                      "$property.common.name",
                                      "$property.common.package",
                                      "$property.common.description",
                                      "$property.common.custom_property",
                                      "$property.common.diagram_stereotype" 
												};

            // Registered under ComponentDiagram20, the same name DiagramComponent20Data and
            // ResourceProvider use for this diagram.
            this.AddPropertyInfo(properties, "ComponentDiagram20"); 
        }
	}
}
