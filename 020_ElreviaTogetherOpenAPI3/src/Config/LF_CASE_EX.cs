/*
 * Four choices 0 to 3. Yes is 2 here but 1 in LF_CASE, so converting between the two enums by
 * number changes the meaning.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE_EX
	{
		No = 0,
		NoForSingle = 1,
		Yes = 2,
		AsIs = 3,
	}
}
