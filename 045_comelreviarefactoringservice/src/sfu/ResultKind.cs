namespace com.elrevia.refactoring.service.sfu
{
	/// <summary>
	/// What a search-for-usages result is: a reference to a target, a member overriding or
	/// implementing one, or a class derived from one.
	/// </summary>
	public enum ResultKind
	{
		REFERENCE,
		OVERRIDEN,
		DERIVED
	}
}
