/*
 * Layout strategy for a shape collection that reports minimum, maximum and preferred sizes for a
 * given size and arranges the container.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.ShapeLayout
{
    public interface IShapeLayout
    {
        Size getMinimumLayoutSize(IShapeCollection container, Size size); 

        Size getMaximumLayoutSize(IShapeCollection container, Size size); 

        Size getPreferredLayoutSize(IShapeCollection container, Size size); 

        void layout(IShapeCollection container);
    }
}
