/*
 * Three line-break choices 0 to 2 with many aliases. NewLineBefore, NewLineAfter, ALWAYS and
 * FORCE_ADD_LF all equal Yes (1), so they cannot be told apart at run time.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE
	{
		No = 0,
		Yes = 1,
		AsIs = 2,
		LF_CASE_NONE = No,
		LF_CASE_ALL = Yes,
		LF_CASE_AS_EXISTED = AsIs,
		NONE = No,
		ALWAYS = Yes,
		BEFORECLOSEIN = AsIs,
		NewLineBefore = Yes,
		NewLineAfter = Yes,
		NewLineDoNotCare = AsIs,
		FORCE_ADD_LF = Yes,
		FORCE_DELETE_LF = No,
	}
}
