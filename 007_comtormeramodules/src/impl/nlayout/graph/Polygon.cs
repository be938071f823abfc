/*
 * Extends the point-array polygon with a reset that empties it while keeping the allocated arrays,
 * and a search for the first crossing between this polygon's edges and another polygon's edges.
 * Edges are consecutive point pairs only; the last point is not joined back to the first. Two
 * segment fields are reused for every pair instead of allocating new ones.
 */
using System.Drawing;

using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.impl.nlayout.graph
{
    [System.Serializable]
    public class Polygon:OriginalPolygon
    {
        private PlaneSegment myAuxSeg1 = new PlaneSegment(Point.Empty, Point.Empty);
        private PlaneSegment myAuxSeg2 = new PlaneSegment(Point.Empty, Point.Empty);

        public Polygon() : base()
        {
        }

        public void reset()
        {
            // The arrays keep their capacity, so the next addPoint writes from index 0 again;
            // clearing bounds makes getBounds recompute from the points.
            npoints = 0;
            bounds = Rectangle.Empty;
        }

        public Point getIntersection(Polygon polygon)
        {
            if (npoints <= 1 || polygon.npoints <= 1)
            {
                return Point.Empty;
            }
            // With 3 points here and 3 there, segments 0-1 and 1-2 of this polygon are each tested
            // against segments 0-1 and 1-2 of the other, and the first non-empty result wins.
            for (int b1 = 0; b1 < npoints - 1; b1++)
            {
                myAuxSeg1.StartPoint = new Point(xpoints[b1], ypoints[b1]);
                myAuxSeg1.EndPoint = new Point(xpoints[b1 + 1], ypoints[b1 + 1]);
                for (int b2 = 0; b2 < polygon.npoints - 1; b2++)
                {
                    myAuxSeg2.StartPoint = new Point(polygon.xpoints[b2], polygon.ypoints[b2]);
                    myAuxSeg2.EndPoint = new Point(polygon.xpoints[b2 + 1], polygon.ypoints[b2 + 1]);
                    Point intersection = PlaneSegment.getIntersection(myAuxSeg1, myAuxSeg2);
                    if (intersection != Point.Empty)
                    {
                        return intersection;
                    }
                }
            }
            return Point.Empty;

        }

    }
}
