/*
 * Four choices 0 to 3; NEWEXTRALINE equals YesColonOnNext, and BEFOREITEMS and NewLineDoNotCare
 * both equal AsIs.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_CASE_EX_CPP
	{
		No = 0,
		YesColonOnSame = 1,
		YesColonOnNext = 2,
		AsIs = 3,
		NONE = No,
		NEWEXTRALINE = YesColonOnNext,
		BEFOREITEMS = AsIs,
		NewLineDoNotCare = AsIs,
	}
}
