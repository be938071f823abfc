/*
 * Builds a three-segment detour for an edge whose two vertex boxes touch face to face and share
 * their leading ordinate, leaving no room for a direct segment. calculateDefaultBodyForShortEdge
 * reads both boxes from the vertex descriptors and gets attach points from
 * OrthogonalEdgeRepresentationUtil. It returns a list of EdgeSegmentLineImpl objects, or null when
 * the geometry doesn't match.
 */
using System;
using System.Collections;
using System.Drawing;

using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
	public class ShortEdgeBody : SimpleEdgeBodyImpl
	{
		/// <summary>
		/// Clearance that puts the detour's middle segment this far below the smaller computed
		/// leading ordinate.
		/// </summary>
		private const int DELTA = 25;
		/// <summary>
		/// Tolerance: sizes, overlaps, gaps and alignment differences up to this value count as
		/// zero.
		/// </summary>
		private const int SHORT_EDGE_LENGTH = 1;

		#region Constructors

		/// <summary>
		/// Basic constructor for ShortEdgeBody.
		/// </summary>
		/// <param name="parentEdge">the parent edge</param>
		/// <param name="bodyStructure">the model structure of the body</param>
		public ShortEdgeBody (Edge parentEdge,ArrayList bodyStructure):base(parentEdge,bodyStructure)
		{
		}

		#endregion

		public virtual ArrayList calculateDefaultBodyForShortEdge(Edge edge)
		{
			int a = SHORT_EDGE_LENGTH;
			Vertex start=(Vertex) edge.getStart(),end=(Vertex) edge.getEnd();

			// Boxes of size 1 or less on either axis are rejected before any overlap is measured.
			if(start.getDescriptor().Width<=a ||
				start.getDescriptor().Height<=a ||
					end.getDescriptor().Width<=a||
				end.getDescriptor().Height<=a)
				return null;

			LineSegment overlapX = new LineSegment();
			LineSegment.getIntersectionTo(start.getDescriptor().X,
				start.getDescriptor().X + start.getDescriptor().Width,
				end.getDescriptor().X,
				end.getDescriptor().X + end.getDescriptor().Width,
				overlapX);

			LineSegment overlapY = new LineSegment();
			LineSegment.getIntersectionTo(start.getDescriptor().Y,
				start.getDescriptor().Y + start.getDescriptor().Height,
				end.getDescriptor().Y,
				end.getDescriptor().Y + end.getDescriptor().Height,
				overlapY);

			// An overlap of 1 or less counts as none, so boxes that only share a border line are
			// not treated as overlapping.
			bool lNoXOverlap = overlapX==null || overlapX.Length<=a;
			bool lNoYOverlap =  overlapY==null||overlapY.Length<=a;

			// the XOR - there should be exactly one overlapping
			if(!(lNoXOverlap ^ lNoYOverlap))
				return null;

			// With no Y overlap the boxes are stacked, and the flag tells whether start is the
			// upper box; otherwise it tells whether start is the left box.
			bool lIsHorizontal= lNoYOverlap;
			// true segment is upper (left) point
			bool lSegmentIsUpperPoint= lIsHorizontal ?
				start.getDescriptor().Y < end.getDescriptor().Y :
					start.getDescriptor().X < end.getDescriptor().X;

			int lOtherOrdinate;
			int lFixedOrdinate;

			bool lIsMovableA = !lSegmentIsUpperPoint;

			int offset = 6;

			sbyte direction;

			int currentOrdinate;
			int requiredOrdinate;

			if(lIsHorizontal)
			{
				direction = 18;
				currentOrdinate=start.getDescriptor().X;
				requiredOrdinate=end.getDescriptor().X;

				if(lSegmentIsUpperPoint)
				{
					lOtherOrdinate = start.getDescriptor().Y + start.getDescriptor().Height;
					lFixedOrdinate = end.getDescriptor().Y;
				}
					else
				{
					lOtherOrdinate = start.getDescriptor().Y;
					lFixedOrdinate = end.getDescriptor().Y + end.getDescriptor().Height;
				}
			}
				else
			{
				direction = 12;
				currentOrdinate=start.getDescriptor().Y;
				requiredOrdinate=end.getDescriptor().Y;
				if(lSegmentIsUpperPoint)
				{
					lOtherOrdinate = start.getDescriptor().X + start.getDescriptor().Width;
					lFixedOrdinate = end.getDescriptor().X;
				}
				else
				{
					lOtherOrdinate = start.getDescriptor().X;
					lFixedOrdinate = end.getDescriptor().X + end.getDescriptor().Width;
				}
			}

			// Example: start at X=100 with bottom 50 and end at X=101 with top 51 passes, since
			// both differences are 1; end at X=103 returns null.
			if(Math.Abs(currentOrdinate-requiredOrdinate)>SHORT_EDGE_LENGTH ||
				Math.Abs(lOtherOrdinate-lFixedOrdinate)>SHORT_EDGE_LENGTH) return null;

			ArrayList lCalculatedBody = new ArrayList(3);

			Point lPoint;

			lPoint = OrthogonalEdgeRepresentationUtil.getNextFreeAttachPoint((Vertex) edge.getStart(),Rectangle.Empty, lOtherOrdinate, direction, offset,lIsMovableA);
			Point lPoint2 = OrthogonalEdgeRepresentationUtil.getNextFreeAttachPoint((Vertex) edge.getEnd(),Rectangle.Empty, lFixedOrdinate, direction,offset,!lIsMovableA);

			int borderOffset = DELTA;

			// Each leading ordinate is reduced by its attach point's distance from the facing
			// side, then DELTA is taken off the smaller; with both distances 0 and ordinates 100
			// and 101, lBorder is 75.
			int lBorder = Math.Min(currentOrdinate-Math.Abs(lOtherOrdinate - BoxInfo.getPointCoordinate(lPoint,!lIsHorizontal)),requiredOrdinate-Math. Abs(lFixedOrdinate - BoxInfo.getPointCoordinate(lPoint2,!lIsHorizontal))) - borderOffset;


			Point lPoint3=lIsHorizontal ? new Point(lBorder,lPoint.Y) : new Point(lPoint.X,lBorder);

			Point lPoint4=lIsHorizontal ? new Point(lBorder,lPoint2.Y) : new Point(lPoint2.X,lBorder);

			// The route goes from the start attach point out to lBorder, along lBorder, then back
			// in to the end attach point.
			lCalculatedBody.Add(new EdgeSegmentLineImpl(lPoint,lPoint3));

			lCalculatedBody.Add(new EdgeSegmentLineImpl(lPoint3,lPoint4));

			lCalculatedBody.Add(new EdgeSegmentLineImpl(lPoint4,lPoint2));

			return lCalculatedBody;
		}
	}
}
