/*
 * Creates MountingRegionShape top shapes and forwards child add and remove calls to them.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
	public class MountingRegionViewmap : MutableNodeViewmap
	{
		public MountingRegionViewmap()
		{ }

		/// <summary>
		/// Children get the Top view only when the parent shows Top; any other parent view gives
		/// Nothing.
		/// </summary>
		public override string getChildShapeView(IDiagramElement parent, Reference reference)
		{
			if ("Top" == parent.ShapeView)
			{
				return "Top";
			}
			return "Nothing";
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
            // The parent must be a MountingRegionShape, here and in removeChildElement, or the
            // cast throws InvalidCastException.
            return ((MountingRegionShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
            return ((MountingRegionShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new MountingRegionShape(reference, parent);
		}

	}
}
