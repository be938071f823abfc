/*
 * Resource keys for menu item images. DELETE uses the 'menu_' prefix while the others use 'mn_'.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct MenuItemImage {
	    public const string DELETE = "menu_delete";
	    public const string COPY = "mn_copy";
	    public const string CUT = "mn_cut";
	    public const string PASTE = "mn_paste";
	}
}
