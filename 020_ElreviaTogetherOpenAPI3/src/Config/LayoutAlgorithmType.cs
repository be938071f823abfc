/*
 * Six layout algorithms numbered 1 to 6. LEGACY equals Together (3), LAYERED equals Hierarchical,
 * and NONE equals Automatic (1).
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutAlgorithmType
	{
		Automatic = 1,
		Hierarchical = 2,
		Together = 3,
		Tree = 4,
		Orthogonal = 5,
		SpringEmbedder = 6,
		LAYERED = Hierarchical,
		TREE = Tree,
		ORTHOGONAL = Orthogonal,
		SPRING = SpringEmbedder,
		LEGACY = Together,
		NONE = Automatic,
	}
}
