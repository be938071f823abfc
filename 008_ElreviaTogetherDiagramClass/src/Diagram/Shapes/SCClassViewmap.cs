/*
 * Viewmap that creates a ClassShape as the top node and an InnerClassShape for inner references.
 * It passes child additions and removals to the ClassShape parent and returns that parent's
 * result.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;

	public class SCClassViewmap : MutableNodeViewmap
	{
		public SCClassViewmap() : base() {}

		/// <summary>
		/// The parent is cast to ClassShape, so a parent of any other type throws here and in
		/// removeChildElement.
		/// </summary>
		public override System.Boolean addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((ClassShape) parent).addDiagramElement(child);
		}

		public override System.Boolean removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((ClassShape) parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new ClassShape(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerClassShape(reference, parent);
		}
	}
}
