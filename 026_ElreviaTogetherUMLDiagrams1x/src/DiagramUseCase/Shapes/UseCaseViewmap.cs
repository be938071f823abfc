/*
 * Creates use case shapes and forwards adding and removing child elements to the parent
 * UseCaseShape, returning its result. Both calls assume the parent came from this viewmap; a
 * parent of any other type makes the cast throw InvalidCastException.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;


namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class UseCaseViewmap : MutableNodeViewmap {
		
		public UseCaseViewmap() {}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new UseCaseShape(reference, parent);
		}
		
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((UseCaseShape)parent).addDiagramElement(child);
		}
		
		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((UseCaseShape)parent).removeDiagramElement(child);
		}
		
	}
}
