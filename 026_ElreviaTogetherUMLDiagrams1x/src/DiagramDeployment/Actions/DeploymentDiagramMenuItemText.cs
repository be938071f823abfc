/*
 * Holds the menu text identifier for creating a node; internal to the assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramMenuItemText
    {
        public const string CREATE_NODE = "text_create_node";
    }
}
