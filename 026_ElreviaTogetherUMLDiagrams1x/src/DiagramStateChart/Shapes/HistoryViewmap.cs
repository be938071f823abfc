/*
 * Maps history elements to their node shape. createTopShape returns a new HistoryShape for each
 * reference and parent, and all other behaviour comes from MutableNodeViewmap.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.DrawingSurface;

    public class HistoryViewmap : MutableNodeViewmap
    {
        protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent )
        {
            return new HistoryShape( reference, parent );
        }
    }
}
