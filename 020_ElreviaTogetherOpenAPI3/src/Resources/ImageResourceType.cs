/*
 * String codes for image resource types: green or transparent, each in a small and a large
 * variant.
 */
namespace Elrevia.Together.OpenAPI3.Resources
{
	public struct ImageResourceType {
	    public const string GREEN_SMALL = "GreenSmall";
	    public const string GREEN_LARGE = "GreenLarge";
	    public const string TRANSPARENT_SMALL = "TransparentSmall";
	    public const string TRANSPARENT_LARGE = "TransparentLarge";
	}
}
