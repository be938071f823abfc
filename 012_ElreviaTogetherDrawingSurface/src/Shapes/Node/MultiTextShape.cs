/*
 * Text shape that can draw its text turned sideways or upside down. It swaps width and height for
 * measuring and painting when not horizontal. cacheSize measures the text with the shared string
 * format and stores TextSize, which getOptimizedPreferredSize turns into a preferred size.
 * WordWrap and WordWrapWidth control wrapping and the default measuring width.
 */
using System.Drawing;
using System;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface.Util;


namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public class MultiTextShape : TextShape
    {
        public MultiTextShape()
        {
        }

        private bool myHorizontal = true;
        public bool IsHorizontal
        {
            get { return myHorizontal; }
            set { myHorizontal = value; }
        }


        private bool myInverse = false;
        public bool IsInverse
        {
            get { return myInverse; }
            set { myInverse = value; }
        }

        /// <summary>
        /// This method does the actual painting of the text string.
        /// </summary>
        /// <param name="g">The graphics context of the Graphical environment which will
        /// be used to render the shape. </param>
        protected override void paintText(IDrawingGraphics g)
        {
            int w;
            int h;
            // In vertical mode the text runs along the shape's height, so the available width and
            // height are swapped.
            if (!IsHorizontal)
            {
                w = Size.Height;
            }
            else
            {
                w = Size.Width;
            }

            if (!IsHorizontal)
            {
                h = Size.Width;
            }
            else
            {
                h = Size.Height;
            }


            // Without wrapping the text goes through correctLongText against the width left after
            // the margin; with wrapping the full text is drawn and the string format wraps it.
            String newText = WordWrap ? Text : correctLongText(Text, cGraphics, w - TextMargin, TextFont);

            RectangleF textRect = (RectangleF) getTextBounds();
            g.SaveState();
            
            // The shape is moved to the origin, rotated, shifted back into positive coordinates,
            // then moved back to Location. Only the scale (elements 0 and 3) and offset of the old
            // transform are reapplied. For the 180-degree case, rotation maps (x, y) to (-x, -y)
            // and translating by (w, h) brings the box back to 0..w, 0..h.
            if (!IsHorizontal || IsInverse)
            {
                Matrix mtx = g.Transform;
                System.Drawing.Drawing2D.Matrix newMtx = new System.Drawing.Drawing2D.Matrix();
                newMtx.Translate(-Location.X, -Location.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                if (IsHorizontal)
                {
                    newMtx.Rotate(-180, System.Drawing.Drawing2D.MatrixOrder.Append);
                    newMtx.Translate(w, h, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
                else if (!IsInverse)
                {
                    newMtx.Rotate(-90, System.Drawing.Drawing2D.MatrixOrder.Append);
                    newMtx.Translate(0, w, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
                else
                {
                    newMtx.Rotate(90, System.Drawing.Drawing2D.MatrixOrder.Append);
                    newMtx.Translate(h, 0, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
                newMtx.Translate(Location.X, Location.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                newMtx.Scale(mtx.Elements[0], mtx.Elements[3], System.Drawing.Drawing2D.MatrixOrder.Append);
                newMtx.Translate(mtx.OffsetX, mtx.OffsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
                g.Transform = newMtx;
            }
            g.DrawString(newText,  TextFont, new SolidBrush(TextColor), textRect, myStringFormat);
            // Undoes the rotation so later painting uses the original transform.
            g.RestoreState();
        }

        protected override Size getOptimizedPreferredSize(Size size)
        {
            cacheSize(size.Width);
            Size value;
            if (!IsHorizontal)
            {
                // Vertical text swaps the measured dimensions; the height is scaled by
                // HeightFactor in both branches.
                value = new Size((int) (TextSize.Height*HeightFactor), TextSize.Width + TextMargin);
            }
            else
            {
                value = new Size(TextSize.Width + TextMargin, (int) (TextSize.Height*HeightFactor));
            }

            return value;
        }


        private bool useWholeWidth;

        protected override bool cacheSize(int width)
        {
            bool changed = false;
            Size tSize = Size.Empty;

            if (Text == null || (Text.Length == 0))
            {
                changed = !TextSize.Equals(Size.Empty);
            }
            else
            {
                // A zero width means unconstrained: it uses WordWrapWidth if positive, otherwise
                // MAX_SIZE_W, unless UseWholeWidth keeps the zero.
                if (width == 0 && !useWholeWidth)
                {
                    width = wordWrapWidth > 0 ? wordWrapWidth : ViewConstants.MAX_SIZE_W;
                }
                // The margin is removed only when the width exceeds it; width 100 with margin 10
                // measures at 90.
                if (width > TextMargin)
                {
                    width -= TextMargin;
                }

                tSize = cGraphics.MeasureString(Text, TextFont, width, myStringFormat).ToSize();
                // One pixel is added in each direction on top of the measured size.
                tSize.Width += 1;
                tSize.Height += 1;
                // The return value tells callers whether the stored TextSize differs from the
                // previous one; empty text resets it to Size.Empty.
                changed = !tSize.Equals(TextSize);

            }
            TextSize = tSize;
            return changed;
        }


        private int wordWrapWidth = 0;

        public int WordWrapWidth
        {
            get { return wordWrapWidth; }
            set { wordWrapWidth = value; }
        }

        public bool WordWrap
        {
            // Wrapping is on exactly when the NoWrap flag is clear.
            get { return (myStringFormat.FormatFlags & StringFormatFlags.NoWrap) <= 0; }
            set
            {
                if (value)
                {
                    myStringFormat.FormatFlags = myStringFormat.FormatFlags & ~StringFormatFlags.NoWrap;
                }
                else
                {
                    myStringFormat.FormatFlags = myStringFormat.FormatFlags | StringFormatFlags.NoWrap;
                }
            }
        }
        
        public bool UseWholeWidth
        {
            get { return useWholeWidth; }
            set { useWholeWidth = value; }
        }
    }
}
