/*
 * Three choices 0 to 2; the member UNINDENT shares the enum's name and equals ToLeftMargin.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum UNINDENT
	{
		ToLeftMargin = 0,
		ToOneIndent = 1,
		None = 2,
		UNINDENT = ToLeftMargin,
		LEFTDECREASE = ToOneIndent,
		UNINDENT_BACKWARD = ToOneIndent,
		UNINDENT_ONE = ToOneIndent,
	}
}
