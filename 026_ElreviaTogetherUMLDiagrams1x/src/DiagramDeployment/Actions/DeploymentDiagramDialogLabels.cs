/*
 * Holds internal dialog label identifiers for creating a node and a deployment diagram.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramDialogLabels
    {
        public const string CREATE_NODE = "label_create_node";
        public const string CREATE_DEPLOYMENT_DIAGRAM = "label_create_deployment_diagram";
    }
}
