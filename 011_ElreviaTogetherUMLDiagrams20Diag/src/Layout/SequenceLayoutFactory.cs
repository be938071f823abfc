/*
 * Hands each diagram drawing its own new SequenceLayoutManager.
 */
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout
{

	public class SequenceLayoutFactory : IDiagramLayoutFactory
	{
		public SequenceLayoutFactory()
		{
		}

		public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
		{
			return new SequenceLayoutManager(diagram);
		}
	}
}
