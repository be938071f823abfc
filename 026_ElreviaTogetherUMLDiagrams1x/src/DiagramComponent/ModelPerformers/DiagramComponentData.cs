/*
 * Registers the metadata entry for the Component Diagram, passing the same name twice and adding
 * no links or children.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    public class DiagramComponentData : DiagramMetaData
    {
        public DiagramComponentData() : base("Component Diagram", "Component Diagram")
        {
        }
    }
}
