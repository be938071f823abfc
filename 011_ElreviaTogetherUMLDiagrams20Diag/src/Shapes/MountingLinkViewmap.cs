/*
 * Maps a mounting link reference to a MountingLinkShape, passing the parent, source and
 * destination through in the same order.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
	public class MountingLinkViewmap : LinkViewmap
	{
		public MountingLinkViewmap()
		{}

		protected override Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new MountingLinkShape(reference, parent, source, dest);
		}
	}
}
