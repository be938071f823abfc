/*
 * Holds the toolbox text identifier for the node entry; internal to the assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramToolboxText
    {
        public const string CREATE_NODE = "tb_text_create_node";
    }
}
