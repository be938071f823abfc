/*
 * Holds internal 32-suffixed image names for node and deployment-diagram creation.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramLargeImages
    {
        public const string CREATE_NODE = "node32";
        public const string CREATE_DEPLOYMENT_DIAGRAM = "deployment_diagram32";
    }
}
