namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	/// <summary>
	/// The option handler implementation handles the visibility of diagram elements.
	/// @version $Revision: 1.1 $
	/// </summary>
	public class VisibilityHandler : IDiagramOptionHandler
	{
		/// <summary>
		/// Lazily created single instance; creation is not locked, so concurrent first calls may
		/// build two.
		/// </summary>
		private static IDiagramOptionHandler myInstance;

		/// <summary>
		/// Gets an instance of VisibilityHandler.
		/// </summary>
		/// <returns>
		/// an instance of VisibilityHandler.
		/// </returns>
		public static IDiagramOptionHandler Instance
		{
			get
			{
				if(myInstance == null)
				{
					myInstance = new VisibilityHandler ();
				}
				return myInstance;
			}
		}

		/// <summary>
		/// Constructor of VisibilityHandler.
		/// </summary>
		private VisibilityHandler ()
		{
		}

		/// <summary>
		/// Handle open option specified in the diagram.
		/// </summary>
		/// <param name="diagram">the diagram.</param>
		public virtual void handle(IDiagramDrawing diagram)
		{
			// Reapplies the current filters so elements hidden or shown by option changes are
			// updated.
			diagram.DiagramVisibility.updateVisibility();
		}
	}
}
