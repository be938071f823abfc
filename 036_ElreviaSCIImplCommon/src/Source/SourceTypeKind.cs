/*
 * Lists the kinds of type reference a source type can have; the trailing members are aliases, so
 * String, Simple and Unresolved all equal Ordinary.
 */
namespace Elrevia.SCI.Impl.Common.Source
{
	/// <summary>
	/// Source types
	/// </summary>
	public enum SourceTypeKind
	{
		/// <summary>
		/// Ordinary is value 0, so default(SourceTypeKind) is Ordinary, not NotSpecified.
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
		DispInterface, Variant, Unknown,
		Delegate = InlineDelegate, EmptyType = Void, Enum = InlineEnum, Integer = RangeReference, MethodPointer = Pointer,
		None = NotSpecified, Ordinal = RangeReference, Parametized = ParametrizedType, ProceduralType = InlineDelegate,
		Record = InlineRecord, Simple = Ordinary, String = Ordinary, Text = Compound, Unresolved = Ordinary,
	}
}
