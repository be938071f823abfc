/*
 * Two gradient directions, 1 and 2, each with an upper-case alias of the same value.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum GradientMode
	{
		Horizontal = 1,
		Vertical = 2,
		HORIZONTAL = Horizontal,
		VERTICAL = Vertical,
	}
}
