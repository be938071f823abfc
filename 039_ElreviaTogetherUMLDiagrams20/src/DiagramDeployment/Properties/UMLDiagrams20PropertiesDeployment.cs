/*
 * Holds deployment property keys, which are public, and the ancestor-editor IDs, which are
 * internal to the assembly. The five "_extends" keys pair by name with the five editors: artifact,
 * deployment specification, node, device and execution environment.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramDeployment.Properties
{
    public struct DeploymentProperties
    {
        /// <summary>
        /// Property keys use the prefix "$property.deployment20.", while the editor IDs below use
        /// "$property.deployment." with no "20".
        /// </summary>
        public const string DEPLOYMENY_LOCATION = "$property.deployment20.deploymentLocation";
        public const string EXECUTION_LOCATION = "$property.deployment20.executionLocation";
        public const string FILENAME = "$property.deployment20.filename";
        public const string ARTIFACT_EXTENDS = "$property.deployment20.artifact_extends";
        public const string DEPLSPEC_EXTENDS = "$property.deployment20.deplspec_extends";
        public const string NODE_EXTENDS = "$property.deployment20.node_extends";
        public const string DEVICE_EXTENDS = "$property.deployment20.device_extends";
        public const string EXECENV_EXTENDS = "$property.deployment20.execenv_extends";
    }

    internal struct DeploymentEditors
    {
        /// <summary>
        /// Each editor's last segment matches the lead word of an "_extends" property key. For
        /// example, "deplspec_editor" pairs with "deplspec_extends".
        /// </summary>
        public const string DEPLOYMENT_SPECIFICATION_ANCESTOR_EDITOR = "$property.deployment.deplspec_editor";
        public const string ARTIFACT_ANCESTOR_EDITOR = "$property.deployment.artifact_editor";
        public const string DEVICE_ANCESTOR_EDITOR = "$property.deployment.device_editor";
        public const string NODE_ANCESTOR_EDITOR = "$property.deployment.node_editor";
        public const string EXECUTION_ENVIRONMENT_ANCESTOR_EDITOR = "$property.deployment.execenv_editor";
    }
}
