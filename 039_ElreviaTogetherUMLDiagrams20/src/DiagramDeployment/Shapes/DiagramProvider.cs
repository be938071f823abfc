/*
 * Registers a viewmap for each of the nine deployment keys, then the satellite viewmaps for the
 * three link keys. Node20, Device20 and ExecutionEnvironment20 each get their own
 * DeployNodeViewmap instance from the 1.x deployment code. The diagram uses the common 1.x
 * DiagramViewmap, and communication paths reuse the UML 2.0 association link viewmap.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Shapes
{ 
	using DiagramExtensionProvider = Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider;
	

	public class DiagramProvider : DiagramExtensionProvider
	{
		public DiagramProvider(string group):base(group)
		{
			addViewmap(new object[] { "DeploymentDiagram20", new Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes.DiagramViewmap() });
			addViewmap(new object[] { "Node20", new Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Shapes.DeployNodeViewmap() });
			addViewmap(new object[] { "Device20", new Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Shapes.DeployNodeViewmap() });
			addViewmap(new object[] { "ExecutionEnvironment20", new Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Shapes.DeployNodeViewmap() });
			addViewmap(new object[] { "Artifact20", new ArtifactViewmap() });
			addViewmap(new object[] { "DeploymentSpecification20", new DeploymentSpecificationViewmap() });
			addViewmap(new object[] { "Deployment20", new DeploymentLinkViewmap() });
			addViewmap(new object[] { "CommunicationPath20", new Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes.AssociationLinkViewmap20() });
			addViewmap(new object[] { "Manifestation20", new ManifestationLinkViewmap() });
			// Each link key gets the list that its viewmap class returns from its static
			// getSatelliteViewmaps.
			Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Deployment20", DeploymentLinkViewmap.getSatelliteViewmaps());
			Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps(this, "CommunicationPath20", UMLDiagrams20.DiagramCommon.Shapes.AssociationLinkViewmap20.getSatelliteViewmaps());
			Elrevia.Together.Diagram.Basics.Diagram.Util.ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Manifestation20", ManifestationLinkViewmap.getSatelliteViewmaps());
		}
	}
}
