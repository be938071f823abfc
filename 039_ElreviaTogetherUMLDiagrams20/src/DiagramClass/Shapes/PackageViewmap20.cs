/*
 * Creates top-level package shapes as PackageShape20 and forwards child add and remove to that
 * shape. createInnerShape is not overridden here.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class PackageViewmap20 : MutableNodeViewmap
	{
		public PackageViewmap20()
			: base()
		{
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// Every parent passed in must be a PackageShape20, or the cast throws
			// InvalidCastException.
			return ((PackageShape20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((PackageShape20)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new PackageShape20(reference, parent);
		}
	}
}
