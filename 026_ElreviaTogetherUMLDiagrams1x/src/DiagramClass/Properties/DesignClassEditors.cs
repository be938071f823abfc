/*
 * Names the property editors for design-mode class properties, every value sharing the prefix
 * '$property.editor.design.'. The fields are public consts, so their values are baked into callers
 * at compile time.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties
{
    public struct DesignClassEditors
    {
        public const string INSTANTIATES_EDITOR = "$property.editor.design.classinstantiates_editor";
        public const string CLASS_EXTENDS_EDITOR = "$property.editor.design.classextends_editor";
        public const string REDEFINES_EDITOR = "$property.editor.design.redefines_editor";
        public const string CLASS_VISIBILITY_EDITOR = "$property.editor.design.classvisibility_editor";
        public const string INTERFACE_EXTENDS_EDITOR = "$property.editor.design.interfaceextends_editor";
        public const string IMPLEMENTS_EDITOR = "$property.editor.design.classimplements_editor";
        public const string THROWS_EDITOR = "$property.editor.design.throws_editor";
        public const string OPERATION_STEREOTYPE_EDITOR = "$property.editor.design.classoperation_stereotype_editor";
        public const string PARAMETERS_EDITOR = "$property.editor.design.parameters_editor";
        /// <summary>
        /// TYPE_EDITOR and TYPE_EXTERNAL_EDITOR are two distinct identifiers for editors of the
        /// type property.
        /// </summary>
        public const string TYPE_EDITOR = "$property.editor.design.type_editor";
        public const string TYPE_EXTERNAL_EDITOR = "$property.editor.design.type_external_editor";
    }
}
