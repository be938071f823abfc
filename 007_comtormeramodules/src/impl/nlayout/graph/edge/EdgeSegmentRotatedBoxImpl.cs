/*
 * Models an edge segment drawn as a box placed by its center and turned by a rotation that is
 * measured against a default rotation. The center, size, rotation, default rotation and affixment
 * are the shared state. attachToLineSegment sets the rotation from a line and slides the center
 * along it. rotatePoint turns points about the center by the rotation minus the default rotation.
 * paint rotates the four corners, then shifts and scales them before drawing. Copy, Template and
 * scan carry this state between boxes, with scan rebuilding the stored rotation from the source's
 * relative values.
 */
using System;
using System.Drawing;
using com.tormera.modules.nlayout.geometry;
using Rotation = com.tormera.modules.nlayout.Rotation;
using com.tormera.modules.nlayout.graph.edge;
namespace com.tormera.modules.impl.nlayout.graph.edge
{
    using Color                     = GraphicsUtil.Color;
    using Graphics                  = GraphicsUtil.Graphics;
    

    public class EdgeSegmentRotatedBoxImpl : EdgeSegmentBoxImpl,EdgeSegmentRotatedBox
    {
        /// <summary>
        /// getAffixmentName calls affixment 2 "end", and attachToLineSegment uses it to place the
        /// box next to the segment's end point; the setter accepts only 1 and 2, so this default
        /// stays until one of those is assigned.
        /// </summary>
        private static readonly sbyte DEFAULT_AFFIXMENT = 2;

        private Rotation myRotation                     = new Rotation();
        private int myCenterX                           = 0;
        private int myCenterY                           = 0;
        /// <summary>
        /// Angle in radians that CosRA, SinRA and rotatePoint subtract from the angle of
        /// myRotation.
        /// </summary>
        private double myDefaultRotation                = 0.0;
        private sbyte myAffixment                       = DEFAULT_AFFIXMENT;
        /// <summary>
        /// rotatePoint compares myDefaultRotation to this value with exact equality and, on a
        /// match, uses myRotation's cosine and sine directly; the general formula gives the same
        /// values at 0.
        /// </summary>
        private const double CONFLUENT_ROTATION         = 0.0;


        public EdgeSegmentRotatedBoxImpl():base(17) {
        }

        public override EdgeSegment Template
        {
            get {
                EdgeSegmentRotatedBox output = new EdgeSegmentRotatedBoxImpl();
                output.setCenter(myCenterX,myCenterY);
                output.setSize(myWidth,myHeight);
                output.Rotation          = myRotation.Copy;
                output.DefaultRotation   = myDefaultRotation;
                output.Affixment         = myAffixment;

                return output;
            }
        }

        /// <summary>
        /// Built around the center with integer halves: width 5 at centerX 10 gives X = 8, so the
        /// box covers 8 to 13 and the odd pixel falls on the right.
        /// </summary>
        public override Rectangle getBoundsTo(Rectangle storage) {
            return new Rectangle(myCenterX - myWidth/2,myCenterY - myHeight/2,myWidth,myHeight);
        }

        public virtual int CenterX
        {
            get {
                return myCenterX;
            }

            set{
                myCenterX = value;
            }
        }

        public virtual int CenterY
        {
            get {
                return myCenterY;
            }

            set{
                myCenterY = value;
            }
        }

        /// <summary>
        /// A point at (0,0) counts as empty in System.Drawing, so it leaves the center unchanged;
        /// the int overload is needed to move the center to the origin.
        /// </summary>
        public virtual void setCenter(Point center) {
            if(!center.IsEmpty) {
                myCenterX = center.X;
                myCenterY = center.Y;
            }
        }

        public virtual void setCenter(int centerX,int centerY) {
            myCenterX = centerX;
            myCenterY = centerY;
        }
                
        public override int X {
            get {
                return myCenterX - myWidth/2;
            }
        }
        
        public override int Y {
            get {
                return myCenterY - myHeight/2;
            }
        }
        
        /// <summary>
        /// By the angle-difference identities this is cos(r − d), where r is the angle of
        /// myRotation and d is myDefaultRotation, and SinRA likewise gives sin(r − d); for r = 90°
        /// and d = 90° the pair is (1, 0).
        /// </summary>
        public virtual double CosRA {
            get {
                return myRotation.Cos*Math.Cos(myDefaultRotation) + myRotation.Sin*Math.Sin(myDefaultRotation);
            }
        }
        
        public virtual double SinRA {
            get {
                return myRotation.Sin*Math.Cos(myDefaultRotation) - myRotation.Cos*Math.Sin(myDefaultRotation);
            }
        }        

        public virtual Rotation Rotation {
            set {
                myRotation = value;
            }
        }
        
        public virtual double DefaultRotation {
            get {
                return myDefaultRotation;
            }
            
            set {
                myDefaultRotation = value;
            }
        }
        
        public virtual sbyte Affixment {
            get {
                return myAffixment;
            }
            
            set {
                // Values other than 1 and 2 are dropped silently, and the previous affixment is
                // kept.
                if(affixmentIsValid(value))
                    myAffixment = value;
            }
        }

        private bool affixmentIsValid(sbyte someAffixment) {
            return someAffixment == 1
                || someAffixment == 2;
        }

        public override EdgeSegment Copy {
            get {
                EdgeSegmentRotatedBox output = new EdgeSegmentRotatedBoxImpl();
                output.setCenter(myCenterX,myCenterY);
                output.setSize(myWidth,myHeight);
                output.Rotation        = (myRotation        == null) ? null : myRotation.Copy;
                output.DefaultRotation = myDefaultRotation;
                // myAffixment can only hold 2 or a value the setter accepted, so this assignment
                // always passes the check.
                output.Affixment       = myAffixment;

                return output;
            }
        }
        
        public override bool intersectsWithRectangle(Rectangle rect) {
            return false;
        }

        /// <summary>
        /// A zero vector counts as empty and is skipped, which has the same effect as adding zero.
        /// </summary>
        public override void applyParallelTranslation(Point moveVector) {
            if(!moveVector.IsEmpty) {
                myCenterX +=  moveVector.X;
                myCenterY +=  moveVector.Y;
            }
        }

        /// <summary>
        /// The combined rotation is read from the source and turned back by the source's default
        /// rotation before it is stored, so CosRA and SinRA here match the source.
        /// </summary>
        public override bool scan(EdgeSegment segment) {
            bool input = base.scan(segment);
            if(!input)
                return false;
            // The cast throws InvalidCastException if base.scan accepted a segment that is not an
            // EdgeSegmentRotatedBox.
            EdgeSegmentRotatedBox realSegment = (EdgeSegmentRotatedBox)segment;
            setCenter(realSegment.CenterX,realSegment.CenterY);
            setSize(  realSegment.Width,  realSegment.Height);
            double defaultCos = Math.Cos(realSegment.DefaultRotation);
            double defaultSin = Math.Sin(realSegment.DefaultRotation);
            // Example: a source with CosRA = 1, SinRA = 0 and a default rotation of 90° yields the
            // stored pair (0, 1), a 90° rotation; copying the default rotation next keeps CosRA
            // here at 1.
            Rotation = new Rotation(realSegment.CosRA*defaultCos - realSegment.SinRA*defaultSin,
                                    realSegment.SinRA*defaultCos + realSegment.CosRA*defaultSin);
            DefaultRotation = realSegment.DefaultRotation;
            Affixment       = realSegment.Affixment;
            return true;
        }

        /// <summary>
        /// Draws unscaled and unshifted by delegating with proportions of 1.0 and an empty offset.
        /// </summary>
        public override void paint(Graphics g) {
            Point offset = Point.Empty;
            paint(g,1.0,1.0,true,offset);
        }

        public override void paint(Graphics g,double xProportion,double yProportion,
                                   bool withText,Point offset) 
        {
            
            // The outline is taken from the box's own bounds; a zero width or height falls
            // back to 16, centered on the box center.
            Rectangle rect = getBoundsTo(Rectangle.Empty);
            int       side = 16;
            if(rect.Width == 0)  {
                rect.Width  = side;
                // Shifting X back by half the fallback keeps the outline centered: a zero width at
                // centerX 100 becomes the span 92 to 108.
                rect.X     -= side/2;
            }
            if(rect.Height == 0) {
                rect.Height  = side;
                rect.Y      -= side/2;
            }
                
            // paint boundary
            Point ulCorner = BoxInfo.getCornerTo(rect,11);
            Point urCorner = BoxInfo.getCornerTo(rect,13);
            Point lrCorner = BoxInfo.getCornerTo(rect,17);
            Point llCorner = BoxInfo.getCornerTo(rect,15);

            // Corners are rotated about myCenterX and myCenterY before the offset is applied,
            // because rotatePoint works in the box's own coordinates; shifting first would rotate
            // them about the wrong point.
            rotatePoint(ref ulCorner);
            rotatePoint(ref urCorner);
            rotatePoint(ref lrCorner);
            rotatePoint(ref llCorner);

            if(!offset.IsEmpty) {
                ulCorner.Offset(offset.X,offset.Y);
                urCorner.Offset(offset.X,offset.Y);
                llCorner.Offset(offset.X,offset.Y);
                lrCorner.Offset(offset.X,offset.Y);
            }
            // Scaling comes last and multiplies the shifted absolute coordinates, so the offset is
            // scaled too; each coordinate is truncated toward zero.
            proportPoint(ref ulCorner,xProportion,yProportion);
            proportPoint(ref urCorner,xProportion,yProportion);
            proportPoint(ref lrCorner,xProportion,yProportion);
            proportPoint(ref llCorner,xProportion,yProportion);

            g.drawLine(ulCorner.X,ulCorner.Y,urCorner.X,urCorner.Y);
            g.drawLine(urCorner.X,urCorner.Y,llCorner.X,llCorner.Y);
            g.drawLine(llCorner.X,llCorner.Y,lrCorner.X,lrCorner.Y);
            g.drawLine(lrCorner.X,lrCorner.Y,ulCorner.X,ulCorner.Y);
        }

        private void proportPoint(ref Point point,double xProportion,double yProportion) {
            point.X = (int)(point.X * xProportion);
            point.Y = (int)(point.Y * yProportion);
        }

        /// <summary>
        /// Returns false and leaves myRotation unchanged when the line through the two points is
        /// not valid. Assigning (sinPHY, −cosPHY) as cosine and sine gives the angle φ − 90° when
        /// those are the sine and cosine of φ, since cos(φ−90°) = sin φ and sin(φ−90°) = −cos φ.
        /// </summary>
        private bool rotateAccordingToGuideline(PlaneSegment planeSegment) {
            PlaneLine pl = new PlaneLine();
            pl.setGeneratrixPoints(planeSegment.StartPoint,planeSegment.EndPoint);
            if(!pl.Valid)
                return false;
            myRotation.Cos  =  pl.sinPHY();
            myRotation.Sin  =  -1.0*pl.cosPHY();
            return true;
        }

        public virtual void attachToLineSegment(Point start,Point end) {
            // Points at (0,0) count as empty, so a segment touching the origin leaves the box
            // untouched.
            if(start.IsEmpty || end.IsEmpty)
                return;

            PlaneSegment planeSegment = new PlaneSegment();
            planeSegment.setBoundPoints(start,end);
            rotateAccordingToGuideline(planeSegment);
            // displaceRate is half the box width as a fraction of the segment length, capped at 1:
            // a width of 20 on a segment of length 100 gives 0.1.
            double  displaceRate = Math.Min((double)myWidth/2.0/(GraphicalUtil.distance(start,end)),1.0);
            // Affixment 1 puts the center that fraction of the way from start, which is 10 units
            // in from start in the example above; affixment 2 measures the same distance back from
            // end.
            if(myAffixment == 1) {
                myCenterX = (int)((double)start.X*(1.0-displaceRate) + (double)end.X*displaceRate);
                myCenterY = (int)((double)start.Y*(1.0-displaceRate) + (double)end.Y*displaceRate);
            }
            else if(myAffixment == 2) {
                myCenterX = (int)((double)start.X*displaceRate +(double)end.X*(1.0-displaceRate));
                myCenterY = (int)((double)start.Y*displaceRate +(double)end.Y*(1.0-displaceRate));
            }
        }

        public override String ToString() {
            return "RBox: cen=(" +myCenterX+","+myCenterY+"),sz=("
                   +myWidth+"x"+myHeight+"),rot="+myRotation+", affx="+getAffixmentName(myAffixment);
        }

        private String getAffixmentName(sbyte affixment) {
            switch(affixment) {
                case 1:
                    return "start";
                case 2:
                    return "end";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Rotates p about the box center by the angle of myRotation minus myDefaultRotation, using
        /// the matrix [cos −sin; sin cos]; with cos 0 and sin 1, a point 10 to the right of the
        /// center moves to (0, +10) relative to it.
        /// </summary>
        public virtual void rotatePoint(ref Point p) {
            // (0,0) is treated as empty and returned unrotated, even when it lies away from the
            // center.
            if(p.IsEmpty)
                return;

            p.X -= myCenterX;
            p.Y -= myCenterY;
            double cos;
            double sin;
            

                
            if(myDefaultRotation == CONFLUENT_ROTATION) {
                    cos  =  myRotation.Cos;
                    sin  =  myRotation.Sin;
            }
            else {
                    cos = myRotation.Cos*Math.Cos(myDefaultRotation) + myRotation.Sin*Math.Sin(myDefaultRotation);
                    sin = myRotation.Sin*Math.Cos(myDefaultRotation) - myRotation.Cos*Math.Sin(myDefaultRotation);
            }

            double rotateX = (double)p.X*cos - (double)p.Y*sin;
            double rotateY = (double)p.Y*cos + (double)p.X*sin;

            // The rotated offsets are truncated toward zero before the center is added back, so
            // −3.7 becomes −3.
            p.X = (int)rotateX + myCenterX;
            p.Y = (int)rotateY + myCenterY;
        }  
    }
}
