/*
 * Creates InteractionOperandShape nodes and forwards child adds and removes to the parent
 * operand's addDiagramElement and removeDiagramElement. The parent must therefore be an
 * InteractionOperandShape, or the cast throws InvalidCastException. Child views are "Top" under a
 * "Top" parent and "Nothing" otherwise.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionOperandViewmap : MutableNodeViewmap {
		public InteractionOperandViewmap() : base() {}

 		public override String getChildShapeView(IDiagramElement parent, Reference reference) {
			if ("Top".Equals(parent.ShapeView)) {
				return "Top";
			}
			return "Nothing";
		}
		
		public override bool addChildElement(IDiagramElement parent, 
						     IDiagramElement child) {
			return ((InteractionOperandShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, 
							IDiagramElement child) {
			return ((InteractionOperandShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, 
								       IDiagramElement parent) {
			return new InteractionOperandShape(reference, parent);
		}
	}
}
