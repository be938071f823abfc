/*
 * Two link styles, Direct (1) and Rectilinear (2); zero names neither.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LinksDrawing
	{
		Direct = 1,
		Rectilinear = 2,
	}
}
