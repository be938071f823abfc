/*
 * Registers the images and metaclass-name strings for the nine UML 2.0 deployment keys that the
 * property and diagram providers also use. Each call passes an object array of resource kind,
 * metaclass key and resource name.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Resources
{
	using System.Reflection;

	using ResourceExtensionProvider = Elrevia.Together.OpenAPI3.ModuleManager.Basics.ResourceExtensionProvider;
	

	class ResourceProvider:ResourceExtensionProvider
	{
		/// <summary>
		/// Assembly.GetExecutingAssembly() returns the assembly containing this class, and the base
		/// receives it together with the group.
		/// </summary>
		public ResourceProvider(string group):base(group,Assembly.GetExecutingAssembly())
		{

			// Every key gets a GreenSmall image, a TransparentSmall image and a MetaclassName
			// string. Only the diagram key also gets a TransparentLarge image, so it has four
			// entries while every other key has three.
			addImageResource(new object[] { "TransparentLarge", "DeploymentDiagram20", "deployment_diagram20_32" });
			addImageResource(new object[] { "GreenSmall", "DeploymentDiagram20", "deployment_diagram20_16" });
			addImageResource(new object[] { "TransparentSmall", "DeploymentDiagram20", "tran_deployment_diagram20_16" });
			// Each MetaclassName entry is "RegistrationClass." followed by an upper-case name
			// unique to its key, for example RegistrationClass.NODE_20 for Node20.
			addStringResource(new object[] { "MetaclassName", "DeploymentDiagram20", "RegistrationClass.DIAGRAM_DEPLOYMENT_20" });
			addImageResource(new object[] { "GreenSmall", "Node20", "tb_node_20" });
			addImageResource(new object[] { "TransparentSmall", "Node20", "tran_node_20" });
			addStringResource(new object[] { "MetaclassName", "Node20", "RegistrationClass.NODE_20" });
			addImageResource(new object[] { "GreenSmall", "Device20", "tb_device_20" });
			addImageResource(new object[] { "TransparentSmall", "Device20", "tran_device_20" });
			addStringResource(new object[] { "MetaclassName", "Device20", "RegistrationClass.DEVICE_20" });
			addImageResource(new object[] { "GreenSmall", "ExecutionEnvironment20", "tb_execenv_20" });
			addImageResource(new object[] { "TransparentSmall", "ExecutionEnvironment20", "tran_execenv_20" });
			addStringResource(new object[] { "MetaclassName", "ExecutionEnvironment20", "RegistrationClass.EXECUTION_ENVIRONMENT_20" });
			addImageResource(new object[] { "GreenSmall", "Artifact20", "tb_artifact_20" });
			addImageResource(new object[] { "TransparentSmall", "Artifact20", "tran_artifact_20" });
			addStringResource(new object[] { "MetaclassName", "Artifact20", "RegistrationClass.ARTIFACT_20" });
			addImageResource(new object[] { "GreenSmall", "DeploymentSpecification20", "tb_deployment_spec_20" });
			addImageResource(new object[] { "TransparentSmall", "DeploymentSpecification20", "tran_deployment_spec_20" });
			addStringResource(new object[] { "MetaclassName", "DeploymentSpecification20", "RegistrationClass.DEPLOYMENT_SPECIFICATION_20" });
			// The three link keys carry a "link" part in both their image names (tb_link_...,
			// tran_link_...) and their metaclass names (LINK_...).
			addImageResource(new object[] { "GreenSmall", "Deployment20", "tb_link_deployment_20" });
			addImageResource(new object[] { "TransparentSmall", "Deployment20", "tran_link_deployment_20" });
			addStringResource(new object[] { "MetaclassName", "Deployment20", "RegistrationClass.LINK_DEPLOYMENT_20" });
			addImageResource(new object[] { "GreenSmall", "CommunicationPath20", "tb_link_commpath_20" });
			addImageResource(new object[] { "TransparentSmall", "CommunicationPath20", "tran_link_commpath_20" });
			addStringResource(new object[] { "MetaclassName", "CommunicationPath20", "RegistrationClass.LINK_COMMUNICATION_PATH_20" });
			addImageResource(new object[] { "GreenSmall", "Manifestation20", "tb_link_manifestation_20" });
			addImageResource(new object[] { "TransparentSmall", "Manifestation20", "tran_link_manifestation_20" });
			addStringResource(new object[] { "MetaclassName", "Manifestation20", "RegistrationClass.LINK_MANIFESTATION_20" });

		}
	}
}
