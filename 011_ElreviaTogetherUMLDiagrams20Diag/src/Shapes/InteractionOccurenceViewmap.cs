/*
 * Creates InteractionOccurenceShape nodes. Occurrences whose parent element is an
 * "SD20_Interaction" are placed directly on the diagram; other parents are left to the base
 * container lookup.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionOccurenceViewmap : MutableNodeViewmap {
		public InteractionOccurenceViewmap() : base() {}

 		/// <summary>
 		/// Children get "Top" only under a "Top" parent; any other parent view gives "Nothing".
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

		/// <summary>
		/// The parent must be an InteractionOccurenceShape, or the cast throws
		/// InvalidCastException. That shape accepts every add and remove and returns true.
		/// </summary>
		public override bool addChildElement(IDiagramElement parent, 
						     IDiagramElement child) {
			return ((InteractionOccurenceShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, 
							IDiagramElement child) {
			return ((InteractionOccurenceShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new InteractionOccurenceShape(reference, parent);
		}
	}
}
