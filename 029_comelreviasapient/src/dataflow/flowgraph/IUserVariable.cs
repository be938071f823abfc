namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Meta-Programming compiler interface
	 */
	public interface IUserVariable : IVar, IVal
	{
		// We need the name.
		new string Name
		{
			// Declared with new so IVal and IVar do not clash on Name.
			get ;
		}
    	
		/// <summary>
		/// The key that IValueTable.findUserVariable looks up.
		/// </summary>
		object Key
		{
			get ;
		}
	}
}
