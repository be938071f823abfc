/*
 * Holds the identifier of the editor for an interface's extends list.
 */
namespace Elrevia.Together.DiagramClass.Properties
{
    internal struct InterfacePropertyEditors
    {
        public const string EXTENDS_EDITOR = "$editor.interface.extends";
    }
}
