namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents an boolean parameter.
	 *  This parameters simply stores a boolean value.
	 */

	public interface IBooleanParameter : IParameter
	{
		/// <summary>
		/// Reads the stored flag; setValue replaces it.
		/// </summary>
		bool getValue();
		void setValue (bool val);
	}
}
