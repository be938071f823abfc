/*
 * Contract for computing a handle position from given bounds, and for setting a point directly.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Handles
{
    public interface IHandleLocator
    {
        PointF getLocation(Rectangle bounds); 
        void setPoint(PointF point); 
    }
}
