/*
 * Holds string keys for properties shared across diagram kinds. Every value has the form
 * "$property.common20.<name>", which keeps them apart from the "$property.editor.common20." editor
 * IDs.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties
{
    public struct CommonProperties20
    {
        public const string QNAME = "$property.common20.qname";
        public const string VISIBILITY = "$property.common20.visibility";
        public const string MULTIPLICITY = "$property.common20.multiplicity";
        public const string TYPE = "$property.common20.type";
        /// <summary>
        /// TYPE2 differs from TYPE only by the trailing "2" in its value.
        /// </summary>
        public const string TYPE2 = "$property.common20.type2";
        public const string CARDINALITY = "$property.common20.cardinality";
        public const string ROLE= "$property.common20.role";
        public const string QUALIFIER= "$property.common20.qualifier";
        public const string STEREOTYPE = "$property.common20.stereotype";
        public const string NAMESPACE = "$property.common20.namespace";
        public const string ABSTRACT = "$property.common20.abstract";
        public const string FINAL = "$property.common20.final";
        public const string REQUIRED_INTERFACE = "$property.common20.required_interface";
        public const string PROVIDED_INTERFACE = "$property.common20.provided_interface";
        public const string CLASSIFIER_BEHAVIOR = "$property.common20.classifier_behavior";
        public const string IMPLEMENTS = "$property.common20.implements";
        /// <summary>
        /// The value ends in "extends_classifier", not "extends", so it differs from the matching
        /// editor ID's last segment. It also differs from the component-specific EXTENDS key.
        /// </summary>
        public const string EXTENDS = "$property.common20.extends_classifier";
    }
}
