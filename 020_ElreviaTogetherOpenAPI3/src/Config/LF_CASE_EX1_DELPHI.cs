/*
 * Five choices 0 to 4, each pairing yes or no with whether the first item stays on the same line
 * or moves to the next.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE_EX1_DELPHI
	{
		NoFirstOnSame = 0,
		NoFirstOnNext = 1,
		YesFirstOnSame = 2,
		YesFirstOnNext = 3,
		AsIs = 4,
	}
}
