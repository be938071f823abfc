/*
 * Draws a half circle at a link end, open away from the link's point. The circle's centre lies
 * radius+4 out from the decoration centre along the rotation angle. The painted half faces back
 * towards that centre. The attach point, 4 units out, is where the arc's middle meets the link.
 */
using System;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public class AutomaticArcDecor : AbstractAutomaticLinkDecoration
    {
        private float myRadius;

        public AutomaticArcDecor(String id, float radius) : base(id)
        {
            myRadius = radius;
            myPen.Width = 2;
        }

        public override void paint(IDrawingGraphics g)
        {
            RectangleF r = getRect(toPoint(getCircleCenter()), myRadius);
            // The sweep starts at angle+90 and covers 180 degrees, so the half drawn is the one
            // whose middle points back towards myCenter.
            g.DrawArc(myPen, r.X, r.Y, myRadius*2, myRadius*2, this.myDegreesAngle+90, 180);
        }

        private Point getCircleCenter()
        {
            Point res = toPoint(getPointRelative(myCenter, myRadius + 4, this.myDegreesAngle));
            // After rounding, the centre is nudged by one pixel on each axis.
            res.X +=1;
            res.Y +=1;
            return res;
        }

        public override System.Drawing.PointF getLinkAttachPoint()
        {
            return getPointRelative(myCenter, 4, this.myDegreesAngle);
        }

        public override SizeF getOriginalSize()
        {
            return new SizeF(myRadius,myRadius*2);
        }


        public override Rectangle getBounds()
        {
            // One extra unit is added to the radius to cover the pen, which is 2 wide.
            return toRectangle(getRect(getCircleCenter(), myRadius + 1));
        }

    }

}
