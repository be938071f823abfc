/*
 * Vertical is 1 and Horizontal is 2, the reverse of LayoutDirection's numbering.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutInheritance
	{
		Vertical = 1,
		Horizontal = 2,
	}
}
