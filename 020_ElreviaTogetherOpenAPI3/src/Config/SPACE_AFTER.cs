/*
 * Three choices 0 to 2; NEVER, SPACE_NOT_AFTER and SPACE_AFTER_NONE all equal No.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum SPACE_AFTER
	{
		No = 0,
		Yes = 1,
		AsIs = 2,
		NEVER = No,
		SPACE_NOT_AFTER = No,
		SPACE_AFTER_NONE = No,
		ALWAYS = Yes,
		SPACE_AFTER = Yes,
		NOFORSCOPE_RES = AsIs,
	}
}
