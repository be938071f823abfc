/*
 * Holds internal 16-suffixed image names for node and deployment-diagram creation.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramSmallImages
    {
        public const string CREATE_NODE = "tb_node16";
        public const string CREATE_DEPLOYMENT_DIAGRAM = "deployment_diagram16";
    }
}
