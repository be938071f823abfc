/*
 * Keeps a rightmost-x profile of already placed items, split into horizontal bands of height step
 * taken from Optioner.rightBoundStep. Band i covers y from i*step up to (i+1)*step, and a band
 * that was never touched counts as myStartX. The add methods record vertex boxes, edge polylines
 * and icons as line segments, widened by nComponentsSpace. The calculateShift methods report how
 * far an item must move right to clear that profile. getMaxX caches its last query in lastIndex1,
 * lastIndex2 and lastResult. addLine clears that cache, and shift moves the cached result along
 * with the profile.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class RightBound
	{
		/// <summary>
		/// The y just past the last band created so far.
		/// </summary>
		public int Bottom
		{
			get
			{
				return myElements.Count * step;
			}
			
		}
		public int Left
		{
			get
			{
				return myStartX;
			}
			
		}
		private Optioner myOptioner;
		private int myStartX;
		private int step;
		private int myMaxX;
		
		/// <summary>
		/// Holds one MyInteger per band at index y / step, each holding that band's rightmost x. It
		/// only grows, and new bands start at myStartX.
		/// </summary>
		private System.Collections.ArrayList myElements = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		
		public RightBound(Optioner optioner, int startX)
		{
			myOptioner = optioner;
			myStartX = startX;
			
			step = myOptioner.rightBoundStep;
			myMaxX = myStartX;
			// A lastIndex1 of -1 marks the getMaxX cache as empty.
			lastIndex1 = -1;
		}
		
		/// <summary>
		/// Moves every band, the start, the maximum and any cached result by the same amount, so a
		/// cached getMaxX answer stays valid.
		/// </summary>
		public void  shift(int shiftx)
		{
			for (int i = 0; i < myElements.Count; i++)
			{
				((MyInteger) myElements[i]).valua += shiftx;
			}
			myStartX += shiftx;
			myMaxX += shiftx;
			if (lastIndex1 >= 0)
				lastResult += shiftx;
		}
		
		/// <summary>
		/// The vertex counts as a vertical line at its right edge plus rightExt, spanning its top
		/// and bottom extents.
		/// </summary>
		public void  add(VertexL v)
		{
			// Not the best decision.
			int right = v.Right + v.rightExt;
			int top = v.Top - v.topExt;
			int bottom = v.Bottom + v.bottomExt;
			addLine(right, top, right, bottom);
		}
		
		public void  add(EdgeL e)
		{
			for (int i = 0; i < e.PointCount - 1; i++)
			{
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p = e.getPointAt(i);
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p1 = e.getPointAt(i + 1);
				addLine(p.X, p.Y, p1.X, p1.Y);
			}
		}
		
		public void  add(Icon i)
		{
			int right = i.Right;
			int top = i.Top;
			int bottom = i.Bottom;
			addLine(right, top, right, bottom);
		}
		
		/// <summary>
		/// Negative y values are clamped to 0, and the two y values may come in either order. A
		/// query covering band 0 through the last band returns myMaxX without scanning, and a query
		/// starting past the last band returns myStartX. With step 10, y 25..47 reads bands 2..4.
		/// </summary>
		public int getMaxX(int y1, int y2)
		{
			y1 = System.Math.Max(y1, 0);
			y2 = System.Math.Max(y2, 0);
			
			int top = System.Math.Min(y1, y2);
			int bottom = System.Math.Max(y1, y2);
			int index1 = top / step;
			int index2 = bottom / step;
			if (index1 == 0 && index2 >= myElements.Count - 1)
				return myMaxX;
			if (index1 >= myElements.Count)
				return myStartX;
			
			index2 = System.Math.Min(index2, myElements.Count - 1);
			
			if (lastIndex1 == index1 && lastIndex2 == index2)
				return lastResult;
			// For spans of more than 4 bands that overlap the previous query by more than half,
			// only bands outside the old range are scanned. The overlap is rescanned only if their
			// max is below lastResult, stopping once it is reached, since the overlap can never
			// exceed lastResult.
			if (index2 - index1 > 4 && lastIndex1 >= 0)
			{
				int fromIndex = System.Math.Max(index1, lastIndex1);
				int toIndex = System.Math.Min(index2, lastIndex2);
				if (2 * (toIndex - fromIndex) > index2 - index1)
				{
					int maxx = myStartX;
					for (int i = index1; i < lastIndex1; i++)
					{
						MyInteger mi = (MyInteger) myElements[i];
						maxx = System.Math.Max(maxx, mi.valua);
					}
					for (int i = lastIndex2 + 1; i <= index2; i++)
					{
						MyInteger mi = (MyInteger) myElements[i];
						maxx = System.Math.Max(maxx, mi.valua);
					}
					if (maxx < lastResult)
					{
						for (int i = fromIndex; i <= toIndex; i++)
						{
							MyInteger mi = (MyInteger) myElements[i];
							maxx = System.Math.Max(mi.valua, maxx);
							if (maxx == lastResult)
								break;
						}
					}
					lastIndex1 = index1;
					lastIndex2 = index2;
					lastResult = maxx;
					return maxx;
				}
			}
			
			// Full scan, starting from myStartX so an empty range still yields the start line.
			int maxx2 = myStartX;
			for (int i = index1; i <= index2; i++)
			{
				MyInteger mi = (MyInteger) myElements[i];
				maxx2 = System.Math.Max(maxx2, mi.valua);
			}
			lastIndex1 = index1;
			lastIndex2 = index2;
			lastResult = maxx2;
			return maxx2;
		}
		
		/// <summary>
		/// A positive result is how far the vertex's plain box (without its extents) must move
		/// right. A negative result means there is spare room.
		/// </summary>
		public int calculateShift(VertexL v)
		{
			int top = v.Top;
			int bottom = v.Bottom;
			return getMaxX(top, bottom) - v.Left;
		}
		/// <summary>
		/// Takes the worst shift over all segments. An edge with fewer than two points returns
		/// Int32.MinValue.
		/// </summary>
		public int calculateShift(EdgeL e)
		{
			int res = System.Int32.MinValue;
			for (int i = 0; i < e.PointCount - 1; i++)
			{
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p = e.getPointAt(i);
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p1 = e.getPointAt(i + 1);
				res = System.Math.Max(res, calculateShift(p.X, p.Y, p1.X, p1.Y));
			}
			return res;
		}
		public int calculateShift(Icon i)
		{
			int top = i.Top;
			int bottom = i.Bottom;
			return getMaxX(top, bottom) - i.Left;
		}

		int lastIndex1;
		int lastIndex2;
		int lastResult;

		/// <summary>
		/// After ordering so that y1 is less than y2, each band tests the segment's x at the band
		/// boundary where it is smallest: the bottom boundary when the segment runs left going
		/// down, the top otherwise, never below minx. Example with step 10 and (0,5)-(20,25): bands
		/// 0..2 test x = 0 (clamped from -5), 5 and 15.
		/// </summary>
		private int calculateShift(int x1, int y1, int x2, int y2)
		{
			y1 = System.Math.Max(y1, 0);
			y2 = System.Math.Max(y2, 0);

			int minx = System.Math.Min(x1, x2);
			if (y1 == y2)
			{
				int index = y1 / step;
				
				int con = getConst(index);
				return con - minx;
			}

			if (y1 > y2)
			{
				int tt = y1;
				y1 = y2;
				y2 = tt;
				tt = x1;
				x1 = x2;
				x2 = tt;
			}

			int firstBand = y1 / step;
			int lastBand = y2 / step;
			int res = System.Int32.MinValue;
			for (int i = firstBand; i <= lastBand; i++)
			{
				int yy = x2 < x1 ? (i + 1) * step : i * step;
				// The division is safe because equal y values were handled above.
				int xx = ((yy - y1) * x2 + (y2 - yy) * x1) / (y2 - y1);
				xx = System.Math.Max(xx, minx);

				int con = getConst(i);
				res = System.Math.Max(res, con - xx);
			}
			return res;
		}

		/// <summary>
		/// Clears the getMaxX cache, moves x right by nComponentsSpace, and extends the segment by
		/// that spacing above and below, clamped at y 0. Sloped lines are extended along their own
		/// slope.
		/// </summary>
		private void  addLine(int x1, int y1, int x2, int y2)
		{
			y1 = System.Math.Max(y1, 0);
			y2 = System.Math.Max(y2, 0);
			lastIndex1 = -1;

			x1 += myOptioner.nComponentsSpace;
			x2 += myOptioner.nComponentsSpace;
			int maxx = System.Math.Max(x1, x2);

			if (y1 == y2)
			{
				y1 = System.Math.Max(0, y1 - myOptioner.nComponentsSpace);
				y2 += myOptioner.nComponentsSpace;
				x1 = x2 = System.Math.Max(x1, x2);
			}
			else
			{
				if (y2 < y1)
				{
					int tt = y1;
					y1 = y2;
					y2 = tt;
					tt = x1;
					x1 = x2;
					x2 = tt;
				}
				int newy1 = System.Math.Max(0, y1 - myOptioner.nComponentsSpace);
				int newy2 = y2 + myOptioner.nComponentsSpace;

				int newx1 = ((newy1 - y1) * x2 + (y2 - newy1) * x1) / (y2 - y1);
				int newx2 = ((newy2 - y1) * x2 + (y2 - newy2) * x1) / (y2 - y1);
				x1 = newx1;
				x2 = newx2;
				y1 = newy1;
				y2 = newy2;
			}

			int firstBand = y1 / step;
			int lastBand = y2 / step;
			for (int i = firstBand; i <= lastBand; i++)
			{
				int xx;
				if (x1 != x2)
				{
					// Takes the segment's largest x within the band, at the bottom boundary when x
					// grows going down and at the top otherwise. It is capped at maxx so
					// extrapolation past the ends cannot push the profile beyond the segment.
					int yy = x2 > x1 ? (i + 1) * step : i * step;
					xx = ((yy - y1) * x2 + (y2 - yy) * x1) / (y2 - y1);
					xx = System.Math.Min(xx, maxx);
				}
				else
				{
					xx = x1;
				}
				MyInteger m = getMyInteger(i);
				// Bands only ever move right, and myMaxX tracks the largest value ever stored.
				if (xx > m.valua)
				{
					m.valua = xx;
					myMaxX = System.Math.Max(myMaxX, xx);
				}
			}
		}


		/// <summary>
		/// Appends bands initialised to myStartX until the index exists.
		/// </summary>
		private MyInteger getMyInteger(int index)
		{
			while (index >= myElements.Count)
			{
				myElements.Add(new MyInteger(myStartX));
			}
			return (MyInteger) myElements[index];
		}

		/// <summary>
		/// Reads a band without growing the list. A missing band counts as myStartX.
		/// </summary>
		private int getConst(int index)
		{
			if (index >= myElements.Count)
			{
				return myStartX;
			}
			return ((MyInteger) myElements[index]).valua;
		}
	}
}
