/*
 * Holds description identifiers for node, deployment-diagram and aggregates-link creation actions;
 * internal, and separate from same-named structs in other diagram namespaces.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct ActionDescriptions
    {
        public const string CREATE_NODE = "action_description_create_node";
        public const string CREATE_DEPLOYMENT_DIAGRAM = "action_description_create_deployment_diagram";
        public const string CREATE_AGGREGATES_LINK = "action_description_create_aggregates_link";
    }
}
