/*
 * Two kinds, Package (1) and Diagram (2); both aliases equal Package.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum NavigationViewType
	{
		Package = 1,
		Diagram = 2,
		ViewEntityType = Package,
		toOMODEL_VIEW = Package,
	}
}
