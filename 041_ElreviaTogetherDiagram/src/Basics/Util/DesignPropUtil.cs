/*
 * Converts node bounds and link points to and from comma-separated text. NodeBoundsToString stores
 * a node's display box minus the offset that GetNodeOffset derives from the node's ShapePosition.
 * SetNodeBounds parses such text, adds the same offset back and applies location and size to the
 * node shape, so the two methods round-trip. Link points are written as a flat x,y list and read
 * back as an ArrayList of Points for the link shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Text;

using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.Diagram.Basics.Util
{
    public class DesignPropUtil
    {
        public static String NodeBoundsToString(IDNode node)
        {
            // Null means nothing is stored: either there is no node or its bounds are not
            // persistent.
            if (node == null || !node.IsBoundsPersistent)
            {
                return null;
            }

            Rectangle bounds = node.DisplayBox;
            Point offset = GetNodeOffset(node);

            // Example: a display box (110,220,80,40) with offset (100,200) is stored as
            // "10,20,80,40".
            if (!offset.IsEmpty)
            {
                bounds.X -= offset.X;
                bounds.Y -= offset.Y;
            }

            return BoundsToString(bounds);
        }

        /// <summary> 
        /// set persistent bounds (if available) for a given DiagramNode
        /// it can be used with a non-actual persistent value - so it is set if it is correct
        /// </summary>
        public static Rectangle SetNodeBounds(String propBounds, IDNode node)
        {
            // Null or empty text leaves the node untouched and returns Rectangle.Empty.
            if (propBounds == null || propBounds.Length == 0)
            {
                return Rectangle.Empty;
            }
            Rectangle r = StringToBounds(propBounds);
            // n.offset=RealP - (bounds from design + pOffs)
            Point offset = GetNodeOffset(node);
            // Turns the stored relative position back into display coordinates, mirroring the
            // subtraction in NodeBoundsToString.
            r.Offset(offset.X, offset.Y);

            if (r.Location != node.NodeShape.Location)
            {
                node.NodeShape.Location = r.Location;
            }
            // A stored size of 0x0 keeps the node's current size, so only the location is applied.
            if (r.Size != Size.Empty && r.Size != node.NodeShape.Size)
            {
                node.NodeShape.Size = r.Size;
            }

            // The returned rectangle is in display coordinates, with the offset included.
            return r;
        }

        public static String BoundsToString(Rectangle bounds)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(bounds.X.ToString() + ",");
            sb.Append(bounds.Y.ToString() + ",");
            sb.Append(bounds.Width.ToString() + ",");
            sb.Append(bounds.Height.ToString());
            return sb.ToString();
        }

        public static Rectangle StringToBounds(String bounds)
        {
            if (bounds == null)
            {
                return Rectangle.Empty;
            }

            int[] vals = new int[] { 0, 0, 0, 0 };
            // With fewer than four fields the result is (0,0,0,0), and fields past the fourth are
            // ignored. An empty field reads as 0 and an unparsable one as -1, so "10,20,,x" gives
            // (10,20,0,-1).
            String[] values = bounds.Split(new char[] { ',' });
            if (values.Length >= 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    try
                    {
                        vals[i] = values[i].Length == 0
                        ? 0
                        : Convert.ToInt32(values[i]);
                    }
                    catch (Exception)
                    {
                        vals[i] = -1;
                    }
                }
            }

            return new Rectangle(vals[0], vals[1], vals[2], vals[3]);
        }

        public static Point GetNodeOffset(IDElement diagel)
        {
            Point p = Point.Empty;
            // Absolute, or any other position string, gives Point.Empty, meaning no offset.
            switch (diagel.ShapePosition)
            {
                case ShapePositions.RelativeToContainer:
                    p = GetNodeOffsetRelativeToContainer(diagel);
                    break;
                case ShapePositions.RelativeToParent:
                    p = GetNodeOffsetRelativeToParent(diagel);
                    break;
            }
            return p;
        }


        /// <summary>
        /// Both relative cases read from the parent: one uses the offset the container computes for
        /// this child, the other the parent's own location.
        /// </summary>
        public static Point GetNodeOffsetRelativeToContainer(IDElement diagel)
        {
            return diagel.Parent.getChildOffset(diagel);
        }

        public static Point GetNodeOffsetRelativeToParent(IDElement diagel)
        {
            return diagel.Parent.Location;
        }

        #region link point property handling

        public static String LinkPointsToString(IDLink link)
        {
            if (link == null)
            {
                return null;
            }
            StringBuilder points = new StringBuilder();
            for (int i = 0; i < link.LinkShape.PointCount; i++)
            {
                Point p = link.LinkShape.getPointAt(i);
                if (points.Length > 0)
                {
                    points.Append(",");
                }
                // Points are flattened, so (1,2),(3,4) becomes "1,2,3,4".
                points.Append(p.X.ToString()).Append(",").Append(p.Y.ToString());
            }
            return points.ToString();
        }

        public static bool SetLinkPoints(String pointStr, IDLink link)
        {
            if (pointStr == null)
            {
                return false;
            }
            // Parse failures, including an odd number of values, are caught and reported as false.
            try
            {
                ICollection points = GetPointArray(pointStr);
                return link.LinkShape.setPoints(points);
            }
            catch
            {
                /* ok */
            }
            return false;
        }


        private static ICollection GetPointArray(String strp)
        {
            String[] strArray = strp.Split(new Char[] { ',' });
            ArrayList a = new ArrayList();
            // Reads the values in x,y pairs; with an odd count, reading the missing y throws.
            for (int i = 0; i < strArray.Length; i += 2)
            {
                a.Add(new Point(Convert.ToInt32(strArray[i]),
                  Convert.ToInt32(strArray[i + 1])));
            }
            return a;
        }

        /// <summary>
        /// Uses the same flat x,y format as LinkPointsToString, built from a list of Point values.
        /// </summary>
        private static String LinkPointArray2String(IList points)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < points.Count; i++)
            {
                Point p = (Point)points[i];
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(p.X.ToString()).Append(",").Append(p.Y.ToString());
            }

            return sb.ToString();
        }
        #endregion
    }
}
