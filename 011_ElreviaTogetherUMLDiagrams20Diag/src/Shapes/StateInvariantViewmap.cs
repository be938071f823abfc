/*
 * Creates StateInvariantShape top shapes and picks each child's view from the parent's view.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class StateInvariantViewmap : MutableNodeViewmap
    {
        public StateInvariantViewmap()
        { }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // Only a parent showing Top gives its children Top; every other parent view gives
            // Nothing.
            if ("Top" == parent.ShapeView)
            {
                return "Top";
            }
            return "Nothing";
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new StateInvariantShape(reference, parent);
        }
    }
}
