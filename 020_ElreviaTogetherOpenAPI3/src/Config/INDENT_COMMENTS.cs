/*
 * Comment indentation choices 0 to 2; INDENT_COMMENTS_SAME and INDENT_COMMENTS_AS_CODE both equal
 * Yes (1).
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum INDENT_COMMENTS
	{
		No = 0,
		Yes = 1,
		WithAdditionalIndent = 2,
		NOINDENT = No,
		INDENT_COMMENTS_SAME = Yes,
		INDENT_COMMENTS_AS_CODE = Yes,
		INDENT_ONLY_INSIDE_BODIES = WithAdditionalIndent,
	}
}
