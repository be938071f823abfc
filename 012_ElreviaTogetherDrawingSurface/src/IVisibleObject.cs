using System.Drawing;

namespace Elrevia.Together.DrawingSurface
{
    /// <summary>
    /// Selects which visible bounds are wanted, since painted bounds and mouse hit bounds may
    /// differ.
    /// </summary>
    public enum VisibleRequest
    {
        Paint , 
        MousePointer,
        GLOBAL = Paint,
        COLLIDE_GLOBAL = Paint,
        STANDALONE = Paint,
        GLOBAL_EXACT = MousePointer,
        Select = MousePointer,
        COLLIDE_SHAPEMATIC = MousePointer,
        Normal = Paint,
        VISIBLE_RECTANGLE = Paint,
        Visible = MousePointer,
        Valid = MousePointer,
        MOUSE = MousePointer,
        LayerVisible = MousePointer,
        BOUNDS = Paint,
        WILHELM_TELL = MousePointer,
        Inplace = MousePointer,
        VISIBLE = Paint,
        REPOSITION_PROPAGATION,
        Painting = Paint,
        MANIPULATE = MousePointer,
        ANY = Paint,
        FLAT = MousePointer,
        ONLY_VISIBLE = MousePointer,
        VISIBLE_REQUEST = MousePointer,
        Design = MousePointer,
        SelectHandleContains = MousePointer,
        ALL = Paint,
        OVERLAP = Paint
    }

    /// <summary>
    /// Geometry contract shared by shapes; visibility queries always take a VisibleRequest to
    /// choose painting or mouse-pointer bounds.
    /// </summary>
    public interface IVisibleObject
    {
        Rectangle getVisibleRect(VisibleRequest visibleRequest);
        Region getVisibleRegion(VisibleRequest visibleRequest);
        bool containsPoint(int x, int y, VisibleRequest visibleRequest);

        /// <summary>
        /// A second set of overloaded methods to determine the visible bounds of the shape. 
        /// If the scanChildShapes == false, the child shapes of the shape are not included in the 
        /// computation of the visible shapes. This is extra handy for the shapes that determine the 
        /// bounds of the visible shape from the bounds of the children.
        /// </summary>
        /// <param name="visibleRequest"></param>
        /// <param name="scanChildShapes"></param>
        /// <returns></returns>
        Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes);
        /// <summary>
        /// Same scanChildShapes rule as the overload above: false leaves the children out of the
        /// region.
        /// </summary>
        Region getVisibleRegion(VisibleRequest visibleRequest, bool scanChildShapes);
        /// <summary>
        /// With scanChildShapes false, a point that only lies on a child shape is not counted as
        /// contained.
        /// </summary>
        bool containsPoint(int x, int y, VisibleRequest visibleRequest, bool scanChildShapes);
        

        /// <summary>
        /// DisplayBox, Size, Location, X, Y, Width and Height are all views of the same bounds, so
        /// setting one is expected to be reflected in the others.
        /// </summary>
        Rectangle DisplayBox
        {
            get;
            set;
        }

        Size Size
        {
            get;
            set;
        }

        Point Location
        {
            get;
            set;
        }

        int X
        {
            get;
            set;
        }

        int Y
        {
            get;
            set;
        }

        int Width
        {
            get;
            set;
        }

        int Height
        {
            get;
            set;
        }

        void moveBy(Point offset);
    }
}
