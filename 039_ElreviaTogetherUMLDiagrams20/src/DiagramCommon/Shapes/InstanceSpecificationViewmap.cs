/*
 * Builds instance-specification nodes and passes adding and removing of child diagram elements on
 * to the parent shape, returning its result.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class InstanceSpecificationViewmap : MutableNodeViewmap
    {
        public InstanceSpecificationViewmap() : base()
        {
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new InstanceSpecificationShape20(reference, parent);
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The parent is cast to InstanceSpecificationShape20, so any other parent type throws
            // InvalidCastException here.
            return ((InstanceSpecificationShape20) parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The same cast rule applies as for adding, and the return value is whatever the shape
            // reports.
            return ((InstanceSpecificationShape20) parent).removeDiagramElement(child);
        }
    }
}
