/*
 * Holds one menu image name, equal to DeploymentDiagramSmallImages.CREATE_NODE.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramMenuItemImages
    {
        public const string CREATE_NODE = "tb_node16";
    }
}
