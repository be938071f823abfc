/*
 * Internal string keys for the show-shape and restrict-visible-bounds shape requests.
 */
namespace Elrevia.Together.DrawingSurface.Shapes
{
    internal struct ShapeRequest
    {
        public const string SHOW_SHAPE = "ShowShape";
        public const string RESTRICT_VISIBLE_BOUNDS = "RestrictVisibleBounds";


    }
}
