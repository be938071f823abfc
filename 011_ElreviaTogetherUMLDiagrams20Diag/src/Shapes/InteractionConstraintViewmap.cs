/*
 * Maps interaction constraints to InteractionConstraintShape nodes. A child gets the "Top" view
 * only when its parent uses "Top"; otherwise it gets "Nothing".
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionConstraintViewmap : MutableNodeViewmap {
		public InteractionConstraintViewmap() : base() {}

 		public override String getChildShapeView(IDiagramElement parent, Reference reference) {
			if ("Top".Equals(parent.ShapeView)) {
				return "Top";
			}
			return "Nothing";
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new InteractionConstraintShape(reference, parent);
		}
	}
}
