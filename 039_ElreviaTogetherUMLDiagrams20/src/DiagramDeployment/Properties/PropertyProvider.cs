/*
 * Registers the Inspector properties for the UML 2.0 deployment diagram and for its element and
 * link kinds. The constructor first adds eight property factories, each defining an id such as
 * "$property.deployment20.node_extends". It then passes an ordered array of property ids to
 * AddPropertyInfo for each of nine metaclass keys. The arrays mix ids from the shared common sets
 * with the eight ids defined here, and each of those eight is named in at least one array. The
 * metaclass keys are the same strings that the resource and diagram providers register icons and
 * viewmaps under.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Properties{
	using IResProvider = Elrevia.Together.OpenAPI3.Resources.IResProvider;
	using ResourcesAccess = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

	using IPropertyFactory = Elrevia.Together.OpenAPI3.Inspector.IPropertyFactory;

	using PropertyFactory = Elrevia.Together.OpenAPI3.Inspector.Basics.PropertyFactory;


	using PropertyExtensionProvider = Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyExtensionProvider;

	using CustomEditorPropertyFactory = Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories.CustomEditorPropertyFactory;

	class PropertyProvider:PropertyExtensionProvider
	{
		/// <summary>
		/// The group string goes straight to the base provider. The factories are added before the
		/// per-kind lists, so every id the lists take from this class is registered before the
		/// first list is added.
		/// </summary>
		public PropertyProvider(string group):base(group)
		{
			AddPropertyFactories();
			AddPropertyEditors();
		
			AddNode20Properties();
			AddExecutionEnvironment20Properties();
			AddDevice20Properties();
			AddArtifact20Properties();
			AddDeploymentSpec20Properties();
			AddDeploymentLink20Properties();
			AddManifestationLink20Properties();
			AddCommunicationPathLink20Properties();
			AddDeploymentDiagram20Properties();
	
		}
		
		private void AddPropertyEditors()
		{
				
		}
			
		/// <summary>
		/// Defines the deployment-specific properties. res is fetched once with
		/// CallerResourceProvider and shared by all eight factories, so every display-name and
		/// description key below is looked up through the same provider.
		/// </summary>
		private void AddPropertyFactories()
		{
			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();
			// Each of the three PropertyFactory entries takes the new id and an '@'-prefixed key.
			// It then takes an editor id reused from the common set: a folder chooser for the two
			// location properties and a namespace file chooser for filename. The last arguments
			// are the general category and the two resource keys.
			AddPropertyFactory(new PropertyFactory("$property.deployment20.deploymentLocation",
				"@deploymentLocation",
				"$property.common.folder_chooser",
				"$property.category.general",
				"Property.DeploymentLocation.DisplayName",
				"Property.DeploymentLocation.Description",
				res)
				);

			AddPropertyFactory(new PropertyFactory("$property.deployment20.executionLocation",
				"@executionLocation",
				"$property.common.folder_chooser",
				"$property.category.general",
				"Property.ExecutionLocation.DisplayName",
				"Property.ExecutionLocation.Description",
				res)
				);

			AddPropertyFactory(new PropertyFactory("$property.deployment20.filename",
				"@filename",
				"$property.common.namespace_file_chooser",
				"$property.category.general",
				"Property.DocumentFilename.DisplayName",
				"Property.DocumentFilename.Description",
				res)
				);

			// The five '_extends' factories differ only in their id, resource keys and editor
			// type, and all share "$ExtendsText" as their second argument. For example,
			// node_extends opens NodeAncestorEditor and appears only in the Node20 list.
			AddPropertyFactory(new CustomEditorPropertyFactory("$property.deployment20.artifact_extends",
				"$ExtendsText",
				"Property.Artifact.Extends.DisplayName",
				"Property.Artifact.Extends.Description",
				res,
				typeof(ArtifactAncestorEditor))
				);

			AddPropertyFactory(new CustomEditorPropertyFactory("$property.deployment20.deplspec_extends",
				"$ExtendsText",
				"Property.DeploymentSpecification.Extends.DisplayName",
				"Property.DeploymentSpecification.Extends.Description",
				res,
				typeof(DeploymentSpecificationAncestorEditor))
				);

			AddPropertyFactory(new CustomEditorPropertyFactory("$property.deployment20.node_extends",
				"$ExtendsText",
				"Property.Node.Extends.DisplayName",
				"Property.Node.Extends.Description",
				res,
				typeof(NodeAncestorEditor))
				);

			AddPropertyFactory(new CustomEditorPropertyFactory("$property.deployment20.device_extends",
				"$ExtendsText",
				"Property.Device.Extends.DisplayName",
				"Property.Device.Extends.Description",
				res,
				typeof(DeviceAncestorEditor))
				);

			AddPropertyFactory(new CustomEditorPropertyFactory("$property.deployment20.execenv_extends",
				"$ExtendsText",
				"Property.ExecutionEnvironment.Extends.DisplayName",
				"Property.ExecutionEnvironment.Extends.Description",
				res,
				typeof(ExecutionEnvironmentAncestorEditor))
				);
		}

		/// <summary>
		/// ExecutionEnvironment20, Node20 and Device20 get the same 20 ids in the same order. Their
		/// only difference is the fourteenth entry, the '_extends' property that picks each kind's
		/// own ancestor editor.
		/// </summary>
		private void AddExecutionEnvironment20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.qname",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.visibility",
				"$property.common20.abstract",
				"$property.deployment20.execenv_extends",
				"$property.common20.classifier_behavior",
				"$property.common20.required_interface",
				"$property.common20.provided_interface",
				"$property.common20.implements",
				"$property.common20.final",
				"$property.common.stereotype"
			};
			
			// The second argument is the metaclass key. ResourceProvider and DiagramProvider use
			// the same "ExecutionEnvironment20" string, so the three must stay spelled alike.
			AddPropertyInfo(info,"ExecutionEnvironment20" );
		}		

		/// <summary>
		/// This list has the same 20-id layout as the execution environment list, with node_extends
		/// in the extends slot.
		/// </summary>
		private void AddNode20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.qname",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.visibility",
				"$property.common20.abstract",
				"$property.deployment20.node_extends",
				"$property.common20.classifier_behavior",
				"$property.common20.required_interface",
				"$property.common20.provided_interface",
				"$property.common20.implements",
				"$property.common20.final",
				"$property.common.stereotype"
			};
			
			AddPropertyInfo(info, "Node20" );
		}		

		/// <summary>
		/// This list has the same layout again, with device_extends in the extends slot.
		/// </summary>
		private void AddDevice20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.qname",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.visibility",
				"$property.common20.abstract",
				"$property.deployment20.device_extends",
				"$property.common20.classifier_behavior",
				"$property.common20.required_interface",
				"$property.common20.provided_interface",
				"$property.common20.implements",
				"$property.common20.final",
				"$property.common.stereotype"
			};
			
			AddPropertyInfo(info, "Device20" );
		}

		/// <summary>
		/// Artifacts get 17 ids: the shared appearance and identity entries, then filename and
		/// artifact_extends. They carry none of the classifier_behavior, interface or implements
		/// entries that the three node kinds have.
		/// </summary>
		private void AddArtifact20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.qname",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.visibility",
				"$property.deployment20.filename",
				"$property.deployment20.artifact_extends",
				"$property.common.stereotype",
				"$property.common20.abstract",
				"$property.common20.final"
			}; 

			AddPropertyInfo(info, "Artifact20" );
		}
		
		/// <summary>
		/// Deployment specifications get 19 ids. The list follows the artifact list, except that
		/// stereotype moves up right after the gradient entries and the two folder-chooser location
		/// properties follow deplspec_extends.
		/// </summary>
		private void AddDeploymentSpec20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.backgroundcolor",
				"$property.common.foregroundcolor",
				"$property.common.gradient_on",
				"$property.common.gradient_colorone",
				"$property.common.gradient_colortwo",
				"$property.common.gradient_mode",
				"$property.common.gradient_area",
				"$property.common.stereotype",
				"$property.common.qname",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.visibility",
				"$property.deployment20.filename",
				"$property.deployment20.deplspec_extends",
				"$property.deployment20.deploymentLocation",
				"$property.deployment20.executionLocation",
				"$property.common20.abstract",
				"$property.common20.final"
			};
			AddPropertyInfo(info, "DeploymentSpecification20" );
		}		

		/// <summary>
		/// Deployment and manifestation links use the same nine ids in the same order: name, ends,
		/// roles, stereotype, description, custom properties and label.
		/// </summary>
		private void AddDeploymentLink20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.client_role",
				"$property.common.supplier_role",
				"$property.common.stereotype",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.label"
			};
			AddPropertyInfo(info,"Deployment20");
		}		
		
		private void AddManifestationLink20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.client_role",
				"$property.common.supplier_role",
				"$property.common.stereotype",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.label"
			};
			AddPropertyInfo(info,"Manifestation20");
		}		

		/// <summary>
		/// Communication paths get 32 ids. They use link_stereotype instead of stereotype and add
		/// link type, direction and associated class. These are followed by ten per-end entries for
		/// the client and the same ten, in the same order, for the supplier.
		/// </summary>
		private void AddCommunicationPathLink20Properties(){
			string [] info = new string[]{
				"$property.common.name",
				"$property.common.client",
				"$property.common.supplier",
				"$property.common.label",
				"$property.common.client_role",
				"$property.common.supplier_role",
				"$property.common.link_type",
				"$property.common.directed",
				"$property.common.associated_class",
				"$property.common.link_stereotype",
				"$property.common.client_multiplicity",
				"$property.common.client_visibility",
				"$property.common.client_ordered",
				"$property.common.client_unique",
				"$property.common.client_qualifier",
				"$property.common.client_navigable",
				"$property.common.client_derived",
				"$property.common.client_union",
				"$property.common.client_redefines",
				"$property.common.client_subsets",
				"$property.common.supplier_multiplicity",
				"$property.common.supplier_visibility",
				"$property.common.supplier_ordered",
				"$property.common.supplier_unique",
				"$property.common.supplier_qualifier",
				"$property.common.supplier_navigable",
				"$property.common.supplier_derived",
				"$property.common.supplier_union",
				"$property.common.supplier_redefines",
				"$property.common.supplier_subsets",
				"$property.common.description",
				"$property.common.custom_property"
			};
			AddPropertyInfo(info,"CommunicationPath20");
		}

		/// <summary>
		/// The diagram itself gets six ids, including alias, package and diagram_stereotype, which
		/// none of the element or link lists above use.
		/// </summary>
		private void AddDeploymentDiagram20Properties(){
			string [] info = new string[]{
				"$property.common.alias",
				"$property.common.name",
				"$property.common.package",
				"$property.common.description",
				"$property.common.custom_property",
				"$property.common.diagram_stereotype"
			};
			
			AddPropertyInfo(info,"DeploymentDiagram20" );
		}
	}
}
