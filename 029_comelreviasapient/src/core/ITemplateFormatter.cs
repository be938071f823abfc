namespace com.elrevia.sapient.core
{
	/**
	 *  Simple string template formatter.
	 */
	public interface ITemplateFormatter
	{
		/// <summary>
		/// Fills the values into the template and returns the resulting text.
		/// </summary>
		string format(string template, object[] values);
	}
}
