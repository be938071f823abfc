namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{

	/// <summary>
	/// The option setter implementation setting the general diagram options.
	/// @version $Revision: 1.7 $
	/// </summary>
	public class OptionSetter : IDiagramOptionSetter
	{
		/// <summary>
		/// Lazily created single instance; creation is not locked, so concurrent first calls may
		/// build two.
		/// </summary>
		private static IDiagramOptionSetter myInstance;

		/// <summary>
		/// Gets an instance of OptionSetter.
		/// </summary>
		/// <returns>
		/// an instance of OptionSetter.
		/// </returns>
		public static IDiagramOptionSetter Instance
		{
			get
			{
				if(myInstance == null)
				{
					myInstance = new OptionSetter ();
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
		public virtual void setOption(IDiagramDrawing diagram, System.String optionName, System.Object optionValue)
		{
			// Passes the option through to the diagram unchanged.
			diagram.setOption(optionName, optionValue);
		}
	}
}
