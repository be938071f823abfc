/*
 * Class viewmap for structs that keeps SCClassViewmap's child handling. It swaps in
 * InnerStructShape for nested nodes and, for top-level nodes, a ClassShape given the
 * "ClassShape.StructMark" resource key.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class StructViewmap : SCClassViewmap {

        public StructViewmap() {
        }

        protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent) {
            return new InnerStructShape(reference, parent);
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
            return new ClassShape(reference, parent, "ClassShape.StructMark");
        }
    }
}
