namespace Elrevia.SCI.Impl.Common.Source
{
	/// <summary>
	/// Source types
	/// </summary>
	public enum SourceTypeKind
	{
		/// <summary>
		/// Member order sets the numeric values, so new kinds go at the end.
		/// </summary>
		Ordinary,

		Array,

		Pointer,

		Void,

		TypeOfNull,

		Compound,
		
		ParametrizedType,

		GenericParameter,

		Nulable,

		NotSpecified,
		
		RangeReference,
		
		Set,
		
		File,
		
		InlineEnum,
		
		InlineRecord,

		InlineDelegate,
	}
}
