/*
 * Builds a path as an ordered list of segments: a start point, straight lines and elliptical arcs.
 * The first point or arc added opens the list with a FirstPointSegment, and each later segment
 * starts where the previous one ended, with addArc inserting a connecting line when needed. The
 * segments can be read back as a copied list, turned into a closed GDI+ GraphicsPath, or broken
 * into PathItem records. In those records a start point gives type 0, a line type 1, and an arc
 * one or more type 3 cubic Bezier pieces. getClosedPath closes any segment list with a line back
 * to its start.
 */
using System;
using Drawing2D = System.Drawing.Drawing2D;
using Collections = System.Collections;
using DS = Elrevia.Together.DrawingSurface;
using Geom = Elrevia.Together.DrawingSurface.Util.Geom;

namespace Elrevia.Together.DrawingSurface {
	/// <summary>
	/// Summary description for PathContainer.
	/// </summary>
	public class PathContainer : IPathContainer {

    /// <summary>
    /// One drawing step: a type code and up to three points, with unused points left at their
    /// default value.
    /// </summary>
    public class PathItem {
      public Int32 myType;
      public System.Drawing.PointF myPoint1, myPoint2, myPoint3;
      public PathItem(Int32 type, System.Drawing.PointF pt1, System.Drawing.PointF pt2, System.Drawing.PointF pt3) {
        myType = type;
        myPoint1 = pt1;
        myPoint2 = pt2;
        myPoint3 = pt3;
      }
      public PathItem(Int32 type) {
        myType = type;
      }
      public PathItem(Int32 type, System.Drawing.PointF pt1) {
        myType = type;
        myPoint1 = pt1;
      }
      public PathItem(Int32 type, System.Drawing.PointF pt1, System.Drawing.PointF pt2) {
        myType = type;
        myPoint1 = pt1;
        myPoint2 = pt2;
      }
    }

    /// <summary>
    /// Copies the list, but both containers share the segment objects, whose fields are public.
    /// </summary>
    internal PathContainer clone() {
      PathContainer copied = new PathContainer();
      copied.myPathSegments = new Collections.ArrayList(this.myPathSegments);
      return copied;
    }

    /// <summary>
    /// Marks where the path begins; its single point serves as both its first and last point.
    /// </summary>
    public class FirstPointSegment : IPathSegment {
      public System.Drawing.PointF myPoint;
      public FirstPointSegment(System.Drawing.PointF pt) {
        this.myPoint = pt;
      }
      #region ISegment Members

      public bool belongsToLine(System.Drawing.PointF pt1, System.Drawing.PointF pt2) {
        return Geom.InfiniteLineContainsPoint(pt1, pt2, myPoint);
      }

      public System.Drawing.PointF getFirstPoint() {
        return myPoint;
      }

      public System.Drawing.PointF getLastPoint() {
        return myPoint;
      }

      /// <summary>
      /// Returns a one-element list when Geom.LineContainsPoint accepts the point for the given
      /// line, otherwise an empty list; a new list is returned either way.
      /// </summary>
      public System.Collections.ICollection intersectWithLine(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint) {
        if (Geom.LineContainsPoint(startPoint, endPoint, myPoint)) {
          Collections.ArrayList res = new Collections.ArrayList();
          res.Add(this.myPoint);
          return res;
        }
        return new Collections.ArrayList();
      }

      public System.Collections.ICollection getPathItems() {
        Collections.ArrayList res = new Collections.ArrayList();
        // Type 0 carries only the start point.
        res.Add(new PathItem(0, myPoint));
        return res;
      }

      #endregion

      public string toString() {
        return String.Format("moveTo pt={0}", myPoint.ToString());
      }
    }
    public class LineSegment : IPathSegment {
      public System.Drawing.PointF myStartPoint, myEndPoint;
      public LineSegment(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint) {
        this.myStartPoint = startPoint;
        this.myEndPoint = endPoint; 
      }
      #region ISegment Members

      /// <summary>
      /// True only when both end points lie on the infinite line through pt1 and pt2.
      /// </summary>
      public bool belongsToLine(System.Drawing.PointF pt1, System.Drawing.PointF pt2) {
        return
          Geom.InfiniteLineContainsPoint(pt1, pt2, myStartPoint) && 
          Geom.InfiniteLineContainsPoint(pt1, pt2, myEndPoint);
      }
      public System.Drawing.PointF getFirstPoint() {
        return myStartPoint;
      }

      public System.Drawing.PointF getLastPoint() {
        return myEndPoint;
      }

      public System.Collections.ICollection intersectWithLine(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint) {
        return Geom.IntersectLines(myStartPoint, myEndPoint, startPoint, endPoint);
      }

      public System.Collections.ICollection getPathItems() {
        Collections.ArrayList res = new Collections.ArrayList();
        // Only the end point is emitted, because the start is the previous segment's last point,
        // as addPoint builds it.
        res.Add(new PathItem(1, myEndPoint));
        return res;
      }

      #endregion

      public string toString() {
        return String.Format("lineTo pt={0}", myEndPoint.ToString());
      }
    }
    /// <summary>
    /// An arc of the ellipse inscribed in myRect, with angles in degrees measured from the positive
    /// x axis.
    /// </summary>
    public class ArcSegment : IPathSegment {
      public System.Drawing.RectangleF myRect;
      public Double myAngleStartDeg, myAngleExtentDeg;
      public ArcSegment(System.Drawing.RectangleF rect, Double angleStartDeg, Double angleExtentDeg) {
        this.myRect = rect;
        this.myAngleStartDeg = angleStartDeg;
        // The extent is clamped to the range -360 to 360, so at most four Bezier pieces are
        // produced; for example, 500 becomes 360.
        this.myAngleExtentDeg = Math.Min(360, Math.Max(-360, angleExtentDeg));
      }
 
      #region ISegment Members

      public bool belongsToLine(System.Drawing.PointF pt1, System.Drawing.PointF pt2) {
        // An arc never counts as lying on a line.
        return false;
      }

      public System.Collections.ICollection getPathItems() {
        Collections.ArrayList res = new Collections.ArrayList();

        Single w2 = myRect.Width / 2;
        Single h2 = myRect.Height / 2;
        Single cx = myRect.Left + w2;
        Single cy = myRect.Top + h2;

        // The arc is cut into pieces of at most 90 degrees. An extent of 200 gives ceil(200/90) =
        // 3 pieces of 66.67 degrees each. An extent of 0 gives no pieces and an empty result.
        Int32 numsegments = ((Int32)Math.Ceiling(Math.Abs(myAngleExtentDeg)/90));
        Double angle = toRadians(myAngleStartDeg);
        for(Int32 i=0;i< numsegments; i++) {
          Single increment = (Single)toRadians(myAngleExtentDeg/numsegments);
          Single cos = (Single)Math.Cos(angle);
          Single sin = (Single)Math.Sin(angle);
          Single bt = (Single)btan(increment);
          // p1 is the first control point. It is reached from the piece's start along the tangent
          // by bt, and scaled by the half-width and half-height so it follows the ellipse.
          System.Drawing.PointF p1 = new System.Drawing.PointF(
            cx + (cos - bt * sin) * w2,
            cy + (sin + bt * cos) * h2);
          angle += increment;
          cos = (Single)Math.Cos(angle);
          sin = (Single)Math.Sin(angle);
          // After the angle advances, p2 is the second control point, set back from the piece's
          // end along the tangent, and p3 is the end point itself. The start point is not emitted
          // because it is the end of the previous piece or segment.
          System.Drawing.PointF p2 = new System.Drawing.PointF(
            cx + (cos + bt * sin) * w2,
            cy + (sin - bt * cos) * h2);
          System.Drawing.PointF p3 = new System.Drawing.PointF(
            cx + (cos) * w2,
            cy + (sin) * h2);
          res.Add(new PathItem(3, p1, p2, p3));
        }

        return res;
      }

      public System.Drawing.PointF getFirstPoint() {
        Single w2 = myRect.Width / 2;
        Single h2 = myRect.Height / 2;
        Single cx = myRect.Left + w2;
        Single cy = myRect.Top + h2;
        Single angle = (Single)toRadians(myAngleStartDeg);
        return new System.Drawing.PointF(
          cx + ((Single)Math.Cos(angle)) * w2,
          cy + ((Single)Math.Sin(angle)) * h2);
      }

      public System.Drawing.PointF getLastPoint() {
        Single w2 = myRect.Width / 2;
        Single h2 = myRect.Height / 2;
        Single cx = myRect.Left + w2;
        Single cy = myRect.Top + h2;
        Single angle = (Single)toRadians(myAngleStartDeg + myAngleExtentDeg);
        return new System.Drawing.PointF(
          cx + ((Single)Math.Cos(angle)) * w2,
          cy + ((Single)Math.Sin(angle)) * h2);
      }

      public System.Collections.ICollection intersectWithLine(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint) {
        return Geom.IntersectLineArc(startPoint, endPoint, myRect, myAngleStartDeg, myAngleExtentDeg);
      }

      private static Double toRadians(Double angle) {
        return angle / 180 * Math.PI;
      }
  
      /// <summary>
      /// Returns 4/3 times the tangent of a quarter of the increment, the usual control-point
      /// distance for a cubic Bezier that approximates a unit circular arc. The division here is
      /// one halving, and the sin/(1+cos) half-angle identity is the second. For 90 degrees the
      /// result is about 0.5523.
      /// </summary>
      private static Double btan(Double increment) {
        increment /= 2;
        return ((4.0 / 3.0) * Math.Sin(increment) / (1 + Math.Cos(increment)));
      }

      #endregion

      public string toString() {
        return String.Format("arc {0}, angleStart={1}, angleExtent={2}", myRect.ToString(), myAngleStartDeg, myAngleExtentDeg);
      }
    }

    public PathContainer() {
      this.myPathSegments = new Collections.ArrayList();
    }

    public void addPoints(System.Drawing.PointF[] points) {
      for (Int32 i=0; i<points.Length; i++) 
        addPoint(points[i]);
    }

    public void addPoint(Single x, Single y) {
      addPoint(new System.Drawing.PointF(x,y));
    }

    /// <summary>
    /// The first point opens the path, and every later point adds a line from the current last
    /// point, so a repeated point adds a zero-length line.
    /// </summary>
    public void addPoint(System.Drawing.PointF pt) {
      if (myPathSegments.Count == 0) {
        myPathSegments.Add(new FirstPointSegment(pt));
      }
      else {
        System.Drawing.PointF lastpt = ((IPathSegment)myPathSegments[myPathSegments.Count-1]).getLastPoint();
        myPathSegments.Add(new LineSegment(lastpt, pt));
      }
    }

    public void addArc(System.Drawing.RectangleF arcRect, Double arcAngleStart, Double arcAngleExtent) {
      IPathSegment arc = new ArcSegment(arcRect, arcAngleStart, arcAngleExtent);
      // An empty path starts at the arc's own first point, so the check below compares that point
      // with itself and adds no line.
      if (myPathSegments.Count == 0) {
        myPathSegments.Add(new FirstPointSegment(arc.getFirstPoint()));
      }

      // When the path ends elsewhere, a straight line to the arc's start keeps the path connected.
      // getPathItems relies on this, since arcs emit no start point.
      if (!Geom.coincidentPoints(arc.getFirstPoint(),
          ((IPathSegment)myPathSegments[myPathSegments.Count-1]).getLastPoint())) {
        addPoint(arc.getFirstPoint());
      }
      
      myPathSegments.Add(arc);
    }

    public void addArc(Single arcRectX, Single arcRectY, Single arcRectWidth, Single arcRectHeight, Double arcAngleStart, Double arcAngleExtent) {
      addArc(new System.Drawing.RectangleF(arcRectX, arcRectY, arcRectWidth, arcRectHeight), arcAngleStart, arcAngleExtent);
    }

    public void clear() {
      myPathSegments.Clear();
    }

    public System.Collections.ICollection getPathSegments() {
      // A new list is returned, so callers can reorder or clear it without affecting this
      // container, though the segments themselves are shared.
      return new System.Collections.ArrayList(myPathSegments);
    }

    public Drawing2D.GraphicsPath toGraphicsPath() {
      Drawing2D.GraphicsPath gp = new Drawing2D.GraphicsPath();
      gp.StartFigure();

      // A FirstPointSegment adds nothing here. Within one figure, GDI+ joins each added line or
      // arc to the previous end, and CloseFigure adds the edge back to the figure's start. An
      // empty container, or one holding only a start point, gives an empty path.
      for (Int32 i=0;i<myPathSegments.Count;i++) {
        if (myPathSegments[i] is FirstPointSegment) {
          continue;
        }
        if (myPathSegments[i] is LineSegment) {
          LineSegment seg = (LineSegment)myPathSegments[i];
          gp.AddLine(seg.myStartPoint, seg.myEndPoint);
        }
        else if (myPathSegments[i] is ArcSegment) {
          ArcSegment seg = (ArcSegment)myPathSegments[i];
          gp.AddArc(seg.myRect, (Single)seg.myAngleStartDeg, (Single)seg.myAngleExtentDeg);
        }
      }

      gp.CloseFigure();
      return gp;
    }

    /// <summary>
    /// Takes a collection of IPathSegment. When the first segment's start and the last segment's
    /// end don't coincide, it returns a new list with a closing LineSegment appended. Otherwise it
    /// returns the given collection itself, as it also does when that collection is empty.
    /// </summary>
    public static Collections.ICollection getClosedPath(Collections.ICollection segments) {
      if (segments.Count == 0)
        return segments;
      Collections.ArrayList res = new Collections.ArrayList(segments);
      System.Drawing.PointF firstpt = ((IPathSegment)res[0]).getFirstPoint();
      System.Drawing.PointF lastpt = ((IPathSegment)res[res.Count-1]).getLastPoint();
      if (!Geom.coincidentPoints(firstpt, lastpt)) {
        res.Add(new LineSegment(lastpt, firstpt));
        return res;
      }
      return segments;
    }

    public String toString() {
      // Segment descriptions are joined by newlines, with none after the last one.
      String res = String.Format("{0} segments\n", myPathSegments.Count);
      for (Int32 i=0;i<myPathSegments.Count;i++) {
        res += ((IPathSegment)myPathSegments[i]).toString();
        if (i<myPathSegments.Count-1)
          res += "\n";
      }
      return res;
    }

    private Collections.ArrayList myPathSegments;
	}
}
