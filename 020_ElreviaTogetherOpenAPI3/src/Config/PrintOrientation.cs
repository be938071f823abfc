/*
 * Portrait is 1 and Landscape is 2; zero names neither.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum PrintOrientation
	{
		Portrait = 1,
		Landscape = 2,
	}
}
