/*
 * Property key under which the current layout algorithm is set.
 */
namespace Elrevia.Together.Diagram.Layout
{
    public struct LayoutProperty
    {
        public const string CURRENT_ALGORITHM = "Layout.CurrentAlgorithm";
    }

}
