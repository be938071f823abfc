/*
 * Node viewmap for enumerations: a top-level node becomes an EnumerationShape and a nested one an
 * InnerEnumerationShape. Adding and removing children is delegated to the parent shape, which is
 * cast to EnumerationShape, so any other parent type throws InvalidCastException.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class EnumerationViewmap : MutableNodeViewmap {
        public EnumerationViewmap() {
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
            return ((EnumerationShape)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
            return ((EnumerationShape)parent).removeDiagramElement(child);
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
            return new EnumerationShape(reference, parent);
        }

        protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent) {
            return new InnerEnumerationShape(reference, parent);
        }
    }
}
