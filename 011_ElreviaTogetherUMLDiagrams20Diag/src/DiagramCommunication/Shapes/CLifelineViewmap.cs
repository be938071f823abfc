/*
 * Places communication-diagram lifelines directly in the diagram, whatever reference is asked
 * about, and builds a CLifelineShape for each.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes
{
	public class CLifelineViewmap : MutableNodeViewmap
	{
		public CLifelineViewmap()
		{
		}

		/// <summary>
		/// The element's model parent is ignored, so lifelines sit at diagram level.
		/// </summary>
		public override Reference resolveContainer(Reference reference, Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing diagram)
		{
			return diagram.DiagramReference;
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new CLifelineShape(reference, parent);
		}
	}
}
