/*
 * Three choices 0 to 2 with one alias each, such as NOFORMAT for Normal.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum SHORT_FUNC_BODY
	{
		Normal = 0,
		SameLine = 1,
		NextLine = 2,
		NOFORMAT = Normal,
		SHORT_FUNC_ALLOW = SameLine,
		FORMAT_OR_REMOVE = NextLine,
	}
}
