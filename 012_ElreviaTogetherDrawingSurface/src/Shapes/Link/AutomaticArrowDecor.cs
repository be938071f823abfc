/*
 * Draws an arrowhead polygon at a link end, pointing away from or towards the centre depending on
 * reverse. The tip is placed half the larger radius from the centre. The barbs and the inner notch
 * are laid out backwards from the tip. The polygon is filled with the brush when filled is set and
 * with white otherwise, and then outlined with the pen.
 */
using System;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public class AutomaticArrowDecor : AbstractAutomaticLinkDecoration
    {
        private float myArrowAngle;
        private float myOuterRadius;
        private float myInnerRadius;
        private bool myReverse;
        private Brush myWhiteBrush = new SolidBrush(Color.White);

        public AutomaticArrowDecor(String id, bool reverse, float arrowAngle, float outerRadius, float innerRadius)
            : base(id)
        {
            myReverse = reverse;
            myArrowAngle = arrowAngle;
            myOuterRadius = outerRadius;
            myInnerRadius = innerRadius;

            setFillColor(Color.White);
        }

        public override void paint(IDrawingGraphics g)
        {
            // Without reverse the tip direction is turned by 180 degrees. getLinkAttachPoint uses
            // the same rule, so the link and the arrow stay aligned.
            float realAngle = (myReverse) ? myDegreesAngle : myDegreesAngle + 180;
            PointF anchorPoint = getPointRelative(myCenter,
                Math.Max(this.myInnerRadius, this.myOuterRadius) / 2,
                realAngle);

            PointF[] polygon = createPolygon(anchorPoint, realAngle);
            g.FillPolygon(myFilled ? myBrush : myWhiteBrush, polygon);
            g.DrawPolygon(myPen, polygon);
        }


        /// <summary>
        /// The polygon has the tip, one barb at outer radius and arrowAngle off the backward
        /// direction, the inner notch straight back at the inner radius, the other barb, and the
        /// tip again to close it.
        /// </summary>
        protected virtual PointF[] createPolygon(PointF p, float mainAngle)
        {
            return new PointF[]{
          p,
          getPointRelative(p, myOuterRadius, mainAngle + 180 - myArrowAngle),
          getPointRelative(p, myInnerRadius, mainAngle + 180),
          getPointRelative(p, myOuterRadius, mainAngle + 180 + myArrowAngle),
          p
        };
        }

        public override PointF getLinkAttachPoint()
        {
            float realAngle = (myReverse) ? myDegreesAngle : myDegreesAngle + 180;
            // One unit short of the tip, so the link line ends just under the arrow's outline.
            return getPointRelative(myCenter,
                Math.Max(this.myInnerRadius, this.myOuterRadius) / 2 - 1,
                realAngle);
        }

        public override SizeF getOriginalSize()
        {
            double width = Math.Max(myInnerRadius, myOuterRadius);
            // The length is the chord between the two barbs. With arrowAngle 30 and outer radius
            // 10 it is 2*0.5*10 = 10.
            double length = 2 * Math.Sin(Math.PI * myArrowAngle / 180) * myOuterRadius;
            return new SizeF((float)width, (float)length);
        }

        protected float ArrowAngle
        {
            get
            {
                return this.myArrowAngle;
            }
            set
            {
                this.myArrowAngle = value;
            }
        }

        protected float OuterRadius
        {
            get
            {
                return this.myOuterRadius;
            }
        }

        protected float InnerRadius
        {
            get
            {
                return this.myInnerRadius;
            }
        }
    }
}
