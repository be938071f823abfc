/*
 * Identifies deployment-diagram toolbox actions, every value prefixed '$diagram.deployment.tbx.'.
 * The component, interface, object and link actions have their own deployment identifiers,
 * distinct from same-named ones such as ComponentDiagramToolboxAction.CREATE_COMPONENT, so each
 * diagram's toolbox keeps separate action keys.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramDeployment.Actions
{
    struct DeploymentDiagramToolboxAction
    {
        public const string CREATE_NODE = "$diagram.deployment.tbx.create_node";
        public const string CREATE_COMPONENT = "$diagram.deployment.tbx.create_component";
        public const string CREATE_COMPONENT_INTERFACE = "$diagram.deployment.tbx.create_component_interface";
        public const string CREATE_OBJECT = "$diagram.deployment.tbx.create_object";
        public const string CREATE_SUPPORTS_LINK = "$diagram.deployment.tbx.create_supports_link";
        public const string CREATE_ASSOCIATION_LINK = "$diagram.deployment.tbx.create_association_link";
        public const string CREATE_AGGREGATES_LINK = "$diagram.deployment.tbx.create_aggregates_link";
        public const string CREATE_DEPENDENCY_LINK = "$diagram.deployment.tbx.create_dependency_link";
    }
}
