/*
 * Array line-break choices 0 to 3; BRACE and LF_ARRAY_DO_NOT_CARE both equal AsIs (2).
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_ARRAY_CASE
	{
		No = 0,
		Yes = 1,
		AsIs = 2,
		OnlyMainElems = 3,
		EXPRESSION = No,
		EMPTY = Yes,
		BRACE = AsIs,
		LF_ARRAY_DO_NOT_CARE = AsIs,
		EMPTY_EOL = OnlyMainElems,
		LF_ARRAY_APPEND_MAKE_2D_ARRAY = OnlyMainElems,
	}
}
