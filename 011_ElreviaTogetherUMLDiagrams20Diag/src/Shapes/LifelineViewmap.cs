/*
 * Creates LifelineShape nodes and forwards child adds and removes to them. The parent must
 * therefore be a LifelineShape, or the cast throws InvalidCastException.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class LifelineViewmap : MutableNodeViewmap {
		public LifelineViewmap() : base() {}

 		public override String getChildShapeView(IDiagramElement parent, Reference reference) {
			if ("Top".Equals(parent.ShapeView)) {
				return "Top";
			}
			return "Nothing";
		}

		/// <summary>
		/// Ignores the reference and always returns the diagram itself, so every lifeline is
		/// contained by the diagram whatever its model parent.
		/// </summary>
		public override Reference resolveContainer(Reference reference, 
							   IDiagramDrawing diagram) {
				return diagram.DiagramReference;
		}

		public override bool addChildElement(IDiagramElement parent, 
						     IDiagramElement child) {
			return ((LifelineShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, 
							IDiagramElement child) {
			return ((LifelineShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new LifelineShape(reference, parent);
		}
	}
}
