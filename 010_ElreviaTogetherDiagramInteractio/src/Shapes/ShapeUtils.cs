/*
 * Orients message shapes along a link. directionPoints finds the segment that holds the link's
 * length midpoint, and getDirection turns that segment into an angle in radians. The set methods
 * pass that angle to forward messages and the angle plus π to backward ones. A link with fewer
 * than two points leaves every message unchanged.
 */
using System;
using System.Drawing;
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;


namespace Elrevia.Together.DiagramInteraction.Shapes
{
    public class ShapeUtils
    {
       
        public static void setMessagesDirections(ILinkShape link, SortedList messages, bool fireChanged)
        {
            if (link.PointCount < 2)
                return;
            
            Point p0 = Point.Empty;
            Point p1 = Point.Empty;
            
            directionPoints(link, ref p0, ref p1);
            
            double direction = getDirection(p0, p1);
            
            IDictionaryEnumerator iter = messages.GetEnumerator();
            while(iter.MoveNext())
            {
                // The sorted list maps each message shape to a boxed bool that tells whether it
                // runs forward along the link.
                CMessageLinkShape message = iter.Key as CMessageLinkShape;
                bool forward = (bool)iter.Value;
                if(forward)
                    message.setDirection(direction, fireChanged);
                else
                    message.setDirection(direction + System.Math.PI, fireChanged);
            }
        }
        
        public static void setMessageDirection(ILinkShape link, CMessageLinkShape msg, bool forward, bool fireChanged)
        {
            if (link.PointCount < 2)
                return;
            
            Point p0 = Point.Empty;
            Point p1 = Point.Empty;
            
            directionPoints(link, ref p0, ref p1);
            
            double direction = getDirection(p0, p1);
            
            if(forward)
                msg.setDirection(direction, fireChanged);
            else
                msg.setDirection(direction + System.Math.PI, fireChanged);
        }
        
        
        /// <summary>
        /// Makes two passes. The first sums the segment lengths; the second walks until the running
        /// length plus the current segment exceeds half the total. For example, the points (0,0),
        /// (10,0) and (10,30) have lengths 10 and 30, so half is 20. The first segment gives 0 +
        /// 10, which does not exceed 20; the second gives 10 + 30, so the carrier is (10,0) to
        /// (10,30). If no segment exceeds half, p0 and p1 are left at the last segment.
        /// </summary>
        private static void directionPoints(ILinkShape link, ref Point p0, ref Point p1)
        {
            double length = 0;
            
            //get the size of the link
            for  (int i = 1; i < link.PointCount; i ++)
            {
                p0 = link.getPointAt(i - 1);
                p1 = link.getPointAt(i);
                
                length += getDistance(p0, p1);
            }
            
            //compute half length
            double half = length / 2;
            //find carrier segment
            length = 0;
            double segLength = 0;
            for(int i = 1; i < link.PointCount; i ++)
            {
                p0 = link.getPointAt(i - 1);
                p1 = link.getPointAt(i);
                
                segLength = getDistance(p0, p1);
                if(length + segLength > half)
                    break;
                else
                    length += segLength;
            }
        }
        
        private static double getDistance(Point p0, Point p1)
        {
            return System.Math.Sqrt((p0.X - p1.X) * (p0.X - p1.X) + (p0.Y - p1.Y)*(p0.Y - p1.Y));
        }
        
        private static double getDirection(Point p1, Point p2)
        {
            double direction = 0;
            try
            {
                // Double division does not throw, so a vertical segment such as (10,0) to (10,30)
                // gives Atan(+∞) = π/2.
                direction = System.Math.Atan(((double)(p2.Y - p1.Y))/((double)(p2.X - p1.X)));
            }
            catch{}
            // Adding π for leftward segments covers the whole circle. For example, (10,0) to (0,0)
            // gives Atan(0/-10) = 0, and the method returns π.
            if(p2.X < p1.X)
                return System.Math.PI + direction;
            else
                return direction;
        }
    }
}
