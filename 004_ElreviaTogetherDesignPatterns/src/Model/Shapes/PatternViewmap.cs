/*
 * Maps the "Pattern" element type to diagram shapes, creating a PatternShape as the top shape for
 * each referenced element.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
    class PatternViewmap : MutableNodeViewmap
    {
        public PatternViewmap()
        {
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new PatternShape(reference, parent);
        }
    }
}
