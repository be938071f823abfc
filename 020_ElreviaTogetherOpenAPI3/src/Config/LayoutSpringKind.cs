/*
 * Two kinds, Simple (1) and FR (2); DF is an alias for FR.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum LayoutSpringKind
	{
		Simple = 1,
		FR = 2,
		SIMPLE = Simple,
		DF = FR,
	}
}
