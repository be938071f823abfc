namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents has a string value.
	 */
	public interface IStringParameter : IParameter
	{
		/// <summary>
		/// Returns the value as stored.
		/// </summary>
		string getValue();
	}
}
