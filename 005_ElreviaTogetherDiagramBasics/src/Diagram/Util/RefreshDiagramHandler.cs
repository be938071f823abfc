namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	/// <summary>
	/// The option handler implementation handles the refresh option.
	/// @version $Revision: 1.1 $
	/// </summary>
	public class RefreshDiagramHandler : IDiagramOptionHandler
	{
		/// <summary>
		/// Lazily created single instance; creation is not locked, so concurrent first calls may
		/// build two.
		/// </summary>
		private static IDiagramOptionHandler myInstance;

		/// <summary>
		/// Gets an instance of RefreshDiagramHandler.
		/// </summary>
		/// <returns>
		/// an instance of RefreshDiagramHandler.
		/// </returns>
		public static IDiagramOptionHandler Instance
		{
			get
			{
				if(myInstance == null)
				{
					myInstance = new RefreshDiagramHandler ();
				}
				return myInstance;
			}
		}

		/// <summary>
		/// Constructor of RefreshDiagramHandler.
		/// </summary>
		private RefreshDiagramHandler ()
		{
		}

		/// <summary>
		/// Handle open option specified in the diagram.
		/// </summary>
		/// <param name="diagram">the diagram.</param>
		public virtual void handle(IDiagramDrawing diagram)
		{
			// Redraws the whole diagram whenever the refresh option fires.
			diagram.refresh();
		}
	}
}
