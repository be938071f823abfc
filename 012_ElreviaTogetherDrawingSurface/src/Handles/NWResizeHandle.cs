/*
 * Resizes a node from its top-left corner: the left and top edges follow the mouse while the right
 * and bottom edges stay fixed, and the size never drops below minimumSize. The cursor is always
 * the diagonal resize cursor, since its setter ignores assignments.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Node;

#endregion

namespace Elrevia.Together.DrawingSurface.Handles
{
    public class NWResizeHandle : ResizeHandle
    {
        public NWResizeHandle(INodeShape owner, PointF loc)
            : base(owner, loc)
        {

        }


        public NWResizeHandle(INodeShape owner, IHandleLocator loc)
            : base(owner, loc)
        {

        }

        public NWResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
            : base(owner, boundShape, loc)
        {
        }

        public override Cursor Cursor
        {
            get { return Cursors.SizeNWSE; }
            set { }
        }

        protected override void prepareRects(MouseEventArgs e)
        {
            oldRect = rect;
            // Clamping X to Right minus the minimum width keeps the right edge fixed. For example,
            // with rect (10,10,100,50) and minimum 20x20, a mouse at (100,20) gives X 90, width
            // 20, Y 20 and height 40.
            rect = new Rectangle(Math.Min(rect.Right - minimumSize.Width, e.X), Math.Min(rect.Bottom - minimumSize.Height, e.Y), Math.Max(rect.Right - e.X, minimumSize.Width), Math.Max(rect.Bottom - e.Y, minimumSize.Height));
        }
    }
}
