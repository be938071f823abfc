/*
 * Names C++ alignment kinds with distinct bit values that can be OR-ed into one mask.
 */
namespace Branetec.Modeling.Formatter.Cpp
{
	/// <summary>
	/// Types od alignment
	/// </summary>
	public enum AlignType
	{
		NONE=0,
		ATTRIBUTE=1,
		/// <summary>
		/// Alias with the same value as ATTRIBUTE, so the two cannot be told apart.
		/// </summary>
		INITIALIZ_NAMES=ATTRIBUTE,
		ASSIGNMENT=4,
		INITIALIZ_SIGN=ASSIGNMENT,
		PARAM_DEF_TYPE=16,
		PARAM_DEF_NAME=32,
		PARAM_VALUE=64,
		TYPEDEF=128,
		INITIALIZER=256,
		INHERITANCE=512,
		INLINE_COMMENTS=2048
	};
};
