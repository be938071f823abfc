/*
 * Two directions, Horizontal (1) and Vertical (2), each with an upper-case alias.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutDirection
	{
		Horizontal = 1,
		Vertical = 2,
		HORIZONTAL = Horizontal,
		VERTICAL = Vertical,
	}
}
