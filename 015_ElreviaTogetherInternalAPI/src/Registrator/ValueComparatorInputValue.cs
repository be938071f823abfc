namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Struct <c>ValueComparatorInputValue</c> it's a helper for comparator values.
	///
	/// @see ValueComparatorType
	/// @see ValueComparatorAccess
	/// </summary>
	public struct ValueComparatorInputValue
	{
		/// <summary>
		/// Input value meaning "any": StringComparator scores it as a weak match against every
		/// non-null registered value.
		/// </summary>
		public static string SUITABLE = "*";
	}
}
