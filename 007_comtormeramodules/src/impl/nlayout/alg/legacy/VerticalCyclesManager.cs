/*
 * Breaks cycles of vertical edges by putting vertices in one linear order and clearing the
 * vertical flag on vertical edges whose vertex1 comes after vertex2. Vertices with no remaining
 * outgoing vertical links are peeled off toward the low end, and those with no incoming ones
 * toward the high end. The rest are inserted greedily in the middle. The cleared edges are kept so
 * that restoreVerticalCycles can set them vertical again, so calls must come in that order.
 */
using System;
using System.Collections;

using com.tormera.modules.impl.nlayout.alg.legacy;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class VerticalCyclesManager
	{
		private VertexL[] myVertices;
		private EdgeL[] myEdges;
		private ArrayList myReversed;

		/// <summary>
		/// Uses tempFlag to mark a vertex as placed and tempInt to hold its slot in sorted.
		/// </summary>
		public virtual void removeVerticalCycles(VertexL[] vertices, EdgeL[] edges)
		{
			this.myVertices = vertices;
			this.myEdges = edges;
			VertexL[] sorted = new VertexL[myVertices.Length];
			int loPos = 0;
			// sorted fills from both ends: loPos counts upward and hiPos counts downward.
			int hiPos = sorted.Length;

			int i;

			for (i = 0; i < myVertices.Length; i++)
			{
				myVertices[i].tempFlag = false;
			}
			for (bool atLeastOnceSet = true; atLeastOnceSet; )
			{
				atLeastOnceSet = false;
				for (i = 0; i < myVertices.Length; i++)
				{
					// Once every vertex has been peeled, no vertical cycle remains and the method
					// returns without changing any edge.
					if (loPos == hiPos) return;
					VertexL v = myVertices[i];
					if (v.tempFlag) continue;
					bool hasDirectedOut = false;
					bool hasDirectedIn = false;
					for (int l = 0; l < v.myLinks.Length; l++)
					{
						Link link = v.myLinks[l];
						if (!link.myEdge.isVertical()) continue;
						if (link.myVertex.tempFlag) continue;
						if (link.myVertex == v) continue;
						// A positive iDirected counts as incoming, and any other value counts as
						// outgoing.
						if (link.iDirected > 0) hasDirectedIn = true;
						else hasDirectedOut = true;
						if (hasDirectedIn && hasDirectedOut)
							break;
					}
					// A vertex with neither kind of link left goes to the low end.
					if (!hasDirectedOut)
					{
						sorted[loPos] = v;
						v.tempFlag = true;
						v.tempInt = loPos;
						loPos++;
						atLeastOnceSet = true;
					}
					else if (!hasDirectedIn)
					{
						sorted[--hiPos] = v;
						v.tempFlag = true;
						v.tempInt = hiPos;
						atLeastOnceSet = true;
					}
				} // for i
			} // for atLeastOnceSet
			if (loPos == hiPos) return;
			// The vertices left over all sit on cycles. They are inserted one by one into the
			// block starting at loPos, and topPos counts how many are there.
			int topPos = 0;
			for (i = 0; i < myVertices.Length; i++)
			{
				VertexL v = myVertices[i];
				if (v.tempFlag) continue;
				if (topPos == 0)
				{
					sorted[loPos] = v;
					v.tempFlag = true;
					v.tempInt = loPos;
					topPos++;
					continue;
				}
				int minDissolutions = Int32.MaxValue;
				int minDissolutionsPos = -1;
				// Tries each slot p and counts links to middle-block vertices that would point the
				// wrong way: an incoming link from before p, or an outgoing link to p or later.
				for (int p = loPos; p <= loPos + topPos; p++)
				{
					int dissolutions = 0;
					for (int l = 0; l < v.myLinks.Length; l++)
					{
						Link link = v.myLinks[l];
						if (!link.myEdge.isVertical()) continue;
						if (link.myVertex == v) continue;
						if (!link.myVertex.tempFlag) continue;
						int v2pos = link.myVertex.tempInt;
						if (!(loPos <= v2pos && v2pos < hiPos)) continue;
						if ((link.iDirected > 0) != (v2pos < p)) continue;
						dissolutions++;
						// Stops counting once this slot cannot beat the best slot so far.
						if (dissolutions >= minDissolutions) break;
					}
					// The strict comparison keeps the earliest slot when costs tie.
					if (dissolutions < minDissolutions)
					{
						minDissolutions = dissolutions;
						minDissolutionsPos = p;
					}
				}

				// Moves the entries at and after the chosen slot up by one and updates their
				// tempInt. The block has room, because topPos stays below hiPos - loPos.
				for (int u = loPos + topPos - 1; u >= minDissolutionsPos; u--)
				{
					sorted[u + 1] = sorted[u];
					sorted[u + 1].tempInt = u + 1;
				}
				sorted[minDissolutionsPos] = v;
				v.tempFlag = true;
				v.tempInt = minDissolutionsPos;
				topPos++;
			} // for i
			// Every leftover vertex must have filled exactly the gap between the two ends.
			if (topPos != hiPos - loPos)
				throw new System.SystemException("VCMG001");
			this.myReversed = ArrayList.Synchronized(new ArrayList(10));
			for (i = 0; i < myEdges.Length; i++)
			{
				EdgeL e = myEdges[i];
				if (!e.isVertical()) continue;
				if (e.vertex1 == e.vertex2) continue;
				// Self loops, and edges whose vertex1 is not placed after vertex2, stay vertical.
				if (e.vertex1.tempInt <= e.vertex2.tempInt) continue;
				e.setVertical(false);
				this.myReversed.Add(e);
			}
		}

		/// <summary>
		/// Sets the recorded edges vertical again and drops the list, so a second call does
		/// nothing.
		/// </summary>
		public virtual void restoreVerticalCycles()
		{
			if (this.myReversed == null) return;
			for (int i = 0; i < this.myReversed.Count; i++)
			{
				((EdgeL)this.myReversed[i]).setVertical(true);
			}
			this.myReversed = null;
		}
	}
}
