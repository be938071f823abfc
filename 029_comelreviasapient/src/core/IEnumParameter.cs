namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents an enumeration parameter.
	 *  Enumeration parameters can store a defined set of string
	 *  values.
	 */
	public interface IEnumParameter : IParameter
	{
		/// <summary>
		/// Zero-based index of the current value in EnumValues.
		/// </summary>
		int OrdinalValue { get; }

		/// <summary>
		/// The full set of allowed values, in ordinal order.
		/// </summary>
		string[] EnumValues { get; }

		string getValue();

		/// <summary>
		/// Both setters return a bool that reports whether the value was taken.
		/// </summary>
		bool setValue(string val);

		bool setValue (int index);
	}
}
