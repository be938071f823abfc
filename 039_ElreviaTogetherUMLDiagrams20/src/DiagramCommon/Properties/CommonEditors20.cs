/*
 * Holds string IDs for property editors shared across diagram kinds. Every value has the form
 * "$property.editor.common20.<name>".
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties
{
    public struct CommonEditors20
    {
        public const string REQUIRED_INTERFACE_EDITOR = "$property.editor.common20.required_interface";
        public const string PROVIDED_INTERFACE_EDITOR = "$property.editor.common20.provided_interface";

        /// <summary>
        /// The behavior and classifier-behavior choosers differ only by the "classifier_" in their
        /// value.
        /// </summary>
        public const string BEHAVIOR_CHOOSER = "$property.editor.common20.behavior";
        public const string CLASSIFIER_BEHAVIOR_CHOOSER = "$property.editor.common20.classifier_behavior";
        public const string IMPLEMENTS_EDITOR = "$property.editor.common20.implements";
        public const string EXTENDS_EDITOR = "$property.editor.common20.extends";
    }
}
