/*
 * Models an edge segment drawn as an axis-aligned box kept at a fixed top-left position and size.
 * positionAccordingTo places it flush against one side of another box, with its center slid along
 * that side but clamped to it. getIncidentSide reports which side of a given box it touches. Its
 * bounds feed the side segments from InSegments and OutSegments, the intersection test and paint.
 * Copy, Template and scan carry position and size between boxes, and scan also carries the attach
 * permissions.
 */
using System;
using System.Drawing;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph.edge;
namespace com.tormera.modules.impl.nlayout.graph.edge
{
    using Graphics              = GraphicsUtil.Graphics;
    using Color                 = GraphicsUtil.Color;


    public class EdgeSegmentStableBoxImpl : EdgeSegmentBoxImpl,EdgeSegmentStableBox
    {
        private int myX = 0;
        private int myY = 0;
        
        /// <summary>
        /// A template keeps only the size; its position stays at (0,0) until it is set.
        /// </summary>
        public override EdgeSegment Template {
            get {
                EdgeSegmentStableBox output = new EdgeSegmentStableBoxImpl();
                output.setSize(myWidth,myHeight);
                return output;
            }
        }
        
        public override EdgeSegment Copy {
            get {
                EdgeSegmentStableBox output = new EdgeSegmentStableBoxImpl();
                output.setPosition(myX,myY);
                output.setSize(myWidth,myHeight);
                return output;
            }
        }
        
        /// <summary>
        /// Reported as valid whatever the size or position.
        /// </summary>
        public override bool Valid {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Returns null only when X, Y, width and height are all 0, since that is what
        /// Rectangle.IsEmpty tests; a zero-size box elsewhere still yields four degenerate sides.
        /// </summary>
        public virtual PlaneSegment[] InSegments {
            get {
                Rectangle bounds = Rectangle.Empty;
                bounds           = getBoundsTo(bounds);
                if(bounds.IsEmpty)
                    return null;
                PlaneSegment[] segments = new PlaneSegment[4];
                segments[0] = BoxInfo.getSideTo(bounds,18,null);
                segments[1] = BoxInfo.getSideTo(bounds,12,null);
                segments[2] = BoxInfo.getSideTo(bounds,14,null);
                segments[3] = BoxInfo.getSideTo(bounds,16,null);
                return segments;                
            }
        }

        /// <summary>
        /// Holds the same four sides as InSegments, shifted by two places: OutSegments[i] is
        /// InSegments[(i + 2) % 4].
        /// </summary>
        public virtual PlaneSegment[] OutSegments {
            get {
                Rectangle bounds = Rectangle.Empty;
                bounds           = getBoundsTo(bounds);
                if(bounds.IsEmpty)
                    return null;
                PlaneSegment[] segments  =  new PlaneSegment[4];
                segments[0] = BoxInfo.getSideTo(bounds,14,null);
                segments[1] = BoxInfo.getSideTo(bounds,16,null);
                segments[2] = BoxInfo.getSideTo(bounds,18,null);
                segments[3] = BoxInfo.getSideTo(bounds,12,null);
                return segments;       
            }        
        }

        public EdgeSegmentStableBoxImpl():base(3){
        }
        

        public virtual void setX(int x)                                      {
            myX = x;
        }

        public virtual void setY(int y)                                      {
            myY = y;
        }  
        
        public virtual void setPosition(int x,int y)                         {
            myX = x;
            myY = y;
        }

        public virtual void setPosition(Point position)                      {
            if(!position.IsEmpty) {
                myX = position.X;
                myY = position.Y;
            }
        }

        public override int X {
            get {
                return myX;
            }
        }

        public override int Y {
            get {
                return myY;
            }
        }
            
        /// <summary>
        /// The passed rectangle is replaced rather than filled, so callers must use the return
        /// value.
        /// </summary>
        public override Rectangle getBoundsTo(Rectangle storage)             {
            storage = new Rectangle(myX,myY,myWidth,myHeight);
            return storage;
        }

        public override bool intersectsWithRectangle(Rectangle rect)         {
            // An all-zero rectangle never intersects; any other, including a zero-size one away
            // from the origin, is passed on to BoxInfo.boxesIntersect.
            if (rect.IsEmpty) {
                return false;
            }
            return BoxInfo.boxesIntersect(this.getBoundsTo(Rectangle.Empty),rect);
        }

        public override void applyParallelTranslation(Point moveVector)      {
            if (!moveVector.IsEmpty) {
                myX += moveVector.X;
                myY += moveVector.Y;
            }
        }

        /// <summary>
        /// If base.scan rejects the segment, nothing here changes; otherwise position, size and
        /// both attach permissions are taken from the source, and the cast throws if it is not an
        /// EdgeSegmentStableBox.
        /// </summary>
        public override bool scan(EdgeSegment segment)                       {
            bool input = base.scan(segment);
            if(!input)
                return false;
            EdgeSegmentStableBox realSegment = (EdgeSegmentStableBox)segment;
            setPosition(realSegment.X,realSegment.Y);
            setSize(    realSegment.Width,realSegment.Height);
            InAttachPermission            = (realSegment.InAttachPermission  == null) ? null : realSegment.InAttachPermission.Copy;
            OutAttachPermission           = (realSegment.OutAttachPermission == null) ? null : realSegment.OutAttachPermission.Copy;
            return true;
        }

        /// <summary>
        /// Compares this box's edges with the opposite edges of box using exact equality and
        /// returns the code for the first match, in this order: this left on box right, this right
        /// on box left, this top on box bottom, this bottom on box top. It returns 77 when none
        /// match or when box is all zero.
        /// </summary>
        public virtual sbyte getIncidentSide(Rectangle box)                 {
            if(box.IsEmpty)
                return 77;
            if(myX == box.X + box.Width)
                return 18;
            else if (myX + myWidth == box.X)
                return 14;
            else if(myY == box.Y + box.Height)
                return 12;
            else if(myY + myHeight == box.Y)
                return 16;
            else
                return 77;
        }
        
        /// <summary>
        /// Places this box outside box on boxSide, treating centerGuide as the wanted center along
        /// that side and clamping it so this box's span stays within the side.
        /// </summary>
        public virtual void positionAccordingTo(Rectangle box,
						               sbyte boxSide,
						               int centerGuide)               {
            if(box.IsEmpty) {
                return;
            }

            if(BoxInfo.sideIsVertical(boxSide)) {
                // Example: with box Y 0 and height 100, myHeight 20 and centerGuide 95, the box
                // would reach 105, so the guide becomes 90 and myY becomes 80.
                if (centerGuide + myHeight/2 > box.Y + box.Height) {
                    centerGuide = box.Y + box.Height - myHeight/2;
                } else if (centerGuide - myHeight/2 < box.Y) {
                    centerGuide = box.Y + myHeight/2;
                }
                // For an odd height the integer half rounds down: with myHeight 21, myY is
                // centerGuide − 10 and the box reaches centerGuide + 11.
                myY = centerGuide - myHeight/2;
                
                // If boxSide is neither LEFT_SIDE nor RIGHT_SIDE, myX keeps its old value.
                if(boxSide == BoxInfo.LEFT_SIDE) {
                    myX = box.X - myWidth;
                } else if(boxSide == BoxInfo.RIGHT_SIDE) {
                    myX = box.X + box.Width;
                }

            }
            else {  
               if (centerGuide + myWidth/2 > box.X + box.Width) {
                    centerGuide = box.X + box.Width - myWidth/2;
                } else if (centerGuide - myWidth/2 < box.X) {
                    centerGuide = box.X + myWidth/2;
                }
                myX = centerGuide - myWidth/2;
                // If boxSide is neither TOP_SIDE nor BOTTOM_SIDE, myY keeps its old value.
                if(boxSide == BoxInfo.TOP_SIDE)
                    myY = box.Y - myHeight;
                else if(boxSide == BoxInfo.BOTTOM_SIDE)
                    myY = box.Y + box.Height;
            }
        }
        
        public override String ToString()                                   {
            return "StableBoxSegment: pos = (" + myX + ", "
                        + myY + "), size = (" + myWidth + ", "
                            + myHeight + ")";
        }
        
        public override void paint(Graphics g) {
            paint(g,1.0,1.0,true,Point.Empty);
        }
        
        /// <summary>
        /// The offset is added before scaling, so it is scaled as well; an offset of (0,0) counts
        /// as empty and adds nothing.
        /// </summary>
        public override void paint(Graphics g,double xPropertion,double yPropertion,
                                   bool withText,Point offset) 
        {
            int paintX = (int)((myX + (offset.IsEmpty ? 0 : offset.X))*xPropertion);
            int paintY = (int)((myY + (offset.IsEmpty ? 0 : offset.Y))*yPropertion);
            int paintW = (int) (myWidth*xPropertion);
            int paintH = (int) (myHeight*yPropertion);

            // The caller's color is saved and put back after the fill and the outline, so painting
            // leaves the Graphics color as it found it.
            Color color = g.Color;
            
            g.Color =  Keys.DC_STABLE_BOX_FILL_COLOR;
            g.fillRect(paintX,paintY,paintW,paintH);
            
            g.Color = Keys.DC_STABLE_BOX_BOUND_COLOR;
            g.drawRect(paintX,paintY,paintW,paintH);
            
            g.Color = color;
        }

    }
}
