/*
 * Describes how a state machine node is built and which children it accepts. The top shape is
 * created as a StateMachineShape20, and adding or removing children is passed on to that shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    public class StateMachineViewmap : MutableNodeViewmap
    {
        public StateMachineViewmap() : base()
        {
        }

        /// <summary>
        /// A parent whose ShapeView is "Top" yields "Top" for the child; any other parent yields
        /// "Nothing".
        /// </summary>
        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            if ("Top" == parent.ShapeView)
            {
                string acceptedShapeName = "Top";
                return acceptedShapeName;
            }
            else
            {
                return "Nothing";
            }
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new StateMachineShape20(reference, parent);
        }

        /// <summary>
        /// The parent must be a StateMachineShape20, or the cast throws. The shape's own result is
        /// returned unchanged.
        /// </summary>
        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((StateMachineShape20)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((StateMachineShape20)parent).removeDiagramElement(child);
        }
    }
}
