namespace Branetec.Modeling.Formatter.Cpp
{
	/// <summary>
	/// Comment types.
	/// </summary>
	public enum CommentType
	{
		NONE=0,
		C=1,
		DOC=2,
		INLINE=3,
		INLINE_DOC=4,
		PREPROC=5
	};
};
