using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Tools
{
    /// <summary>
    /// Client of auto-scrolling that supplies its view and the last pointer position.
    /// </summary>
    public interface IAutoScrollClient
    {
        IDrawingView DrawingView
        {
            get;
        }

        Point LastActualPoint
        {
            get;
        }

        /// <summary>
        /// called by autoscroll device .
        /// for handling drag , the last point is not in the view anymore.
        /// the lastpoint is therefore translated by the delta.
        /// </summary>
        /// <param name="delata">the translation value in client coordinate</param>
        void OnScroll(Point lastPoint, Point delata);
    }
}
