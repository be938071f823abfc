using System;
using System.Collections;
using System.Drawing;
using System.Text;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph.edge;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Math = System.Math;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
	/// <summary>
	/// Codes of the box sides an edge may be attached to.
	/// </summary>
	internal static class AttachSideCodes
	{
		/// <summary>
		/// UNSPECIFIED is compared with the results of BoxInfo.getSidePointBelongs, and the stored
		/// sides are passed to BoxInfo.getSideName, so these codes share one value space with
		/// BoxInfo.
		/// </summary>
		public const sbyte UNSPECIFIED = 77;
		public const sbyte CLOSE_SIDE_HORIZONTAL = 12;
		public const sbyte FAR_SIDE_VERTICAL = 14;
		public const sbyte FAR_SIDE_HORIZONTAL = 16;
		public const sbyte CLOSE_SIDE_VERTICAL = 18;
	}

	/// <summary>
	/// Title: LineDetails.
	/// Description: This class contains calculated details about attach sides and start/end parent boxes.
	/// </summary>
	public class LineDetails
	{
		/// <summary>
		/// Rectangle.Empty means the box is not set yet. Valid stays false until init supplies both
		/// boxes.
		/// </summary>
		protected Rectangle myStartBox = Rectangle.Empty;
		protected Rectangle myEndBox = Rectangle.Empty;
		protected EdgeSegmentLine myGuideLine = null;

        protected sbyte myStartAttachSide = AttachSideCodes.UNSPECIFIED;
        protected sbyte myEndAttachSide = AttachSideCodes.UNSPECIFIED;

        // =========================================================================================================
        #region Accessing
        public virtual sbyte StartAttachSide
		{
            get { return myStartAttachSide; }
        }

        /// <summary>
        /// side (BoxInfo.LEFT, BoxInfo.UP etc) by which edge leaves from end box
        /// </summary>
        public virtual sbyte EndAttachSide
		{
            get { return myEndAttachSide; }
        }

        public virtual Rectangle StartBox
		{
			get { return myStartBox; }
		}
		public virtual Rectangle EndBox
		{
			get { return myEndBox; }
		}

		public virtual bool Valid
		{
			// Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. A zero-size
			// box at (5, 5) therefore still counts as valid.
			get { return ! myStartBox.IsEmpty && ! myEndBox.IsEmpty;}
		}
		#endregion Accessing
		// =========================================================================================================


		#region Management
		public LineDetails()
		{
		    
		}

        /// <summary>
        /// The fields are assigned before the virtual init() runs, because overrides read them.
        /// guideLine must be non-null for the base init(), which reads its points.
        /// </summary>
        public virtual void init(Rectangle startBox, Rectangle endBox, EdgeSegmentLine guideLine)
		{
			myStartBox = startBox;
			myEndBox = endBox;
			myGuideLine = guideLine;
			init();
		}
		/// <summary>
		/// Neither side is left UNSPECIFIED. A side that cannot be determined becomes
		/// CLOSE_SIDE_VERTICAL.
		/// </summary>
		protected virtual void init()
		{
			Point startIntersection = getIntersectionWithBox(true);
			myStartAttachSide = getAttachSide(myStartBox, startIntersection);
			if(myStartAttachSide == AttachSideCodes.UNSPECIFIED)
			{
				myStartAttachSide = AttachSideCodes.CLOSE_SIDE_VERTICAL;
			}

			Point endIntersection = getIntersectionWithBox(false);
			myEndAttachSide = getAttachSide(myEndBox, endIntersection);
			if(myEndAttachSide == AttachSideCodes.UNSPECIFIED)
			{
				myEndAttachSide = AttachSideCodes.CLOSE_SIDE_VERTICAL;
			}
		}

		/// <summary>
		/// calculates intersection point of edge segment <code>myGuideLine</code> with box <code>startAttachCase</code> ? <code>myStartBox</code> : <code>myEndBox</code><p>
		/// </summary>
		/// <returns>calculated intersection point or <b>new</b> {@link Point Point}(0,0) if it's not found.<p>
		/// </returns>
		private Point getIntersectionWithBox(bool startAttachCase)
		{
			Rectangle box = startAttachCase ? myStartBox : myEndBox;
			PlaneLine planeLine = new PlaneLine();
			// To avoid exact hit of the edge in the shape corner (when we should calculate attach side by intersection
			// with the shape, it doesn't matter attach side we getByDescriptor (on box or on the edge after the shape))
			// To do this we should extend the edge a little (to increase chance to get intersection with shape).
			double extendPart = 0.2;
            // The ratios -extendPart and 1 + extendPart put the generatrix points past OutPoint
            // and InPoint, e.g. 20 units beyond each end of a 100-unit segment.
            Point planeLineStart = GraphicalUtil.inPoint(myGuideLine.OutPoint,
                                                                  myGuideLine.InPoint,
                                                                  -extendPart);
            Point planeLineEnd = GraphicalUtil.inPoint(myGuideLine.OutPoint,
                                                               myGuideLine.InPoint,
                                                               1 + extendPart);
			planeLine.setGeneratrixPoints(planeLineStart, planeLineEnd);
			//
			IList intersections = new ArrayList();
			planeLine.getIntersectionsWithRect(box, intersections);
			// No hit returns Point.Empty, which getAttachSide maps to CLOSE_SIDE_VERTICAL. A real
			// hit exactly at (0, 0) is treated the same way.
			if(CollectionUtil.listIsEmpty(intersections))
			{
				return System.Drawing.Point.Empty;
			}
			if(intersections.Count == 1)
			{
				return (Point) intersections[0];
			}

			// Only the first two hits are compared. The one nearer the opposite end of the guide
			// line wins: InPoint for the start box, OutPoint for the end box. On a tie the second
			// hit is taken.
			Point intersection1 = (Point) intersections[0];
			Point intersection2 = (Point) intersections[1];
			Point edgeEnd = startAttachCase ? myGuideLine.InPoint : myGuideLine.OutPoint;
			bool choseFirst = GraphicalUtil.distance(edgeEnd, intersection1) < GraphicalUtil.distance(edgeEnd, intersection2);
			return choseFirst ? intersection1 : intersection2;
		}

		/// <summary>
		/// returns side of the box <code>rect</code> the point <code>point</code> belongs to
		/// </summary>
		/// <param name="point">any point</param>
		/// <param name="rect">any valid box</param>
		/// <returns>
		/// one of the <code>Boxinfo.SIDEs</code> or, possible, <code>Boxinfo.UNSPECIFIED</code> 
		/// </returns>
		private sbyte getAttachSide(Rectangle rect, Point point)
		{
			// An empty box or an empty point, which includes the no-intersection result, falls
			// back to CLOSE_SIDE_VERTICAL.
			if(rect.IsEmpty || point.IsEmpty)
			{
				return AttachSideCodes.CLOSE_SIDE_VERTICAL;
			}
			// Corners are settled before BoxInfo is asked. A corner on rect.Y gives
			// CLOSE_SIDE_HORIZONTAL, and one on rect.Y + Height gives FAR_SIDE_HORIZONTAL.
			if(point.X == rect.X || point.X == (rect.X + rect.Width))
			{
				if(point.Y == rect.Y)
				{
					return AttachSideCodes.CLOSE_SIDE_HORIZONTAL;
				}
				else if(point.Y == (rect.Y + rect.Height))
				{
					return AttachSideCodes.FAR_SIDE_HORIZONTAL;
				}
			}

			sbyte result = BoxInfo.getSidePointBelongs(rect, point);
			if(result != AttachSideCodes.UNSPECIFIED)
			{
				return result;
			}

			// The second attempt uses a tolerance of 4 units, for points that lie a few units off
			// the border.
			int delta = 4;
			result = BoxInfo.getSidePointBelongs(rect, point, delta);
			if(result != AttachSideCodes.UNSPECIFIED)
			{
				return result;
			}

			return AttachSideCodes.CLOSE_SIDE_VERTICAL;
		}
		#endregion Management

		#region Debug
		/// <summary>
		/// Multi-line dump for logging. Side names come from BoxInfo.getSideName.
		/// </summary>
		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
			result.Append("\n\tstart box: ").Append(myStartBox);
			result.Append("\n\tend box: ").Append(myEndBox);
            result.Append("\n\tattach sides (start, end): ").Append(BoxInfo.getSideName(myStartAttachSide));
            result.Append(",  ").Append(BoxInfo.getSideName(myEndAttachSide));
			result.Append("\n\tguideLine: ").Append(myGuideLine).Append("\n");

			return result.ToString();
		}
		#endregion Debug
	}
}
