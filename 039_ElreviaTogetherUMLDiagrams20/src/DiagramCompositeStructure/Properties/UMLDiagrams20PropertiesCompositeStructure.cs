/*
 * Holds composite-structure property keys and editor IDs, both under the
 * "$property.compositeStructure20." prefix. Both structs are internal.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramCompositeStructure.Properties
{
    internal struct CompositeStructureProperties
    {
        public const string IS_SERVICE = "$property.compositeStructure20.isService";
        public const string IS_BEHAVIOR = "$property.compositeStructure20.isBehavior";
        public const string COLLABORATION_OCCURRENCE_TYPE = "$property.compositeStructure20.collaborationOccurrenceType";
        public const string OWNING_CLASSIFIER = "$property.compositeStructure20.owningClassifier";
        public const string REPRESENTATION = "$property.compositeStructure20.representation";
        public const string IS_AGGREGATED_BY_REFERENCE = "$property.compositeStructure20.isAggregatedByReference";
        /// <summary>
        /// PORT_TYPE and PART_TYPE share their exact text with PORT_TYPE_EDITOR and
        /// PART_TYPE_EDITOR below. Editing one string without the other makes them differ.
        /// </summary>
        public const string PORT_TYPE = "$property.compositeStructure20.portType";
        public const string PART_TYPE = "$property.compositeStructure20.partType";
        public const string PART_REDEFINES = "$property.compositeStructure20.part_redefines";
    }

    internal struct CompositeStructureEditors
    {
        /// <summary>
        /// Some editor IDs here use snake case, such as "owning_classifier", while others keep the
        /// property's camel case, such as "portType". Each must be kept exactly as written.
        /// </summary>
        public const string COLLABORATION_OCCURRENCE_TYPE_EDITOR = "$property.compositeStructure20.collaboration_occurrence_type_editor";
        public const string OWNING_CLASSIFIER_EDITOR = "$property.compositeStructure20.owning_classifier";
        public const string PORT_TYPE_EDITOR = "$property.compositeStructure20.portType";
        public const string PART_TYPE_EDITOR = "$property.compositeStructure20.partType";
    }
}
