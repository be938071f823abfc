/*
 * Node viewmap for interfaces: a top-level node becomes an InterfaceShape and a nested one an
 * InnerInterfaceShape. Child add and remove calls are forwarded to the parent's compartment
 * container methods.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class SCInterfaceViewmap : MutableNodeViewmap {
        public SCInterfaceViewmap() {
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
            // The parent is first cast to InterfaceShape, so a parent of any other type throws
            // InvalidCastException even if it is a compartment container. The second cast selects
            // the CompartmentContainerTopShape method.
            return ((CompartmentContainerTopShape)(InterfaceShape)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
            return ((CompartmentContainerTopShape)(InterfaceShape)parent).removeDiagramElement(child);
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
            return new InterfaceShape(reference, parent);
        }

        protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent) {
            return new InnerInterfaceShape(reference, parent);
        }
    }
}
