/*
 * Uses the shared list editor for an interface's "$ExtendsText" property, treating title as a
 * resource key.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Properties
{
    class InterfaceExtendsEditor : AbstractImplementsEditor
    {
        public InterfaceExtendsEditor(Element element, string title) : base("$editor.interface.extends", element, title, 15039, "$ExtendsText")
        {
        }
    }
}
