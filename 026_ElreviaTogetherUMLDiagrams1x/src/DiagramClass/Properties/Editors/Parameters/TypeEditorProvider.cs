/*
 * Declares a delegate type that takes an entity and a property name and returns an external
 * property editor.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
    public delegate IExternalPropertyEditor TypeEditorProvider(Entity entity, string propertyName);
}
