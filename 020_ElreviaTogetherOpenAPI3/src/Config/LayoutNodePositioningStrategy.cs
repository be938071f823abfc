/*
 * Three positioning strategies numbered 1 to 3, each with an upper-case alias.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutNodePositioningStrategy
	{
		Smart = 1,
		Tree = 2,
		Balanced = 3,
		SMART = Smart,
		TREE = Tree,
		BALANCED = Balanced,
	}
}
