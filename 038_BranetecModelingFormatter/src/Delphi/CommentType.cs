namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// comment types for Delphi.
	/// </summary>
	public enum CommentType
	{
		NONE=0,
		INLINE=1,
		INLINE_DOC=2,
		BRACES=3,
		ALTERNATE_BRACES=4,
		DIRECTIVE=5,
		ALTERNATE_DIRECTIVE=6,
		ASM_COMMENT=7
	};
};
