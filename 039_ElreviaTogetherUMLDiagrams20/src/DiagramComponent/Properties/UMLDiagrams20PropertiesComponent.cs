/*
 * Holds component-diagram property keys, the matching editor IDs, and the two connector-kind
 * values. All three structs are internal to the assembly.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Properties
{
    internal struct ComponentProperties
    {
        public const string IS_INDIRECTLY_INSTANTIATED = "$property.component20.isIndirectedInstantiated";
        public const string CONNECTOR_KIND = "$property.component20.connectorKind";
        public const string EXTENDS = "$property.component20.extends";
        /// <summary>
        /// The value is spelled "classifier_behaviour", which differs from the common key
        /// "$property.common20.classifier_behavior", so the two keys never match.
        /// </summary>
        public const string CLASSIFIER_BEHAVIOR = "$property.component20.classifier_behaviour";
    }

    internal struct ComponentEditors
    {
        public const string CONNECTOR_KIND_EDITOR = "$property.connector20.kind_editor";
        public const string EXTENDS_EDITOR = "$property.component20.extends_editor";
        public const string CLASSIFIER_BEHAVIOR_EDITOR = "$property.component20.clssifbehav_editor";
    }

    /// <summary>
    /// These values have no "$property" prefix, unlike the keys above. The two differ only in their
    /// last segment.
    /// </summary>
    internal struct ConnectorKindValues
    {
        public const string ASSEMBLY = "connector_kind_assembly";
        public const string DELEGATION = "connector_kind_delegation";
    }
}
