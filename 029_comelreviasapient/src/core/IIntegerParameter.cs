namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents an integer parameter.
	 *  It holds an interger value.
	 */

	public interface IIntegerParameter : IParameter
	{
		/// <summary>
		/// The value is kept as a long; MinValue and MaxValue give its allowed range.
		/// </summary>
		long getValue();
		long MinValue { get; }
		long MaxValue { get; }
		void setValue(long newValue);
	}
}
