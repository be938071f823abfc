/*
 * Supplies each diagram with its own new CollaborationLayoutManager, so collaboration-aware parent
 * rules apply when laying it out.
 */
namespace Elrevia.Together.DiagramInteraction.Layout
{
	using Elrevia.Together.Diagram.Basics.Diagram;

	public class CollaborationLayoutFactory : IDiagramLayoutFactory
	{
		public CollaborationLayoutFactory()
		{
		}

		#region IDiagramLayoutFactory Members

		public IDiagramLayout createDiagramLayout(IDiagramDrawing diagram)
		{
			return new CollaborationLayoutManager(diagram);
		}

		#endregion
	}
}
