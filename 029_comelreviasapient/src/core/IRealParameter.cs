namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a Real parameter.
	 */

	public interface IRealParameter : IParameter
	{
		/// <summary>
		/// The value is kept as a double; MinValue and MaxValue give its allowed range.
		/// </summary>
		double getValue();
		double MinValue { get; }
		double MaxValue { get; }
		void setValue(double newValue);
	}
}
