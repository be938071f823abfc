/*
 * Viewmap whose inner diagram elements are OperationShape instances, each built from an element
 * reference and attached to the given parent.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	public class ConstructorViewmap : InnerNodeViewmap
	{
		public ConstructorViewmap() : base() {}

		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			return new OperationShape(reference, parent);
		}
	}
}
