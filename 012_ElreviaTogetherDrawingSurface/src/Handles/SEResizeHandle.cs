/*
 * Resizes a node from its bottom-right corner: the top-left point stays fixed while width and
 * height follow the mouse, each held at minimumSize or more.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Node;

#endregion

namespace Elrevia.Together.DrawingSurface.Handles
{
    public class SEResizeHandle : ResizeHandle
    {
        public SEResizeHandle(INodeShape owner, PointF loc)
            : base(owner, loc)
        {

        }


        public SEResizeHandle(INodeShape owner, IHandleLocator loc)
            : base(owner, loc)
        {
            
        }

        public SEResizeHandle(INodeShape owner, INodeShape boundShape, IHandleLocator loc)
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
            // A mouse left of or above the origin gives a negative span, which Math.Max lifts to
            // the minimum. For example, rect at (10,10), minimum 20x20 and mouse (5,40) give width
            // 20 and height 30.
            rect = new Rectangle(rect.Left, rect.Top, Math.Max(e.X - rect.Left, minimumSize.Width), Math.Max(e.Y - rect.Top, minimumSize.Height));
        }
    }
}
