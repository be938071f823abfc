
/*
 * Names the stereotype editor for components; its prefix is '$editor.', not '$property.editor.'.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Properties
{
    public struct ComponentDiagramPropertyEditors
    {
        public const string COMPONENT_STEREOTYPE = "$editor.component.stereotype";
    }
}
