/*
 * Viewmap whose inner diagram elements are AttributeShape instances, each built from an element
 * reference under the given parent.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	public class AttributeViewmap : InnerNodeViewmap
	{
		public AttributeViewmap() : base() {}

		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			return new AttributeShape(reference, parent);
		}
	}
}
