/*
 * Viewmap for operation elements that only builds them as inner diagram elements, each one an
 * OperationShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the viewmap of an operation element. */
	public class DesignOperationViewmap : InnerNodeViewmap {

		public DesignOperationViewmap() : base() {
		}

		/// <summary>
		/// The reference and parent go straight to the OperationShape public constructor.
		/// </summary>
		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent) {
			return new OperationShape(reference, parent);
		}
	}
}
