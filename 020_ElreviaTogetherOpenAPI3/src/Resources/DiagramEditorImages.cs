/*
 * String resource keys for diagram editor images, all sharing the 'dei_' prefix.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct DiagramEditorImages {
	    public const string SHORTCUT = "dei_shortcut";
	    public const string LOCK = "dei_lock";
	    public const string OCL_NORMAL = "dei_ocl_normal";
	    public const string OCL_ERROR = "dei_ocl_error";
	}
}
