/*
 * Chooses the node for an interaction by the diagram's metaclass. Child adds and removes are
 * reported as successful without touching any shape.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionViewmap : MutableNodeViewmap {
		public InteractionViewmap() : base() {}

 		public override String getChildShapeView(IDiagramElement parent, Reference reference) {
			if ("Top".Equals(parent.ShapeView)) {
				return "Top";
			}
			return "Nothing";
		}

		public override bool addChildElement(IDiagramElement parent, 
						     IDiagramElement child) {
			return true;
		}

		public override bool removeChildElement(IDiagramElement parent, 
							IDiagramElement child) {
			return true;
		}

		/// <summary>
		/// "SequenceDiagram20" and "CommunicationDiagram20" diagrams get the invisible
		/// DummyInteractionShape. Any other metaclass, including null, gets the visible
		/// InteractionShape.
		/// </summary>
		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			string metaclass = parent.Diagram.DiagramMetaclass;
			if("SequenceDiagram20".Equals(metaclass) || "CommunicationDiagram20".Equals(metaclass)) {
				return new DummyInteractionShape(reference, parent);
			} 
			return new InteractionShape(reference, parent);
		}
	}
}
