using System;
using System.Drawing;
using System.Collections;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{




    /// <summary>
    /// Draws an arrow at the end of a link
    /// The arrow head can be made different through different predefined values
    /// for innerR and outerR
    /// </summary>
    public class ArrowDecor : ILinkDecoration
    {


        /**
    * Creates a new Arrow object.
    *@param angle the angle of the arrow (pi/4 recommended)
    *@param outerR the outer radius of the arrow (30 recommended)
    *@param innerR the inner radius of the arrow
         */
        public ArrowDecor(double angle, double outerRadius, double innerRadius)
        {
            myAngle = angle;
            myOuterRadius = outerRadius;
            myInnerRadius = innerRadius;
            myPen = new Pen(Color.Black);
            myBrush = new SolidBrush(Color.White);
        }


        /**
 *Adjust the last point of link with the length of decoration. Current decorations has not any lengths.
        */
        public Point advanceLinkEndPoint(Point lastPoint, Point penultimatePoint)
        {
            return lastPoint;
        }

        /// <summary>
        /// The fill follows the pen color only while filled; otherwise it stays white.
        /// </summary>
        public void setColor(Color color)
        {
            myPen.Color = color;

            // Casts assume myBrush is a SolidBrush; a subclass assigning any other Brush would
            // throw here.
            if (myFilled)
            {
                ((SolidBrush)myBrush).Color = color;
            }
            else
            {
                ((SolidBrush)myBrush).Color = Color.White;
            }
        }

        /// <summary>
        /// The brush is updated before the flag. An unchanged value returns without touching the
        /// brush.
        /// </summary>
        public void setFilled(bool filled)
        {
            if (myFilled == filled)
            {
                return;
            }
            ((SolidBrush)myBrush).Color = filled ? this.Pen.Color : Color.White;
            myFilled = filled;
        }

        /// <summary>
        /// Just paints the decoration
        /// </summary>
        /// <param name="g"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public virtual void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
        {
            // The geometry is recomputed and the color reapplied on every paint, so each call uses
            // the current points and foreground.
            this.calcGeometry(p1, p2);
            setColor(foreground);
            g.FillPolygon(myBrush, myPoints);
            g.DrawPolygon(myPen, myPoints);
        }

        /// <summary>
        /// Direction is the angle of p1→p2 with y up. Example: p2 right of p1 gives 0.
        /// </summary>
        protected virtual void calcGeometry(Point p1, Point p2)
        {
            myDirection =
                Math.PI / 2 - Math.Atan2((double)(p2.X - p1.X),
                (double)(p1.Y - p2.Y));
            IList p = this.Outline(p1, myDirection);
            myPoints = new Point[p.Count];
            p.CopyTo(myPoints, 0);
        }

        public virtual Rectangle getBounds(Point p1, Point p2)
        {
            double direction =
                Math.PI / 2 - Math.Atan2((double)(p2.X - p1.X),
                (double)(p1.Y - p2.Y));
            // Uses the same outline as paint, so the box matches what is drawn.
            IList points = this.Outline(p1, direction);
            return Geom.Bounds(points);
        }

        /// <summary>
        /// The tip is at p and the barbs extend toward the direction. Example: angle pi/4, outer
        /// 30, direction 0 puts the barbs at (21,-21) and (21,21) from p.
        /// </summary>
        protected virtual IList Outline(Point p, double direction) {
            IList points = new ArrayList();
            points.Add(p);
            points.Add(this.getPointRelative(p,
                myOuterRadius, direction - myAngle));
            points.Add(this.getPointRelative(p,
                myInnerRadius, direction));
            points.Add(this.getPointRelative(p,
                myOuterRadius, direction + myAngle));
            points.Add(p);
            return points;
        }

        /// <summary>
        /// Subtracts the sine because screen y points down. The int casts truncate each offset
        /// toward zero.
        /// </summary>
        protected Point getPointRelative(Point p, double radius, double angle) {
            return new Point(
                p.X + (int) (radius * Math.Cos(angle)),
                p.Y - (int) (radius * Math.Sin(angle)));
        }

        protected double Angle
        {
            get{ return myAngle;}
            set{ myAngle = value;}
        }

        protected double InnerRadius
        {
            get { return myInnerRadius; }
            set { myInnerRadius = value; }
        }

        protected double OuterRadius
        {
            get { return myOuterRadius; }
            set { myOuterRadius = value; }
        }

        protected double Direction
        {
            get { return myDirection; }
            set { myDirection = value; }
        }

        protected Pen Pen
        {
            get { return myPen; }
        }

        protected Brush Brush
        {
            get { return myBrush; }
        }

        private double myAngle;
        private double myOuterRadius;
        private double myInnerRadius;
        private Point[] myPoints;
        private bool myFilled;
        private double myDirection;
        protected Pen myPen;
        protected Brush myBrush;
    }
}
