/*
 * Four choices 0 to 3. YesFirstOnSame is 1 here but 2 in LF_CASE_EX1_DELPHI.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE_EX_DELPHI
	{
		No = 0,
		YesFirstOnSame = 1,
		YesFirstOnNext = 2,
		AsIs = 3,
	}
}
