/*
 * Creates ExecutionOccurenceShape instances for execution specifications and forwards adding and
 * removing child elements to that shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class ExecutionOccurenceViewmap : MutableNodeViewmap
    {
        public ExecutionOccurenceViewmap()
        {
        }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // A child is shown as Top only when its parent is in the Top view; every other parent
            // view gives Nothing.
            if (parent.ShapeView == "Top")
            {
                return "Top";
            }
            return "Nothing";
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The parent must be an ExecutionOccurenceShape or the cast throws; the result is
            // whatever that shape's addDiagramElement returns.
            return ((ExecutionOccurenceShape)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ExecutionOccurenceShape)parent).removeDiagramElement(child);
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ExecutionOccurenceShape(reference, parent);
        }
    }
}
