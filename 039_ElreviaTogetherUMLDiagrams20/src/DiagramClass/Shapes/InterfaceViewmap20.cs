/*
 * Creates interface shapes: InterfaceShape20 at top level and InnerInterfaceShape when nested. It
 * forwards child add and remove to the parent shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class InterfaceViewmap20 : MutableNodeViewmap
	{
		public InterfaceViewmap20()
			: base()
		{
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The parent is cast to InterfaceShape20. A parent of any other shape type throws
			// InvalidCastException.
			return ((InterfaceShape20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((InterfaceShape20)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new InterfaceShape20(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerInterfaceShape(reference, parent);
		}
	}
}
