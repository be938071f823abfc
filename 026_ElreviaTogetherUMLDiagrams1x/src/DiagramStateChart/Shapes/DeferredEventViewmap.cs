/*
 * Builds the inner shape for deferred-event elements. createInnerDiagramElement returns a new
 * DefferedEventShape for each reference and parent it is given.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    public class DeferredEventViewmap : InnerNodeViewmap
    {
        protected override IDiagramElement createInnerDiagramElement( Reference reference, IDiagramElement parent )
        {
            return new DefferedEventShape( reference, parent );
        }
    }
}
