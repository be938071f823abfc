/*
 * Creates a sequence layout manager for a given diagram, so each diagram gets its own manager and
 * layout state.
 */
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.DiagramInteraction.Layout
{
    public class SequenceLayoutFactory : IDiagramLayoutFactory
    {
		#region IDiagramLayoutFactory implementation

		public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
		{
			return new SequenceLayoutManager(diagram);
		}

		#endregion
    }
}
