/*
 * Creates InvocationShape nodes. Invocations whose parent element is an "SD20_Interaction" are
 * placed straight on the diagram, and every other parent is deferred to the base container lookup.
 * Child adds and removes go to the parent shape's addDiagramElement and removeDiagramElement, so
 * the parent must be an InvocationShape or the cast throws InvalidCastException.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InvocationViewmap : MutableNodeViewmap {
		public InvocationViewmap() : base() {}

 		/// <summary>
 		/// Gives "Top" under a "Top" parent and "Nothing" otherwise.
 		/// </summary>
 		public override String getChildShapeView(IDiagramElement parent, Reference reference) {
			if ("Top".Equals(parent.ShapeView)) {
				return "Top";
			}
			return "Nothing";
		}

		public override Reference resolveContainer(Reference reference, 
							   IDiagramDrawing diagram) {
			if ("SD20_Interaction".Equals(
				     reference.getParentReference().
				     getUniqueName().getMetaclass())) {
				return diagram.DiagramReference;
			}
			return base.resolveContainer(reference, diagram);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new InvocationShape(reference, parent);
		}

		public override bool addChildElement(IDiagramElement parent, 
						     IDiagramElement child) {
			return ((InvocationShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, 
							IDiagramElement child) {
			return ((InvocationShape)parent).removeDiagramElement(child);
		}
	}
}
