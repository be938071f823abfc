/*
 * Viewmap that creates a CentralBufferShape20 as the top shape for central buffer elements and
 * otherwise relies on MutableNodeViewmap behaviour.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class CentralBufferViewmap : MutableNodeViewmap
    {
        public CentralBufferViewmap()
        {
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new CentralBufferShape20(reference, parent);
        }
    }
}
