/*
 * Places the selected top-level vertices one at a time near the user focus point. It searches
 * square rings of growing distance for a position that the LinesManager accepts. The next vertex
 * to place is chosen greedily by earlierThan, which reads the Processed flags set by earlier
 * placements. Inner vertices move by the same offset as their container, and at the end each inner
 * vertex is registered with the LinesManager and marked processed.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service;

namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	internal sealed class VerticesLayouter
	{
		private Optioner myOptioner;
		private LinesManager myLinesManager;
		private VertexL[] myVertices;

		public VerticesLayouter(Optioner optioner, LinesManager linesManager)
		{
			this.myOptioner = optioner;
			this.myLinesManager = linesManager;
		}

		/// <summary>
		/// Builds clickOrder in two passes, count then fill. At each c1, repeated swaps bring the
		/// earliest remaining vertex into slot c1, and that vertex is laid out right away. Later
		/// choices therefore see it as processed.
		/// </summary>
		public void doLayout(VertexL[] vertices, EdgeL[] edges)
		{
			this.myVertices = vertices;
			// {{ find selected vertices
			int selectedCount = 0;
			for (int i = 0; i < myVertices.Length; i++)
			{
				VertexL v = myVertices[i];
				if (v.Selected && v.ContainingNode == null)
					selectedCount++;
			}
			if (selectedCount == 0)
				return;
			// }}
			// {{ click order
			VertexL[] clickOrder = new VertexL[selectedCount];
			int counter = 0;
			for (int i = 0; i < myVertices.Length; i++)
			{
				VertexL v = myVertices[i];
				if (v.Selected && v.ContainingNode == null)
					clickOrder[counter++] = v;
			}
			for (int c1 = 0; c1 < clickOrder.Length; c1++)
			{
				for (int c2 = c1 + 1; c2 < clickOrder.Length; c2++)
				{
					VertexL v1 = clickOrder[c1];
					VertexL v2 = clickOrder[c2];
					if (this.earlierThan(v2, v1))
					{
						clickOrder[c1] = v2;
						clickOrder[c2] = v1;
					}
				}
				VertexL v0 = clickOrder[c1];
				// The old position is kept to compute the offset that layout applies.
				int shiftx = v0.X;
				int shifty = v0.Y;
				this.layout(v0);
				// Marking the vertex after layout lets later placements keep clearance from it and
				// changes earlierThan's counts.
				v0.process();
				shiftx = v0.X - shiftx;
				shifty = v0.Y - shifty;
				// {{ shift inner nodes
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL iv = myVertices[i];
					if (iv.ContainingNode == v0)
						iv.shift(shiftx, shifty);
				}
				// }}
			}
			// }}
			// {{ add to optimizer
			for (int i = 0; i < myVertices.Length; i++)
			{
				// Inner vertices are registered as obstacles and marked processed, even when they
				// are not selected.
				VertexL v = myVertices[i];
				if (v.ContainingNode != null)
				{
					this.myLinesManager.add(v);
					v.process();
				}
			}
			// }}
		}

		/// <summary>
		/// Vertices without links always go last. Otherwise the vertex with more links to
		/// unprocessed vertices goes first, and ties go to the one with more links overall.
		/// Example: with 3 links (2 unprocessed) against 5 links (1 unprocessed), the first vertex
		/// is earlier.
		/// </summary>
		private bool earlierThan(VertexL v1, VertexL v2)
		{
			int nLinks1 = v1.myLinks.Length;
			int nLinks2 = v2.myLinks.Length;
			if (nLinks1 == 0) return false;
			if (nLinks2 == 0) return true;
			{
				Link[] links = v1.myLinks;
				int count1 = 0;
				for (int l = 0; l < links.Length; l++)
				{
					if (!links[l].myVertex.Processed) count1++;
				}
				links = v2.myLinks;
				int count2 = 0;
				for (int l = 0; l < links.Length; l++)
				{
					if (!links[l].myVertex.Processed) count2++;
				}
				if (count1 > count2) return true;
				if (count2 > count1) return false;
			}
			return (nLinks1 > nLinks2);
		}

		private void layout(VertexL v)
		{
			int centerX = myOptioner.userFocusX;
			int centerY = myOptioner.userFocusY;
			int layoutStep = myOptioner.semiautoNodeLayoutStep;
			int userFocusNodeClearance = myOptioner.semiautoNodeLayoutMinLinkedDistance;
			// {{ Add processed linked vertices as rectangles
			Link[] links = v.myLinks;
			// Clearing tempFlag first makes a neighbor reached through several links get only one
			// rectangle.
			for (int l = 0; l < links.Length; l++)
				links[l].myVertex.tempFlag = false;
			for (int l = 0; l < links.Length; l++)
			{
				VertexL v2 = links[l].myVertex;
				if (v2.Processed && !v2.tempFlag)
				{
					// The neighbor's box is grown by the clearance on each side. With clearance 5,
					// a 40×20 vertex at (100,50) becomes a 50×30 box at (95,45).
					Rectangle gv = new Rectangle(
						v2.Left - userFocusNodeClearance,
						v2.Top - userFocusNodeClearance,
						v2.Width + 2 * userFocusNodeClearance,
						v2.Height + 2 * userFocusNodeClearance,
						v2);
					this.myLinesManager.add(gv);
					v2.tempFlag = true;
				}
			}
			// }}
			int maxDist = int.MaxValue;
			int bestResult = int.MaxValue;
			int bestDist = 0;
			int dist = 0;
			// Rings grow by layoutStep, so the step must be positive. After the first feasible
			// ring at distance d, rings up to d + 10·layoutStep are also tried. With step 10 and d
			// = 30 that covers 30 to 120, keeping the lowest cost and, on ties, the nearest ring.
			for (; dist < maxDist; )
			{
				int result = layout(v, centerX, centerY, dist);
				if (result != int.MaxValue)
				{
					if (maxDist == int.MaxValue)
						maxDist = dist + 10 * layoutStep;
					if (result < bestResult)
					{
						bestResult = result;
						bestDist = dist;
					}
				}
				dist += layoutStep;
			}
			// The search leaves v wherever its last ring put it, so the best ring is run again to
			// place it there.
			layout(v, centerX, centerY, bestDist);
			// Registering v makes later vertices avoid it.
			this.myLinesManager.add(v);
			// {{ Remove processed linked vertices as rectangles
			for (int l = 0; l < links.Length; l++)
			{
				VertexL v2 = links[l].myVertex;
				if (v2.Processed && v2.tempFlag)
				{
					// The same box is rebuilt from the neighbor's unchanged geometry so it can be
					// removed again.
					Rectangle gv = new Rectangle(
						v2.Left - userFocusNodeClearance,
						v2.Top - userFocusNodeClearance,
						v2.Width + 2 * userFocusNodeClearance,
						v2.Height + 2 * userFocusNodeClearance,
						v2);
					this.myLinesManager.remove(gv);
					v2.tempFlag = false;
				}
			}
			// }}
		}

		/// <summary>
		/// Walks the square ring of half-size dist around the center: top row, bottom row, left
		/// column, right column, in layoutStep steps, with corners tried twice. At dist 0 every
		/// loop tries the center alone. It returns 0 at the first spot without conflict and leaves
		/// v there. Otherwise it places v at the cheapest spot and returns that cost, or returns
		/// int.MaxValue when no spot is usable.
		/// </summary>
		private int layout(VertexL v, int centerX, int centerY, int dist)
		{
			int layoutStep = myOptioner.semiautoNodeLayoutStep;
			// {{ compute immediate bounds
			int minX = centerX - dist;
			int maxX = centerX + dist;
			int minY = centerY - dist;
			int maxY = centerY + dist;
			// }}
			int placeX = 0, placeY = 0;
			int bestResult = int.MaxValue;
			int x;
			int y;
			y = minY;
			for (x = minX; x <= maxX; x += layoutStep)
			{
				int placeResult = place(v, x, y);
				if (placeResult == 0)
					return 0;
				if (bestResult > placeResult)
				{
					bestResult = placeResult;
					placeX = x;
					placeY = y;
				}
			}
			y = maxY;
			for (x = minX; x <= maxX; x += layoutStep)
			{
				int placeResult = place(v, x, y);
				if (placeResult == 0)
					return 0;
				if (bestResult > placeResult)
				{
					bestResult = placeResult;
					placeX = x;
					placeY = y;
				}
			}
			x = minX;
			for (y = minY; y <= maxY; y += layoutStep)
			{
				int placeResult = place(v, x, y);
				if (placeResult == 0)
					return 0;
				if (bestResult > placeResult)
				{
					bestResult = placeResult;
					placeX = x;
					placeY = y;
				}
			}
			x = maxX;
			for (y = minY; y <= maxY; y += layoutStep)
			{
				int placeResult = place(v, x, y);
				if (placeResult == 0)
					return 0;
				if (bestResult > placeResult)
				{
					bestResult = placeResult;
					placeX = x;
					placeY = y;
				}
			}
			if (bestResult != int.MaxValue)
				place(v, placeX, placeY);
			return bestResult;
		}

		/// <summary>
		/// Centers v on (x,y) and returns its cost. A negative top-left corner, or a conflict with
		/// a Rectangle such as a neighbor's clearance box, returns int.MaxValue. A conflict with a
		/// Line costs 100, with a GRectangle 50, and no conflict costs 0.
		/// </summary>
		private int place(VertexL v, int x, int y)
		{
			// {{ move vertex
			int vx = x - v.Width / 2;
			if (vx < 0) return int.MaxValue;
			int vy = y - v.Height / 2;
			if (vy < 0) return int.MaxValue;
			v.X = vx;
			v.Y = vy;
			// }}
			if (!this.myLinesManager.isCorrect(v))
			{
				Element reason = this.myLinesManager.Reason;
				if (reason is Rectangle)
					return int.MaxValue;
				if (reason is Line)
					return 100;
				if (reason is GRectangle)
					return 50;
			}
			return 0;
		}
	}
}
