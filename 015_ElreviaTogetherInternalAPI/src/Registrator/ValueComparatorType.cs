namespace Elrevia.Together.InternalAPI.Registrator
{
	/// <summary>
	/// Struct <c>ValueComparatorType</c> gives the prefix used by the comparator.
	///
	/// @see ValueComparatorInputValue
	/// @see ValueComparatorAccess
	/// </summary>
	public struct ValueComparatorType
	{
		/// <summary>
		/// Identifiers returned by IValueComparator.Type; these fields are static but not readonly,
		/// so they can be reassigned.
		/// </summary>
		public static string STRING = "String";

		public static string META_CATEGORY = "Meta_Category";

		public static string METACLASS = "Metaclass";

		public static string META_FIELDS = "Meta_Fields";
		public static string ELEMENT_PROPERTY = "Element_Property";
	}
}
