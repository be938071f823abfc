/*
 * Names two component properties, type and stereotype, under the '$property.component.' prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Properties
{
    public struct ComponentDiagramProperties
    {
        public const string COMPONENT_TYPE = "$property.component.type";
        public const string COMPONENT_STEREOTYPE = "$property.component.stereotype";
    }
}
