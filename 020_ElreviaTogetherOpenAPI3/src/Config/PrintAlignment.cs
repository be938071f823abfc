/*
 * Three alignments, Left, Center and Right, numbered 1 to 3; zero names none.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum PrintAlignment
	{
		Left = 1,
		Center = 2,
		Right = 3,
	}
}
