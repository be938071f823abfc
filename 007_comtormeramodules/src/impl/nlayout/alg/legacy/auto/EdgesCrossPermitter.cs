/*
 * Decides whether two layered edges may cross, judging only from the injection points already
 * assigned to their ends. The Line overload unwraps the edges carried by two lines. The static
 * overload sorts the pair by the levels of their end vertices into a self-loop, same-level or
 * level-spanning case and hands it to one geometric check. Each check compares the coordinates the
 * two edges have where they meet and returns true when that order puts their paths across one
 * another. Level combinations that fit no case return false.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	sealed class EdgesCrossPermitter : CrossPermitter
	{                                           
		// CrossPermitter impl
		//
		public bool permitCrossing(Line l1, Line l2)
		{
			EdgeL edge1;
			EdgeL edge2;
			// Each line's attached object is expected to be an EdgeL; any other type makes the
			// cast throw.
			edge1 = (EdgeL)l1.@Object;
			edge2 = (EdgeL)l2.@Object;
			return permitCrossing(edge1, edge2);
		}

		// Utilities
		//
		public static bool permitCrossing(EdgeL edge1, EdgeL edge2)
		{
			// An edge whose ends share a level is treated as horizontal, others as vertical, and a
			// pair is compared only where the two meet on a common level. Example: a horizontal on
			// level 2 and a vertical from level 2 to 3 take the horizontal/vertical check with
			// srcFlag true.
			VertexL v1 = edge1.vertex1;
			VertexL v2 = edge1.vertex2;
			VertexL v3 = edge2.vertex1;
			VertexL v4 = edge2.vertex2;
			int lev1 = v1.level;
			int lev2 = v2.level;
			int lev3 = v3.level;
			int lev4 = v4.level;
			// Self-loops are tested first, so a loop paired with anything goes to the box test
			// whatever the levels.
			if (v1 == v2)
			{
				return checkWithSelfConnect(edge1, edge2);
			}
			else if (v3 == v4)
			{
				return checkWithSelfConnect(edge2, edge1);
			}
			else if (lev1 == lev2)
			{
				// Two horizontals can meet only on the same level; otherwise the && yields false.
				if (lev3 == lev4)
				{
					// Horizontal with Horizontal
					return lev1 == lev3 && checkHorizontalWithHorizontal(edge1, edge2);
				}
				else if (lev3 == lev1)
				{
					// Horizontal and Vertical, their top-left points are at the same level
					return checkHorizontalWithVertical(edge1, edge2, true);
				}
				else
				{
					// Horizontal and Vertical, their bottom-right points are at the same level
					return lev4 == lev1 && checkHorizontalWithVertical(edge1, edge2, false);
				}
			}
			else if (lev3 == lev4)
			{
				// Vertical and Horizontal, their top-left points are at the same level
				if (lev1 == lev3)
				{
					return checkHorizontalWithVertical(edge2, edge1, true);
				}
				// Vertical and Horizontal, their bottom-right points are at the same level
				else
				{
					return lev2 == lev3 && checkHorizontalWithVertical(edge2, edge1, false);
				}
			}
			else if (lev1 == lev3 && lev2 == lev4)
			{
				// Vertical with Vertical, their top-left points are at the same level
				return checkVerticalWithVertical(edge1, edge2, true);
			}
			else if (lev1 == lev4 && lev2 == lev3)
			{
				// Vertical with Vertical, their bottom-right points are at the same level
				return checkVerticalWithVertical(edge1, edge2, false);
			}
			// Only two non-loop edges that both span levels, but not the same pair of levels,
			// reach here.
			return false;
		}

		/// <summary>
		/// The box spanned by the self-loop's two injection points stands for the loop, and the
		/// other edge crosses it when exactly one of its injection points lies inside. Example: box
		/// (0,0)-(10,10) and other edge (5,5)-(20,5) give inside/outside, so true; both inside or
		/// both outside give false.
		/// </summary>
		private static bool checkWithSelfConnect(EdgeL self,EdgeL another)
		{
			int selfS_x = self.SrcInjectionX;
			int selfS_y = self.SrcInjectionY;
			int selfD_x = self.DstInjectionX;
			int selfD_y = self.DstInjectionY;
			
			int anotherS_x = another.SrcInjectionX;
			int anotherS_y = another.SrcInjectionY;
			int anotherD_x = another.DstInjectionX;
			int anotherD_y = another.DstInjectionY;
			
			bool isSrcInConner = isInConner(anotherS_x,anotherS_y,
				selfS_x,selfS_y,
				selfD_x,selfD_y);
			
			bool isDstInConner = isInConner(anotherD_x,anotherD_y,
				selfS_x,selfS_y,
				selfD_x,selfD_y);
			
			if (isSrcInConner != isDstInConner)
			{
				return true;
			}
			else
			{
				return false;
			}			
		}

		
		private static bool isInConner(int x,int y,
		                               int self1x,int self1y,
		                               int self2x,int self2y)
		{
			// Inclusive box test; the corners may come in either order, hence Min and Max.
			if (Math.Min(self1x,self2x)<=x && x<=Math.Max(self1x,self2x) &&
			    Math.Min(self1y,self2y)<=y && y<=Math.Max(self1y,self2y))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Both edges span the same two levels, and srcFlag says which end of edge2 lies on edge1's
		/// source level. They cross when their x order at one level is reversed or tied at the
		/// other. Example: edge1 x 10 to 30 and edge2 x 20 to 25 give 10 &lt; 20 and 30 &gt;= 25,
		/// so true.
		/// </summary>
		private static bool checkVerticalWithVertical(
			EdgeL edge1,
			EdgeL edge2,
			bool srcFlag)
		{
			int v1_1 = edge1.SrcInjectionX;
			int v1_2 = edge1.DstInjectionX;
			int v2_1 = edge2.getInjectionX(srcFlag);
			int v2_2 = edge2.getInjectionX(! srcFlag);
			// A tie at the first level falls to the else branch, so it counts as a crossing only
			// when edge1 is not right of edge2 at the second level.
			if (v1_1 < v2_1)
			{
				return v1_2 >= v2_2;
			}
			else
			{
				return v1_2 <= v2_2;
			}
		}

		/// <summary>
		/// hor lies on one level, and srcFlag picks the end of vert on that level. A crossing is
		/// possible only when vert's other end has the larger y and hor uses BOTTOM_ONLY_USE, or
		/// the smaller y and hor uses TOP_ONLY_USE.
		/// </summary>
		private static bool checkHorizontalWithVertical(
			EdgeL hor,
			EdgeL vert,
			bool srcFlag)
		{
			int vert_hy1 = vert.getInjectionY(srcFlag);
			int vert_hy2 = vert.getInjectionY(! srcFlag);
			if (vert_hy2 > vert_hy1 && hor.way == EdgeBase.BOTTOM_ONLY_USE ||
				vert_hy2 < vert_hy1 && hor.way == EdgeBase.TOP_ONLY_USE)
			{
				int hor_x1 = hor.SrcInjectionX;
				int hor_x2 = hor.DstInjectionX;
				int hor_vx1 = Math.Min(hor_x1, hor_x2);
				int hor_vx2 = Math.Max(hor_x1, hor_x2);
				int vert_vx = vert.getInjectionX(srcFlag);
				// Strict test: with hor spanning x 10 to 50, a vertical at x 30 crosses and one at
				// x 10 does not.
				if (hor_vx1 < vert_vx && vert_vx < hor_vx2)
				{ // They cross
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds which ends share an x and dispatches on both, one or none. hv1_x1 == hv2_x2
		/// together with hv1_x2 == hv2_x1 means the edges join the same points in opposite
		/// directions, so srcFlag false aligns edge2's destination with edge1's source.
		/// </summary>
		private static bool checkHorizontalWithHorizontal(EdgeL edge1, EdgeL edge2)
		{
			int hv1_x1 = edge1.SrcInjectionX;
			int hv1_x2 = edge1.DstInjectionX;
			int hv2_x1 = edge2.SrcInjectionX;
			int hv2_x2 = edge2.DstInjectionX;
			if (hv1_x1 == hv2_x1)
			{
				if (hv1_x2 == hv2_x2)
				{
					return checkHorizontalsWithTwoCommonSides(
						edge1, edge2, true);
				}
				else
				{
					return checkHorizontalsWithOneCommonSide(
						edge1, true, edge2, true);
				}
			}
			else if (hv1_x1 == hv2_x2)
			{
				if (hv1_x2 == hv2_x1)
				{
					return checkHorizontalsWithTwoCommonSides(
						edge1, edge2, false);
				}
				else
				{
					return checkHorizontalsWithOneCommonSide(
						edge1, true, edge2, false);
				}
			}
			else if (hv1_x2 == hv2_x1)
			{
				return checkHorizontalsWithOneCommonSide(
					edge1, false, edge2, true);
			}
			else if (hv1_x2 == hv2_x2)
			{
				return checkHorizontalsWithOneCommonSide(
					edge1, false, edge2, false);
			}
			else
			{
				return checkHorizontalsWithNoCommonSides(
					edge1, edge2);
			}
		}

		/// <summary>
		/// Both edges join the same two x positions; they cross when their y order at one end is
		/// reversed or tied at the other, as in checkVerticalWithVertical.
		/// </summary>
		private static bool checkHorizontalsWithTwoCommonSides(
			EdgeL edge1,
			EdgeL edge2,
			bool srcFlag)
		{
			int h1_y1 = edge1.SrcInjectionY;
			int h1_y2 = edge1.DstInjectionY;
			int h2_y1 = edge2.getInjectionY(srcFlag);
			int h2_y2 = edge2.getInjectionY(! srcFlag);
			if (h1_y1 < h2_y1)
			{
				return h1_y2 >= h2_y2;
			}
			else
			{
				return h1_y2 <= h2_y2;
			}
		}

		/// <summary>
		/// Only one end's x is shared, and the flags say which end of each edge it is. Edges routed
		/// on different ways never cross. On the same way, when edge1's shared-end y is smaller
		/// under TOP_ONLY_USE or larger under BOTTOM_ONLY_USE, they cross if edge1 spans less x;
		/// otherwise they cross if it spans more. Example: TOP_ONLY_USE, y 5 against 8, spans 10
		/// against 20 gives true. Equal spans give false.
		/// </summary>
		private static bool checkHorizontalsWithOneCommonSide(
			EdgeL edge1, bool srcFlag1,
			EdgeL edge2, bool srcFlag2)
		{
			int h1_way = edge1.way;
			int h2_way = edge2.way;
			if (h1_way != h2_way)
			{
				return false;
			}
			int h1_y0 = edge1.getInjectionY(srcFlag1);
			int h2_y0 = edge2.getInjectionY(srcFlag2);
			int h1_x0 = edge1.getInjectionX(srcFlag1);
			int h1_x1 = edge1.getInjectionX(! srcFlag1);
			int h2_x0 = edge2.getInjectionX(srcFlag2);
			int h2_x1 = edge2.getInjectionX(! srcFlag2);
			if (h1_way == EdgeBase.TOP_ONLY_USE && h1_y0 < h2_y0 ||
				h1_way == EdgeBase.BOTTOM_ONLY_USE && h1_y0 > h2_y0)
			{
				return Math.Abs(h1_x0 - h1_x1) < Math.Abs(h2_x0 - h2_x1);
			}
			else
			{
				return Math.Abs(h1_x0 - h1_x1) > Math.Abs(h2_x0 - h2_x1);
			}
		}

		/// <summary>
		/// With no shared x, same-way edges cross only when their x intervals interleave, not when
		/// one nests inside the other or they lie apart. Example: [0,10] with [5,15] gives true,
		/// [0,10] with [2,8] gives false, and [5,15] with [0,10] gives true through the else
		/// branch.
		/// </summary>
		private static bool checkHorizontalsWithNoCommonSides(
			EdgeL edge1, EdgeL edge2)
		{
			int h1_way = edge1.way;
			int h2_way = edge2.way;
			if (h1_way != h2_way)
			{
				return false;
			}
			int h1_x1 = edge1.SrcInjectionX;
			int h1_x2 = edge1.DstInjectionX;
			int h2_x1 = edge2.SrcInjectionX;
			int h2_x2 = edge2.DstInjectionX;
			int h1_vx1 = Math.Min(h1_x1, h1_x2);
			int h1_vx2 = Math.Max(h1_x1, h1_x2);
			int h2_vx1 = Math.Min(h2_x1, h2_x2);
			int h2_vx2 = Math.Max(h2_x1, h2_x2);
			if (h1_vx1 < h2_vx1 && h2_vx1 < h1_vx2)
			{
				return h2_vx2 > h1_vx2;
			}
			else
			{
				return h1_vx1 < h2_vx2 && h2_vx2 < h1_vx2 && h2_vx1 < h1_vx1;
			}
		}
	}
}
