/*
 * Viewmap for interface elements. It creates an InterfaceShape at top level and an
 * InnerInterfaceShape when nested, and it forwards child add and remove calls to the parent
 * InterfaceShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the viewmap of an interface element. */
	public class InterfaceViewmap : MutableNodeViewmap {

		public InterfaceViewmap(): base() {
		}

		/// <summary>
		/// The parent is cast to InterfaceShape, so any other parent type throws
		/// InvalidCastException. The bool result comes from the shape.
		/// </summary>
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((InterfaceShape) parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((InterfaceShape) parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new InterfaceShape(reference, parent);
		}
		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent) {
			return new InnerInterfaceShape(reference, parent);
			
		}
	}
}
