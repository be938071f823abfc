namespace Elrevia.Delphi
{
	#region CommentStyle enumeration
	public enum CommentStyle
	{
		Cpp,
		DocComment,
		Squiggly,
		ParenStar,
		None,
		/// <summary>031's doc comment (DelphiHelper.GetComentPos): the `///` lines it writes and reads back.</summary>
		TRaditional = DocComment
	}
	#endregion

	#region DelphiSection enumeration
	public enum SectionType
	{
		Normal,
		Const,
		ClassVar,
		Var,
		ThreadVar,
		ResString,
		None = Normal,
		Undefined = Normal,
		Visibility = Normal,
		Declaration = Normal,
		CONSTSECTION = Const,
		Field = Var,
		VAR = Var,
		CLASS = ClassVar,
		ResourceString = ResString
	}
	#endregion

	#region ProcFlags enumeration
	public enum ProcFlags
	{
		PF_NORMAL = 0x0000,
		PF_CLASSMETHOD = 0x0001,
		PF_FUNC = 0x0002,
		PF_METHOD = 0x0004,
		PF_ABSTRACT = 0x0020,
		PF_SELFPARAM = 0x0040,
		PF_CONSTRUCTOR = 0x0080,
		PF_DESTRUCTOR = 0x0100,
		PF_OVERLOAD = 0x0800,
		PF_FINAL = 0x040000,

		PF_BREAK = 0x080000,
		PF_CONTINUE = 0x100000,
		PF_EXIT = 0x200000,

		PF_OPERATOR = 0x800000,
		PF_TYPEOF = 0x2000000,

		/// <summary>
		/// These values are not single bits: Exclude is Constructor-free 0x3000000, which equals
		/// Typeof plus 0x1000000, so test them by equality, not with bit masks.
		/// </summary>
		PF_EXCLUDE = 0x3000000,
		PF_INCLUDE = 0x4000000,
		PF_ASSIGNED = 0x5000000,
		PF_PROPERTY = 0x6000000
	}
	#endregion
}
