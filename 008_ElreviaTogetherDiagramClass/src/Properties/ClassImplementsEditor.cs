/*
 * Sets up the shared list editor for a class's "$ImplementsText" property, with its own editor id,
 * title resource key and help keyword.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Properties
{
    class ClassImplementsEditor : AbstractImplementsEditor
    {
        private const string IMPLEMENTS_DIALOG_TITLE = "property.editor.implementsdlg.title";

        public ClassImplementsEditor(Element element) : base("$editor.class.implements", element, IMPLEMENTS_DIALOG_TITLE, 15039, "$ImplementsText")
        {
        }
    }
}
