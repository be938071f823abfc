namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	/// <summary>
	/// The option setter implementation setting the view options.
	/// @version $Revision: 1.7 $
	/// </summary>
	public class ViewOptionSetter : IDiagramOptionSetter
	{
		/// <summary>
		/// Lazily created single instance; creation is not locked, so concurrent first calls may
		/// build two.
		/// </summary>
		private static IDiagramOptionSetter myInstance;

		/// <summary>
		/// Gets an instance of ViewOptionSetter.
		/// </summary>
		/// <returns>
		/// an instance of ViewOptionSetter.
		/// </returns>
		public static IDiagramOptionSetter Instance
		{
			get
			{
				if(myInstance == null)
				{
					myInstance = new ViewOptionSetter ();
				}
				return myInstance;
			}
		}

		/// <summary>
		/// Set an option with a specific value in a specific diagram.
		/// </summary>
		/// <param name="diagram">specified diagram.</param>
		/// <param name="optionName">the option name.</param>
		/// <param name="optionValue">the option value.</param>
		public void setOption(IDiagramDrawing diagram, System.String optionName, System.Object optionValue)
		{
			// The option value means "show", so true disables the filter named by the option and
			// false enables it; a non-bool value throws.
			diagram.DiagramVisibility.enableFilter(optionName, !((bool) optionValue));
		}
	}
}
