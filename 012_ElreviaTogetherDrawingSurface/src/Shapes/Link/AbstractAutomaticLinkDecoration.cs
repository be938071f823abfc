/*
 * Base for link-end decorations that are placed by a centre point and a rotation angle, not by
 * link points. It holds the shared pen, brush, fill flag, centre and angle. Subclasses draw from
 * this state in paint and report their attach point and unrotated size. The helpers here turn
 * angles into offsets and float geometry into whole-pixel rectangles and points. Callers set the
 * centre and angle before painting, because paint reads only the stored state.
 */
using System;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public abstract class AbstractAutomaticLinkDecoration : IAutomaticLinkDecoration
    {
        protected PointF myCenter = new PointF(0, 0);
        protected float myDegreesAngle;
        protected Pen myPen = new Pen(Color.Black);
        protected Brush myBrush = new SolidBrush(Color.Black);
        protected bool myFilled = false;

        private String myId;

        protected AbstractAutomaticLinkDecoration(String id)
        {
            myId = id;
        }

        public String Id
        {
            get { return myId; }
        }

        /// <summary>
        /// The colour is applied before the subclass paints, so each call draws in the colour
        /// passed in.
        /// </summary>
        public void paint(IDrawingGraphics g, System.Drawing.Color color)
        {
            setColor(color);
            paint(g);
        }

        public abstract void paint(IDrawingGraphics g);

        /// <summary>
        /// The diagonal of the unrotated size is the widest extent at any rotation, so a square of
        /// that side around the centre covers every angle. Size 30x40 gives a 50x50 square centred
        /// on myCenter.
        /// </summary>
        public virtual Rectangle getBounds()
        {
            SizeF sizeF = getOriginalSize();
            float mainSize = (float)Math.Sqrt(sizeF.Width * sizeF.Width + sizeF.Height * sizeF.Height);
            return toRectangle(getRect(myCenter, mainSize / 2));
        }


        public void setCenter(int centerX, int centerY)
        {
            myCenter.X = centerX;
            myCenter.Y = centerY;
        }

        public void setRotationAngle(float angleInDegrees)
        {
            myDegreesAngle = angleInDegrees;
        }

        public virtual void setColor(Color color)
        {
            // Returns early when the colour is unchanged, so no new brush is made on repeated
            // calls.
            if (color == myPen.Color)
            {
                return;
            }
            myPen.Color = color;
            // The brush follows the pen colour only while filled, so a decoration that is not
            // filled keeps its current brush.
            if (myFilled)
            {
                myBrush = new SolidBrush(myPen.Color);
            }
        }

        public virtual void setFillColor(Color color)
        {
            if (color == ((SolidBrush)myBrush).Color)
            {
                return;
            }
            myBrush = new SolidBrush(myPen.Color);
        }

        /// <summary>
        /// Filling takes the current pen color, as setColor gives it while filled.
        /// </summary>
        public void setFilled(bool filled)
        {
            myFilled = filled;
            // Turning fill off leaves the brush as it is; only turning it on copies the pen colour
            // into a new brush.
            if (myFilled)
            {
                myBrush = new SolidBrush(myPen.Color);
            }
        }

        public abstract PointF getLinkAttachPoint();

        public abstract SizeF getOriginalSize();

        protected RectangleF getRect(PointF center, float halfSize)
        {
            return new RectangleF(center.X - halfSize, center.Y - halfSize, halfSize * 2, halfSize * 2);
        }

        /// <summary>
        /// Angle 0 points along +X and 90 along +Y. For example, p (10,10), radius 5 and 90 degrees
        /// give (10,15).
        /// </summary>
        protected PointF getPointRelative(PointF p, float radius, float angleDegrees)
        {
            float angleRad = angleDegrees * (float)Math.PI / 180;
            return new PointF((float)(p.X + radius * Math.Cos(angleRad)),
                (float)(p.Y + radius * Math.Sin(angleRad)));
        }


        /// <summary>
        /// The origin is floored and the size is ceiled, so fractional edges round outwards to
        /// whole pixels.
        /// </summary>
        protected Rectangle toRectangle(RectangleF r)
        {
            return new Rectangle((int)Math.Floor(r.X), (int)Math.Floor(r.Y),
                (int)Math.Ceiling(r.Width), (int)Math.Ceiling(r.Height));
        }

        protected Point toPoint(PointF p)
        {
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }
    }
}
