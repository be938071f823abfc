/*
 * Inner-node viewmap whose only specific behavior is returning a new OperationShape for the
 * reference and parent passed to createInnerDiagramElement.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class DestructorViewmap : InnerNodeViewmap {

        public DestructorViewmap() {
        }

        protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent) {
            return new OperationShape(reference, parent);
        }
    }
}
