/*
 * Four inheritance directions numbered 1 to 4, vertical before horizontal. The aliases list
 * VERTICAL_UP before VERTICAL_DOWN, but each alias keeps its member's value.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutTogetherInheritance
	{
		VerticalDown = 1,
		VerticalUp = 2,
		HorizontalLeft = 3,
		HorizontalRight = 4,
		VERTICAL_UP = VerticalUp,
		VERTICAL_DOWN = VerticalDown,
		HORIZONTAL_LEFT = HorizontalLeft,
		HORIZONTAL_RIGHT = HorizontalRight,
	}
}
