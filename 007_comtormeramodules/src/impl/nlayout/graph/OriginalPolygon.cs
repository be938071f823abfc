using System;
using System.Drawing; //Rectangle class.

namespace com.tormera.modules.impl.nlayout.graph
{

    /// <summary>
    /// Integer polygon with arrays that grow as needed; only the first npoints entries are valid,
    /// and bounds is kept up to date as points are added.
    /// </summary>
    public class OriginalPolygon
    {
        protected internal Rectangle bounds;

        /// <summary>The total number of points.  The value of npoints  
        /// represents the number of valid points in this Polygon.
        /// </summary>
        public int npoints;

        /// <summary>The array of X coordinates.
        /// </summary>
        public int[] xpoints;

        /// <summary>The array of Y coordinates. The number of elements in 
        /// this array is equal to the number of elements in xpoints.
        /// </summary>
        public int[] ypoints;

        /// <summary> Construct an empty Polygon.</summary>
        public OriginalPolygon()
        {
            {
                npoints = 0;
                int length = this.npoints;
                if (length < 0)
                {
                    throw (new Exception());
                }
                xpoints = new int[length];
                length = this.npoints;
                if (length < 0)
                {
                    throw (new Exception());
                }
                ypoints = new int[length];
            }
        }

        /// <summary>Appends the specified coordinates to this Polygon. </summary>
        public virtual void addPoint(int x, int y)
        {
            // Capacity doubles when full, 1, 2, 4, 8, so adding n points costs O(n) amortised.
            npoints++;
            if (npoints > xpoints.Length)
            {
                int newxpointslength = npoints == 1 ? 1 : xpoints.Length * 2;
                int newLength = newxpointslength;
                if (newLength < 0)
                {
                    throw (new Exception());
                }
                int[] newxpoints = new int[newLength];
                newLength = newxpointslength;
                if (newLength < 0)
                {
                    throw (new Exception());
                }
                int[] newypoints = new int[newLength];
                System.Array.Copy(xpoints, 0, newxpoints, 0, xpoints.Length);
                System.Array.Copy(ypoints, 0, newypoints, 0, ypoints.Length);
                xpoints = newxpoints;
                ypoints = newypoints;
            }
            xpoints[npoints - 1] = x;
            ypoints[npoints - 1] = y;
            if (npoints == 1)
            {
                // The first point sets a zero-size box at itself; later points only enlarge it.
                bounds = new Rectangle(x, y, 0, 0);
            }
            else
            {
                add(x, y);
            }
        }
        private void add(int x, int y)
        {
            if (bounds.X > x)
            {
                bounds.Width += bounds.X - x;
                bounds.X = x;
            }
            else if (bounds.X + bounds.Width < x)
            {
                bounds.Width = x - bounds.X;
            }
            if (bounds.Y > y)
            {
                bounds.Height += bounds.Y - y;
                bounds.Y = y;
            }
            else if (bounds.Y + bounds.Height < y)
            {
                bounds.Height = y - bounds.Y;
            }
        }
        public virtual void translate(int x, int y)
        {
            // Shifts the whole array, spare capacity included; entries past npoints are never
            // read, so this does no harm.
            for (int i = 0; i < xpoints.Length; i++)
            {
                xpoints[i] += x;
            }

            for (int i = 0; i < ypoints.Length; i++)
            {
                ypoints[i] += y;
            }

            // An Empty cached bounds is recomputed first, so the shift is applied to real bounds.
            if (bounds == Rectangle.Empty)
            {
                getBounds();
            }

            bounds.X += x;
            bounds.Y += y;
        }

        /// <summary>Determine if a specified Point is inside this Polygon.
        /// </summary>
        /// <param name="pt">is the specified Point.
        /// </param>
        /// <returns> <code>true</code> if point is inside polygon;
        /// </returns>
        public virtual bool contains(Point pt)
        {
            return contains(pt.X, pt.Y);
        }

        /// <summary>Determine if a specified coordinate is inside this Polygon. </summary>
        /// <param name="x">the x coordinate.
        /// </param>
        /// <param name="y">the y coordinate.
        /// </param>
        /// <returns> <code>true</code> if specified point is inside polygon;
        /// </returns>
        public virtual bool contains(int x, int y)
        {
            // Even-odd ray cast to the right of the point; vertices and points on an edge count as
            // inside.
            int i;
            bool inverse = false;
            if (xpoints.Length < 2)
            {
                return false;
            }
            for (i = 0; i < npoints; i++)
            {
                if (ypoints[i] == y && x == xpoints[i])
                {
                    return true;
                }
            }
            int k = 0;
            // k walks every edge and i is the next vertex, so the last edge closes back to point
            // 0.
            for (i = 1; k < npoints; i = (++k + 1) % npoints)
            {
                if (ypoints[i] == y && y == ypoints[k])
                {
                    if ((xpoints[i] <= x && x <= xpoints[k]) || (xpoints[i] >= x && x >= xpoints[k]))
                    {
                        return true;
                    }
                }
                // The half-open test counts a vertex shared by two edges only once, and skips
                // horizontal edges, which would divide by zero.
                if ((ypoints[i] <= y && y < ypoints[k]) || (ypoints[k] <= y && y < ypoints[i]))
                {
                    // Integer division truncates the crossing x, so points close to a slanted edge
                    // may be classed inconsistently.
                    int xIntersection = ((xpoints[k] - xpoints[i]) * (y - ypoints[i]) / (ypoints[k] - ypoints[i])) + xpoints[i];
                    if (x == xIntersection)
                    {
                        return true;
                    }
                    if (x < xIntersection)
                    {
                        inverse = !inverse;
                    }
                }
            }
            return inverse;
        }

        /// <summary>Gets the bounding box of the polygon; same as getBounds().
        /// </summary>
        public virtual Rectangle getBoundingBox()
        {
            return getBounds();
        }

        /// <summary>Calculates the bounding box of this Polygon. The Polygon bounding box
        /// is the smallest Rectangle whose sides are parallel to the x and y axes of the 
        /// coordinate space, and can completely contain the Polygon.
        /// </summary>
        public virtual Rectangle getBounds()
        {
            // Rectangle.Empty marks "not computed", so a real zero-size box at the origin is
            // computed again on every call.
            if (bounds == Rectangle.Empty)
            {
                if (npoints == 0)
                {
                    return new Rectangle();
                }
                int boundsMaxX;
                int boundsMaxY;
                int boundsMinX = boundsMaxX = xpoints[0];
                int boundsMinY = boundsMaxY = ypoints[0];
                for (int i = 1; i < npoints; i++)
                {
                    int curX = xpoints[i];
                    if (boundsMinX > curX)
                    {
                        boundsMinX = curX;
                    }
                    else if (boundsMaxX < curX)
                    {
                        boundsMaxX = curX;
                    }
                    int curY = ypoints[i];
                    if (boundsMinY > curY)
                    {
                        boundsMinY = curY;
                    }
                    else if (boundsMaxY < curY)
                    {
                        boundsMaxY = curY;
                    }
                }
                bounds = new Rectangle(boundsMinX, boundsMinY, boundsMaxX - boundsMinX, boundsMaxY - boundsMinY);
            }
            return bounds;
        }

        /// <summary> Returns true if the Polygon contains the (x, y) coordinate pair.
        /// </summary>
        public virtual bool inside(int x, int y)
        {
            return contains(x, y);
        }
    }
}
