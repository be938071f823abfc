/*
 * Five choices 0 to 4; BeforeAndAfter (3) equals BeforeOnly plus AfterOnly.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum USE_SPACE
	{
		None = 0,
		BeforeOnly = 1,
		AfterOnly = 2,
		BeforeAndAfter = 3,
		AsIs = 4,
	}
}
