/*
 * Places vertices that have no links, working against a RightBound that tracks the area already
 * used. Every lonely vertex is added to that bound, and to the lines manager when one is given, so
 * each later vertex avoids those before it. A full layout places each lonely vertex afresh. The
 * incremental entry leaves unselected vertices where they are unless the lines manager rejects
 * them, and then only shifts them right.
 */
using System;
using Rectangle = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Rectangle;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public sealed class LonelyVerticesLayouter
	{
		public LonelyVerticesLayouter(Optioner optioner)
		{
			myOptioner = optioner;
			// The vertical distance between candidate rows tried by place.
			step = myOptioner.rightBoundStep;
			if (myOptioner.pagingFlag)
				myPaging = new Paging(myOptioner);
		}
		
		public void  layoutLonelyVertices(System.Collections.ArrayList verticesArray, RightBound startX)
		{
			myVerticesArray = verticesArray;
			myStartX = startX;
			myLinesManager = null;
			doLayout(false);
		}

		public void  layoutLonelyVerticesForIncremental(System.Collections.ArrayList verticesArray, RightBound startX, com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager linesManager)
		{
			myVerticesArray = verticesArray;
			myStartX = startX;
			myLinesManager = linesManager;
			doLayout(true);
		}
		
		private void  doLayout(bool forIncremental)
		{
			for (int i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL v = (VertexL) myVerticesArray[i];
				if (v.myNumberOfLinks == 0)
				{
					if (forIncremental && !v.Selected)
					{
						if (!myLinesManager.isCorrect(v))
						{
							// An unselected vertex only moves right, and only when the bound
							// reports a positive shift.
							int dx = myStartX.calculateShift(v);
							if (dx > 0)
							{
								int newX = v.Left + dx;
								if (myOptioner.pagingFlag)
								{
									// The pager may pull the vertex back left by at most
									// nComponentsSpace - nMinComponentsSpace (20 - 10 = 10 with
									// defaults), never past startX.
									int minBound = System.Math.Max(myOptioner.startX, newX - myOptioner.nComponentsSpace + myOptioner.nMinComponentsSpace);
									newX = myPaging.paginate(newX, v.Width, minBound, System.Int32.MaxValue, false);
								}
								v.X = newX;
							}
						}
					}
					else
					{
						// The extent is read again for each vertex because adding earlier vertices
						// grows the bound.
						right = myStartX.getMaxX(0, System.Int32.MaxValue);
						bottom = System.Math.Max(myStartX.Bottom, myOptioner.startY);
						place(v);
					}
					myStartX.add(v);
					if (myLinesManager != null)
						myLinesManager.add(v);
				}
			}
		}
		
		/// <summary>
		/// Tries rows from startY down to bottom + step. Each row takes the leftmost x clear of the
		/// bound, and the first row where the vertex plus component space fits inside right and
		/// bottom is used at once. Otherwise the best row keeps overflow smallest along the longer
		/// side: when right 500 exceeds bottom 300, the right overflow dxR is compared. Because
		/// bottom is at least startY, at least one row is tried, so bestX and bestY are always set.
		/// </summary>
		private void  place(VertexL v)
		{
			int vHeight = v.Height;
			int vWidth = v.Width;
			int bestX = System.Int32.MinValue;
			int bestY = System.Int32.MinValue;
			int bestScore = System.Int32.MaxValue;
			for (int y = myOptioner.startY; y < bottom + step; y += step)
			{
				if (myOptioner.pagingFlag)
					y = myPaging.paginate(y, vHeight, y, System.Int32.MaxValue, true);
				v.Y = y;
				v.X = 0;
				int cornerX = myStartX.calculateShift(v);
				if (myOptioner.pagingFlag)
				{
					int minBound = System.Math.Max(myOptioner.startX, cornerX - myOptioner.nComponentsSpace + myOptioner.nMinComponentsSpace);
					cornerX = myPaging.paginate(cornerX, vWidth, minBound, System.Int32.MaxValue, false);
				}
				int dxR = cornerX + vWidth + myOptioner.nComponentsSpace - right;
				int dyB = y + vHeight + myOptioner.nComponentsSpace - bottom;
				if (dxR < 0 && dyB < 0)
				{
                    // If lonely vertex be placed inside the area, then remove 
                    // of this vertex to right, not down.
					v.X = cornerX;
					return ;
				}
				
				if (right > bottom)
				{
					if (bestScore > dxR)
					{
						bestScore = dxR;
						bestX = cornerX;
						bestY = y;
					}
				}
				else
				{
					if (bestScore > dyB)
					{
						bestScore = dyB;
						bestX = cornerX;
						bestY = y;
					}
				}
			}
			v.X = bestX;
			v.Y = bestY;
		}
		
		private Optioner myOptioner;
		private System.Collections.ArrayList myVerticesArray;
		private RightBound myStartX;
		private com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager myLinesManager;
		private Paging myPaging;
		private int right, bottom;
		private int step;
	}
}
