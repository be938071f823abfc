/*
 * Two grid styles, Dots (1) and Lines (2); zero, the default, matches neither.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum GridStyle
	{
		Dots = 1,
		Lines = 2,
	}
}
