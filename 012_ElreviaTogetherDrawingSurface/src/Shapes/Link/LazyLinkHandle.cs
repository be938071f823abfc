/*
 * Draws a small round handle on one point of a link, found by index, for dragging that point. The
 * position is read from the owner link each time it is needed, so the handle follows the link
 * without storing coordinates. DisplayBox centres a HANDLESIZE square on that point. paint fills
 * an ellipse inset by the pen width, in one colour when selected and another otherwise.
 */
using System;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Handles;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public class LazyLinkHandle : AbstractHandle
    {
        public const int HANDLESIZE = 8;
        protected int myIndex;
        private Size mySize = new Size(HANDLESIZE, HANDLESIZE);

        public static Color MOVE_HANDLE_COLOR = Color.FromArgb(140, 0, 50, 140);
        public static Color SELECTED_HANDLE_COLOR = Color.FromArgb(250, 255, 0, 0);
        private const int PEN_WIDTH = 1;

        public LazyLinkHandle(ILinkShape link, int index) : base(link)
        {
            myIndex = index;
            // The size-all cursor shows that the point can be dragged in any direction.
            Cursor = Cursors.SizeAll;
        }

        public LazyLinkHandle(ILinkShape link, int index, String type) : this(link, index)
        {
            this.Type = type;
        }

        protected virtual Point Location
        {
            // This casts Owner to ILinkShape, so the handle is valid only for the link passed to
            // the constructor.
            get { return ((ILinkShape)Owner).getPointAt(myIndex); }
        }

        protected Size Size
        {
            get { return mySize; }
            set { mySize = value; }
        }

        public override Rectangle DisplayBox
        {
            get
            {
                Point p = Location;
                // A point at (100,50) gives the box (96,46,8,8). Integer halving keeps odd sizes
                // one pixel towards the top-left.
                return new Rectangle(
                  p.X - Size.Width / 2,
                  p.Y - Size.Height / 2,
                  Size.Width, Size.Height);
            }
        }

        public override void paint(IDrawingGraphics g)
        {
            Rectangle r = DisplayBox;
            // Insetting by PEN_WIDTH turns (96,46,8,8) into (97,47,6,6), so the ellipse stays
            // inside the display box.
            Rectangle rc = new Rectangle(r.X + PEN_WIDTH, r.Y + PEN_WIDTH,
                r.Width - 2 * PEN_WIDTH, r.Height - 2 * PEN_WIDTH);
            Color magicColor = (Selected) ? SELECTED_HANDLE_COLOR : MOVE_HANDLE_COLOR;
            g.FillEllipse(new SolidBrush(magicColor), rc);

        }


        public int Index { get { return myIndex; } }
    }
}
