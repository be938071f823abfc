/*
 * Builds message shapes in a communication diagram, always placing them at diagram level.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CMessageViewmap : LinkViewmap
	{
		public CMessageViewmap()
		{
		}
		#region implemented abstract members of LinkViewmap

		public override Reference resolveContainer(Reference link, IDiagramDrawing diagram)
		{
			return diagram.DiagramReference;
		}

		#endregion
		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent,
		                                               IDiagramElement source,
		                                               IDiagramElement dest)
		{
			// Source and destination are the shapes at the message ends. The new shape hooks
			// itself onto the matching communication link shape while it is constructed, so no
			// further wiring happens here.
			IDiagramLink result = new CMessageShape(reference, parent, source, dest);
			return result; 
		}
	}
}
