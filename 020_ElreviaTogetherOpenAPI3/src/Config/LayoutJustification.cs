/*
 * Three justifications numbered 1 to 3, each with an upper-case alias.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutJustification
	{
		Top = 1,
		Center = 2,
		Bottom = 3,
		TOP = Top,
		CENTER = Center,
		BOTTOM = Bottom,
	}
}
