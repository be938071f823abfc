/*
 * Creates enumeration shapes: EnumerationShape at top level and InnerEnumerationShape when nested.
 * It forwards child add and remove to the parent shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class EnumerationViewmap : MutableNodeViewmap
	{
		public EnumerationViewmap() : base()
		{

		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The parent must be an EnumerationShape. Any other type throws InvalidCastException.
			return ((EnumerationShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((EnumerationShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new EnumerationShape(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerEnumerationShape(reference, parent);
		}
	}
}
