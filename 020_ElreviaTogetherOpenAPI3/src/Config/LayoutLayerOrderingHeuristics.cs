/*
 * Three heuristics numbered 1 to 3; only Median has no upper-case alias.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutLayerOrderingHeuristics
	{
		Barycenter = 1,
		Median = 2,
		Hybrid = 3,
		BARYCENTER = Barycenter,
		HYBRID = Hybrid,
	}
}
