/*
 * Three brace choices numbered 0 to 2; NOBRACES and FORCE_BRACES_DO_NOT_CARE both equal No.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum FORCE_BRACES
	{
		No = 0,
		IfOnNextLine = 1,
		Yes = 2,
		NOBRACES = No,
		FORCE_BRACES_DO_NOT_CARE = No,
		ONLYBRACES = IfOnNextLine,
	}
}
