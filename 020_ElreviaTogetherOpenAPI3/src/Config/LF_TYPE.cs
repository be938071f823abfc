/*
 * Line-ending kinds 0 to 3, with SystemDefault first. Each kind has two aliases, with and without
 * TYPE; for example, LF_UNIX and LF_TYPE_UNIX both equal Unix.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LF_TYPE
	{
		SystemDefault = 0,
		Windows = 1,
		Unix = 2,
		Mac = 3,
		LF_SYSTEM = SystemDefault,
		LF_WINDOWS = Windows,
		LF_TYPE_WINDOWS = Windows,
		LF_UNIX = Unix,
		LF_TYPE_UNIX = Unix,
		LF_MAC = Mac,
		LF_TYPE_MAC = Mac,
	}
}
