/*
 * Gives every vertex an integer level such that vertical links keep a consistent direction, then
 * moves vertices to shorten links. assignLevels drives the steps in order: cycle removal,
 * longest-path levels from source vertices, grouping into components joined by one-level vertical
 * links, and a shift of each component but one. Optional per-vertex fine tuning follows, then
 * compaction to contiguous levels from 0, then cycle restoration. The steps share minLevel and
 * maxLevel, and each bound method writes minShift and maxShift, which prepareArrays and the
 * optimum methods then read. LevelCount is meaningful only after assignLevels.
 */
using System;
using Diagram.Layout;
using Diagram.Layout.Util;
namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	public class LevelsAssigner
	{
		virtual public int LevelCount
		{
			get
			{
				return nLevels;
			}
			
		}
		protected internal Optioner myOptioner;
		
		protected internal VertexL[] myVertices;
		
		protected internal EdgeL[] myEdges;

		private VerticalCyclesManager myVerticalCyclesManager;
		
		/// <summary>
		/// Stays -1 until adjustLevels has run.
		/// </summary>
		private int nLevels = - 1;
		
		/// <summary>
		/// True for orientation 2 or 4; it swaps which sign of a link's iDirected counts as
		/// pointing to a later level.
		/// </summary>
		protected internal bool inverseInheritances;
		
		/// <summary>
		/// Lowest and highest level in use. Shifts can push them beyond the starting 0..max range,
		/// and adjustLevels relies on them covering each vertex's level.
		/// </summary>
		protected internal int minLevel;
		
		protected internal int maxLevel;
		
		/// <summary>
		/// Labels from selectOneSpanComponents run from 1 to this count, and 0 means unlabelled.
		/// </summary>
		protected internal int oneSpanComponentCount = - 1;
		
		/// <summary>
		/// Allowed shift range, written by the bound methods and read by prepareArrays and the
		/// optimum methods, so each bound call has to come directly before its optimum call.
		/// </summary>
		protected internal int minShift;
		
		protected internal int maxShift;
		
		/// <summary>
		/// One slot per candidate shift, indexed by shift - minShift.
		/// </summary>
		protected internal int[] linkCounts;
		
		protected internal int[] penalties;
		
		public LevelsAssigner(Optioner optioner)
		{
			myOptioner = optioner;
			int orientation = myOptioner.orientation ;
			inverseInheritances = orientation == 2 || orientation == 4;
			myVerticalCyclesManager = new VerticalCyclesManager();
		}
		public virtual void  assignLevels(VertexL[] vertices, EdgeL[] edges)
		{
			this.myVertices = vertices;
			this.myEdges = edges;
			// Cycle removal must come first: on a cycle of directed vertical links, the sweep in
			// assignInitialLevels would keep finding vertices at ever higher levels. adjustLevels
			// runs last so that shifted levels, which may be negative or sparse, end up contiguous
			// from 0.
			myVerticalCyclesManager.removeVerticalCycles(myVertices, myEdges);
			assignInitialLevels();
			selectOneSpanComponents();
			optimizeOneSpanComponents();
			if (myOptioner.fineTuneLevels)
			{
				fineTuneLevels();
			}
			
			adjustLevels();
			myVerticalCyclesManager.restoreVerticalCycles();
		}
		private void  assignInitialLevels()
		{
			int i;
			Link[] links;
			int j;
			// A vertex starts at level 0 when none of its vertical links carries the incoming sign
			// (iDirected > 0, or < 0 when inverted), and at -1 otherwise.
			for (i = 0; i < myVertices.Length; i++)
			{
				links = myVertices[i].myLinks;
				for (j = 0; j < links.Length; j++)
					if (links[j].myEdge.isVertical())
					{
						if (inverseInheritances?links[j].iDirected < 0:links[j].iDirected > 0)
						{
							break;
						} 
					} 
				
				myVertices[i].level = (j == links.Length)?0:- 1;
			}
			int nLinked = 1;
			int level = 0;
			// Each sweep takes the vertices on the current level and sets their neighbours across
			// outgoing vertical links to level + 1. A vertex reached by several paths is
			// overwritten each time, so it ends at its longest distance from a level-0 vertex.
			// Example: chain R, A, B puts A at 1 and B at 2; the sweep of level 2 links nothing,
			// so level ends at 3 and maxLevel at 2.
			while (nLinked > 0)
			{
				nLinked = 0;
				for (int i1 = 0; i1 < myVertices.Length; i1++)
				{
					if (myVertices[i1].level == level)
					{
						Link[] links1 = myVertices[i1].myLinks;
						for (int j1 = 0; j1 < links1.Length; j1++)
						{
							if (links1[j1].myEdge.isVertical())
							{
                                if (inverseInheritances ? links1[j1].iDirected > 0 : links1[j1].iDirected < 0)
								{
									links1[j1].myVertex.level = level + 1;
									nLinked++;
								}
							}
						}
					}
				}
				level++;
			}
			minLevel = 0;
			maxLevel = level - 1;
		}
		
		protected internal void  adjustLevels()
		{
			// Vertices of each non-empty level are parked above maxLevel, where the ascending loop
			// cannot meet them again, and then everything is lowered by maxLevel + 1. Example:
			// levels -1, 1 and 2 with min -1 and max 2 become 3, 4 and 5 (empty level 0 is
			// skipped), then 0, 1 and 2, so nLevels is 3.
			int newLevel = 0;
			for (int level = minLevel; level <= maxLevel; level++)
			{
				int nVertices = 0;
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL vertex = myVertices[i];
					if (vertex.level == level)
					{
						vertex.level = maxLevel + 1 + newLevel;
						nVertices++;
					}
				}
				if (nVertices > 0)
				{
					newLevel++;
				}
			}
			for (int i = 0; i < myVertices.Length; i++)
			{
				myVertices[i].level -= maxLevel + 1;
			}
			nLevels = newLevel;
		}
		
		/// <summary>
		/// Each vertex still unlabelled when reached starts the next label, and the recursive walk
		/// spreads that label across vertical links spanning exactly one level.
		/// </summary>
		private void  selectOneSpanComponents()
		{
			int i, first;
			for (i = 0; i < myVertices.Length; i++)
			{
				myVertices[i].myOneSpanComponent = 0;
			}
			i = 0;
			for (first = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myOneSpanComponent == 0)
				{
					assignOneSpanComponentLabel(++first, myVertices[i]);
				}
			}	
			oneSpanComponentCount = first;
		}
		
		private void  assignOneSpanComponentLabel(int i_Component, VertexL v)
		{
			v.myOneSpanComponent = i_Component;
			Link[] links = v.myLinks;
			for (int i = 0; i < links.Length; i++)
			{
				if (links[i].myEdge.isVertical() && System.Math.Abs(v.level - links[i].myVertex.level) == 1 && links[i].myVertex.myOneSpanComponent == 0)
				{
					assignOneSpanComponentLabel(i_Component, links[i].myVertex);
				}
			}
		}
		
		/// <summary>
		/// Counts are indexed by label - 1, so every vertex needs a label of at least 1, which
		/// selectOneSpanComponents gives. After Service.sortBiIntArray is applied to counts and
		/// labels, each component except the one in the last slot is moved by its best shift.
		/// </summary>
		private void  optimizeOneSpanComponents()
		{
			int[] i_ComponentCounts = new int[oneSpanComponentCount];
			int[] components = new int[oneSpanComponentCount];
			for (int i = 1; i <= oneSpanComponentCount; i++)
			{
				i_ComponentCounts[i - 1] = 0;
				components[i - 1] = i;
			}
			for (int i = 0; i < myVertices.Length; i++)
			{
				i_ComponentCounts[myVertices[i].myOneSpanComponent - 1]++;
			}
			Service.sortBiIntArray(i_ComponentCounts, components);
			for (int i = 0; i < oneSpanComponentCount - 1; i++)
			{
				int i_Component = components[i];
				// Bounds are computed right before the optimum, since both pass through the shared
				// minShift and maxShift fields.
				calculateOneSpanComponentShiftBounds(i_Component);
				int best = getOptimumOneSpanComponentShift(i_Component);
				shiftOneSpanComponent(i_Component, best);
			}
		}
		
		private void  fineTuneLevels()
		{
			int maxLevelNew = maxLevel;
			int minLevelNew = minLevel;
			// Row by row, the vertices on a row are marked with Int32.MinValue and then placed one
			// at a time. The bound and optimum methods skip marked neighbours, so each vertex is
			// judged without the others still marked on its row. The row range is fixed at the
			// start, so levels opened by shifts in this pass are not swept here.
			for (int row = minLevelNew; row <= maxLevelNew; row++)
			{
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL vertex = myVertices[i];
					if (vertex.level == row)
					{
						vertex.level = System.Int32.MinValue;
					}
				}
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL vertex = myVertices[i];
					if (vertex.level == System.Int32.MinValue)
					{
						vertex.level = row;
						calculateNodeLevelShiftBounds(vertex);
						int best = getOptimumNodeLevelShift(vertex);
						if (best != 0)
						{
							int tempLevel = vertex.level;
							tempLevel += best;
							vertex.level = tempLevel;
							int min = minLevel;
							minLevel = System.Math.Min(min, tempLevel);
							int max = maxLevel;
							maxLevel = System.Math.Max(max, tempLevel);
						}
					}
				}
			}
			// One more pass over all vertices, now with none marked, lets each vertex see every
			// neighbour.
			bool changed = true;
			while (changed)
			{
				changed = false;
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL vertex = myVertices[i];
					calculateNodeLevelShiftBounds(vertex);
					int best = getOptimumNodeLevelShift(vertex);
					if (best != 0)
					{
						int tempLevel = vertex.level;
						tempLevel += best;
						vertex.level = tempLevel;
						int min = minLevel;
						minLevel = System.Math.Min(min, tempLevel);
						int max = maxLevel;
						maxLevel = System.Math.Max(max, tempLevel);
					}
				}
			}
		}
		
		/// <summary>
		/// An empty range gives 0, and a single allowed value is returned as is. Otherwise each
		/// link from a component vertex to a vertex outside the component, vertical or not, feeds
		/// the cost arrays.
		/// </summary>
		private int getOptimumOneSpanComponentShift(int i_Component)
		{
			if (minShift > maxShift)
			{
				return 0;
			}
			if (minShift == maxShift)
			{
				return minShift;
			}
			prepareArrays();
			for (int i = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myOneSpanComponent == i_Component)
				{
					VertexL v = myVertices[i];
					Link[] links = myVertices[i].myLinks;
					for (int j = 0; j < links.Length; j++)
					{
						Link link = links[j];
						if (link.myVertex.myOneSpanComponent != i_Component)
						{
							advanceArrays(v, link);
						}					
					}
				}
			}
			return calculateBestLevelShift();
		}
		
		/// <summary>
		/// Works like the component version for one vertex, skipping self links and neighbours
		/// still marked by fineTuneLevels.
		/// </summary>
		protected internal int getOptimumNodeLevelShift(VertexL vertex)
		{
			if (minShift > maxShift)
			{
				return 0;
			}
			if (minShift == maxShift)
			{
				return minShift;
			}
			prepareArrays();
			Link[] links = vertex.myLinks;
			for (int i = 0; i < links.Length; i++)
			{
				VertexL adjacent = links[i].myVertex;
				if (adjacent != vertex && adjacent.level != System.Int32.MinValue)
				{
					advanceArrays(vertex, links[i]);
				}
			}
			return calculateBestLevelShift();
		}
		
		/// <summary>
		/// Sized to the current shift range, so this must follow the bound calculation.
		/// </summary>
		private void  prepareArrays()
		{
			linkCounts = new int[maxShift - minShift + 1];
            for (int i = 0; i < linkCounts.Length; i++)
            {
                linkCounts[i] = 0;
            }

            penalties = new int[maxShift - minShift + 1];			
			for (int i = 0; i < penalties.Length; i++)
			{
				penalties[i] = 0;
			}
		}
		
		/// <summary>
		/// currentShift is the move that would put v on the neighbour's level, clamped into range.
		/// With v on 2, range -1..4 and a neighbour on 5, it is 3 (slot 4); a neighbour on 9 clamps
		/// to 4. Only unclamped shifts with smartLevels set get a penalty of 1 plus the other
		/// neighbours of v, and of the neighbour, already on that level, so a crowded level costs
		/// more.
		/// </summary>
		private void  advanceArrays(VertexL v, Link link)
		{
			VertexL adjacent = link.myVertex;
			int currentShift = adjacent.level - v.level;
			if (currentShift < minShift)
			{
				currentShift = minShift;
			}
			else if (currentShift > maxShift)
			{
				currentShift = maxShift;
			}
			else if (myOptioner.smartLevels)
			{
				int[] pens = {0, 0};
				Link[] links = v.myLinks;
				for (int i = 0; i < links.Length; i++)
				{
					VertexL adjacentOfV = links[i].myVertex;
					if (adjacentOfV.level == adjacent.level && adjacentOfV != adjacent && adjacentOfV != v)
					{
						pens[0]++;
					}
				}
				Link[] links1 = adjacent.myLinks;
				for (int i = 0; i < links1.Length; i++)
				{
					VertexL adjacentOfAdjacent = links1[i].myVertex;
					if (adjacentOfAdjacent.level == adjacent.level && adjacentOfAdjacent != adjacent && adjacentOfAdjacent != v)
					{
						pens[1]++;
					}
				}
				penalties[currentShift - minShift] += pens[0] + pens[1] + 1;
			}
			linkCounts[currentShift - minShift]++;
		}
		
		private int calculateBestLevelShift()
		{
            // Cost of shift x is its penalty plus twice the sum of linkCount[y] * |y - x|, roughly
            // a weighted median. Ties go to the smaller |x|, or the later x when |x| is equal. The
            // inner loop stops early once the cost exceeds the best so far.
            int result = maxShift + 1;
		    const int maxDist = System.Int32.MaxValue;
			int minDist = maxDist;
			// Example: range -1..1 with two links at shift 1 and no penalties gives costs 8, 4 and
			// 0, so 1 wins; a penalty of 5 on shift 1 raises its cost to 5, and 0 wins.
			for (int x = minShift; x <= maxShift; x++)
			{
				int dist = penalties[x - minShift];
				for (int y = minShift; y <= maxShift; y++)
				{
					dist += 2 * linkCounts[y - minShift] * System.Math.Abs(y - x);
					if (dist > minDist)
					{
						break;
					}
				}
                if (dist < minDist)
                {
                    minDist = dist;
                    result = x;
                }
                else if (dist == minDist)
                {
                    if (System.Math.Abs(x) <= System.Math.Abs(result))
                    {
                        result = x;
                    }
                }
			}
			return result;
		}
		
		private void  calculateOneSpanComponentShiftBounds(int i_Component)
		{
			int current;
			int minLevelTemp = minLevel;
			int maxLevelTemp = maxLevel;
			for (int i = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myOneSpanComponent == i_Component)
				{
					current = myVertices[i].level;
					minLevel = System.Math.Min(minLevelTemp, current);
					maxLevel = System.Math.Max(maxLevelTemp, current);
				}
			}
			minShift = minLevel - maxLevelTemp - 1;
			maxShift = maxLevel - minLevelTemp + 1;
			// Each vertical link leaving the component limits the shift so the link keeps its
			// direction with at least one level between its ends. For a vertex on 3 with a
			// neighbour on 5 across a link of the sign assignInitialLevels follows, maxShift drops
			// to at most 1; with a neighbour on 1 across the other sign, minShift rises to at
			// least -1.
			for (int i = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myOneSpanComponent == i_Component)
				{
					current = myVertices[i].level;
					Link[] links = myVertices[i].myLinks;
					for (int j = 0; j < links.Length; j++)
					{
						if (links[j].myEdge.isVertical())
						{
							VertexL adjacent = links[j].myVertex;
							if (adjacent.myOneSpanComponent != i_Component)
							{
								if (links[j].iDirected < 0 && !inverseInheritances || links[j].iDirected > 0 && inverseInheritances)
								{
									maxShift = System.Math.Min(maxShift, adjacent.level - current - 1);
								}
								else
								{
									minShift = System.Math.Max(minShift, adjacent.level - current + 1);
								}
							}
						}
					}
				}
			}
		}
		
		protected internal void  calculateNodeLevelShiftBounds(VertexL vertex)
		{
			int current = vertex.level;

			const int MIN = System.Int32.MinValue;

			// The vertex may first go anywhere from minLevel - 1 to maxLevel + 1; with current 2
			// and levels 0..4 that allows shifts -3..3.
			minShift = minLevel - current - 1;
			maxShift = maxLevel - current + 1;

			Link[] links = vertex.myLinks;
			for (int i = 0; i < links.Length; i++)
			{
                // Placed vertical neighbours narrow the range as in the component version. The
                // range can end up empty, which the optimum methods turn into shift 0.
                if (links[i].myEdge.isVertical())
				{
					VertexL adjacent = links[i].myVertex;
                    if (adjacent.level != MIN)
                    {
                        if (links[i].iDirected < 0 && !inverseInheritances || links[i].iDirected > 0 && inverseInheritances)
                        {
                            maxShift = System.Math.Min(maxShift, adjacent.level - current - 1);
                        }
                        else
                        {
                            minShift = System.Math.Max(minShift, adjacent.level - current + 1);
                        }
                    }
				}
			}
		}
		
		private void  shiftOneSpanComponent(int i_Component, int shift)
		{
			if (shift == 0)
			{
				return ;
			}
			// Levels may fall below 0 or pass the old maximum; minLevel and maxLevel widen to
			// match, and adjustLevels renumbers them later.
			for (int i = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myOneSpanComponent == i_Component)
				{
					int tempLevel = myVertices[i].level;
					tempLevel += shift;
					myVertices[i].level = tempLevel;
					minLevel = System.Math.Min(minLevel, tempLevel);
					maxLevel = System.Math.Max(maxLevel, tempLevel);
				}
			}
		}
		
	}
}
