/*
 * Names Delphi alignment kinds, each a distinct bit, so several combine into one mask.
 */
namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Types od alignment
	/// </summary>
	public enum AlignType
	{
		NONE=0,
		ASSIGNMENT=1,
		TYPE_COLON=2,
		TYPE_NAME=4,
		CONST=8,
		ALIGN_PROP=16,
		INITIALIZATION=32,
		TYPEDEF=64,
		PARAM_IN_DEF=128,
		PARAM=256,
		INHERITANCE=512,
		INLINE_COMMENTS=2048
	};
}
