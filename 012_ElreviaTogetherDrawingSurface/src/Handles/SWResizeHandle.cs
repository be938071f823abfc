/*
 * Resizes a node from its bottom-left corner: the left edge and bottom follow the mouse while the
 * top and right edges stay fixed, with the size held at minimumSize or more.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Node;

#endregion

namespace Elrevia.Together.DrawingSurface.Handles
{
    public class SWResizeHandle : ResizeHandle
    {
        public SWResizeHandle(INodeShape owner, PointF loc)
            : base(owner, loc)
        {

        }


        public SWResizeHandle(INodeShape owner, IHandleLocator loc)
            : base(owner, loc)
        {
            
        }

        public SWResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
            : base(owner, boundShape, loc)
        {
        }

        public override Cursor Cursor
        {
            get { return Cursors.SizeNESW; }
            set { }
        }

        protected override void prepareRects(MouseEventArgs e)
        {
            oldRect = rect;
            // With rect (10,10,100,50), so Right is 110, and minimum 20x20, a mouse at (0,80)
            // gives X 0, width 110 and height 70. A mouse at (105,15) gives X 90, width 20 and
            // height 20.
            rect = new Rectangle(Math.Min(rect.Right - minimumSize.Width, e.X), rect.Top, Math.Max(rect.Right - e.X, minimumSize.Width), Math.Max(e.Y - rect.Top, minimumSize.Height));
        }

    }
}
