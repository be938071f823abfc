/*
 * Assigns horizontal positions to the vertices of each level. assignXCoords computes where each
 * level may start, labels groups of vertices joined across levels and packs each level tightly
 * from its start. It then runs alternating downward and upward sweeps that pull blocks of nodes
 * toward their neighbours on adjacent levels. After each sweep whole groups slide sideways, and
 * adjustXCoords shifts all levels so the tightest one sits at its start, optionally passing nodes
 * through Paging. Sweep state is kept in fields shared by applyMyMethod, optimizeNodes and
 * shiftNodes.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	internal sealed class XCoordsAssigner
	{
	    private const bool keepMostLeftStable = false;

	    private Optioner myOptioner;
		private VertexL[] myVertices;
		private VertexL[][] myLevels;
		private RightBound myStartX;
		private int[] myLevelsStart;
		private Paging myPaging;
		
		private int verticalComponentCount;
		private int currentLevel = - 1;
		private int direction;
		private int minIndex, maxIndex, bary, count;
		
		public XCoordsAssigner(Optioner optioner)
		{
			myOptioner = optioner;
			if (myOptioner.pagingFlag)
			{
				myPaging = new Paging(myOptioner);
			}
		}
		
	
		
		public void  assignXCoords(VertexL[] vertices, EdgeL[] edges, VertexL[][] levels, RightBound startX)
		{
			myVertices = vertices;
			myLevels = levels;
			myStartX = startX;
			calculateLevelsStart();
			selectVerticalComponents();
			assignInitialXCoords();
			optimizeXCoords();
		}
	
		/// <summary>
		/// Gives the required gap between v1 and its immediate right neighbour v2: a base gap
		/// chosen by which of them are dummies, plus the facing extents. Example: two real nodes
		/// with nSpaceH 20, v1.rightExt 3, v1.rightMediumExt 2 and v2.leftExt 4 give 29. Nodes that
		/// are not adjacent throw XCAS001.
		/// </summary>
		public int getNodesHSpace(VertexL v1, VertexL v2)
		{
			if (v1.level != v2.level || v2.absPos != v1.absPos + 1)
				throw new System.SystemException("XCAS001");
			int result;
			if (v1.isDummy)
				result = v2.isDummy?myOptioner.nDummiesSpaceH:myOptioner.nDummySpaceH;
			else if (v2.isDummy)
				result = myOptioner.nDummySpaceH;
			else
				result = myOptioner.nSpaceH;
			return result + v1.rightExt + v1.rightMediumExt + v2.leftExt;
		}
		
		// private methods


		
		private void assignInitialXCoords()
		{
			// Packs each level left to right at minimum spacing from its start. adjustXCoords(-1)
			// then aligns all levels, and each start is reset to where that level's first node
			// ended up.
			for (int i = 0; i < myLevels.Length; i++)
			{
				VertexL[] level = myLevels[i];
				if (level.Length > 0)
					level[0].X = myLevelsStart[i] + level[0].leftExt;
				for (int j = 1; j < level.Length; ++j)
				{
					VertexL v = level[j];
					VertexL neighbour = level[j - 1];
					v.X = neighbour.Right + getNodesHSpace(neighbour, v);
				}
			}
			adjustXCoords(- 1);
			for (int i = 0; i < myLevels.Length; i++)
			{
				VertexL[] level = myLevels[i];
				if (level.Length < 1)
				{
					continue;
				}
				VertexL v = level[0];
				myLevelsStart[i] = v.Left - v.leftExt;
			}
		}
		
		/// <summary>
		/// Each iteration sweeps down from level 1, aligning to the level above, then up from the
		/// second-to-last level, aligning to the level below. In the phase-2 iterations the
		/// direction is 0, so both neighbouring levels count.
		/// </summary>
		private void optimizeXCoords()
		{
			int i_Phase1Count = myOptioner.nXCoordsPhase1Iterations;
			int i_Phase2Count = myOptioner.nXCoordsPhase2Iterations;
			for (int j = 0; j < i_Phase1Count + i_Phase2Count; ++j)
			{
				for (int i = 1; i < myLevels.Length; ++i)
				{
					applyMyMethod(i, j < i_Phase1Count ? -1 : 0);
					adjustXCoords(i);
				}
				adjustVerticalComponents();
				for (int i = myLevels.Length - 2; i >= 0; --i)
				{
					applyMyMethod(i, j < i_Phase1Count ? 1 : 0);
					adjustXCoords(i);
				}
				
				adjustVerticalComponents();
			}
		}
		
		/// <summary>
		/// Nodes are visited right to left, each starting a fresh block that holds only itself.
		/// </summary>
		private void applyMyMethod(int i_Level, int d)
		{
			currentLevel = i_Level;
			direction = d;
			VertexL[] level = myLevels[i_Level];
			for (int i = level.Length - 1; i >= 0; --i)
			{
				bary = count = 0;
				minIndex = 0;
				maxIndex = - 1;
				optimizeNodes(level[i]);
			}
		}
		
		/// <summary>
		/// bary sums, over links to the chosen adjacent levels, the offset from v's centre to the
		/// linked node's centre, so avg is the mean move that would centre the block. If the next
		/// node blocks the move before avg is reached, the block shifts only up to the spacing
		/// limit, absorbs that neighbour with its links, and recurses with the combined sum.
		/// Example: avg 10 and a free gap of 4 move the block 4, bary drops by 4×count, and the
		/// neighbour joins.
		/// </summary>
		private void optimizeNodes(VertexL v)
		{
			VertexL[] level = myLevels[currentLevel];
			int vAbsPos = v.absPos;
			if (minIndex > maxIndex)
				minIndex = maxIndex = vAbsPos;
			{
				minIndex = System.Math.Min(minIndex, vAbsPos);
				maxIndex = System.Math.Max(maxIndex, vAbsPos);
			}
			foreach (Link link in v.myLinks)
			{
				VertexL t_v = link.myVertex;
				if (direction >= 0 && t_v.level == currentLevel + 1 || direction <= 0 && t_v.level == currentLevel - 1)
				{
					bary += (t_v.Left + t_v.Right - v.Left - v.Right) / 2;
					count++;
				}
			}
			if (count == 0)
				return ;
			int avg = bary / count;
			if (avg > 0)
			{
				// ok, try this way ...
				if (maxIndex < level.Length - 1)
				{
					VertexL leftNeighbour = level[maxIndex];
					VertexL rightNeighbour = level[maxIndex + 1];
					int t_val = rightNeighbour.Left - leftNeighbour.Right;
					t_val -= getNodesHSpace(leftNeighbour, rightNeighbour);
					if (t_val < avg)
					{
						shiftNodes(t_val);
						optimizeNodes(rightNeighbour);
						return ;
					}
				}
			}
			else if (avg < 0)
			{
				if (minIndex > 0)
				{
					VertexL rightNeighbour = level[minIndex];
					VertexL leftNeighbour = level[minIndex - 1];
					int t_val = rightNeighbour.Left - leftNeighbour.Right;
					t_val -= getNodesHSpace(leftNeighbour, rightNeighbour);
					if (t_val < - avg)
					{
						shiftNodes(- t_val);
						optimizeNodes(leftNeighbour);
						return ;
					}
				}
			}
			shiftNodes(avg);
		}
		/// <summary>
		/// Moves every node of the block and takes the covered distance off bary for each counted
		/// link, so avg stays relative to the new positions.
		/// </summary>
		private void  shiftNodes(int shift)
		{
			if (shift == 0)
				return ;
			VertexL[] level = myLevels[currentLevel];
			for (int i = minIndex; i <= maxIndex; ++i)
			{
				VertexL v = level[i];
				v.X = v.Left + shift;
			}
			bary -= shift * count;
		}
		
		/// <summary>
		/// Finds the smallest offset of any non-empty level's first node from that level's start
		/// and moves every node left by it. Example: offsets 5 and 12 move all nodes 5 left. With
		/// paging on, all levels are repaginated after such a shift; with no shift only the given
		/// level is, or all levels for -1.
		/// </summary>
		private void  adjustXCoords(int level)
		{
			int shift = System.Int32.MaxValue;
			for (int i = 0; i < myLevels.Length; i++)
			{
				VertexL[] t_Level = myLevels[i];
				if (t_Level.Length == 0)
				{
					// there is no nodes to shift !!!
					continue;
				}
				VertexL first = t_Level[0];
				int lStart = myLevelsStart[i];
				int t_Shift = first.Left - first.leftExt - lStart;
				shift = System.Math.Min(shift, t_Shift);
			}
			if (shift != 0)
			{
				for (int i = 0; i < myLevels.Length; i++)
				{
					VertexL[] t_Level = myLevels[i];
					foreach (VertexL v in t_Level)
					{
						v.X = v.Left - shift;
					}
				}
				if (myOptioner.pagingFlag)
				{
					for (int i = 0; i < myLevels.Length; i++)
					{
						paginateNodes(i);
					}
				}
			}
			else
			{
				if (myOptioner.pagingFlag)
				{
					if (level >= 0)
						paginateNodes(level);
					else
					{
						for (int i = 0; i < myLevels.Length; i++)
						{
							paginateNodes(i);
						}
					}
				}
			}
		}
	
		
	
		
		/// <summary>
		/// The earliest allowed left edge is derived from the level start for the first node and
		/// from the spacing after its predecessor for the others. Paging receives the node's box
		/// including its extents, and its result sets the new position.
		/// </summary>
		private void  paginateNodes(int i_Level)
		{
			VertexL[] level = myLevels[i_Level];
			for (int j = 0; j < level.Length; j++)
			{
				VertexL v = level[j];
				int currentX;
				if (j == 0)
				{
					// most left
					currentX = System.Math.Max(myOptioner.startX, myLevelsStart[i_Level] - myOptioner.nComponentsSpace + myOptioner.nMinComponentsSpace);
				}
				else
				{
					VertexL other = level[j - 1];
					currentX = other.Right + getNodesHSpace(other, v) - v.leftExt;
				}
				int vX = v.Left - v.leftExt;
				int vWidth = v.Width + v.leftExt + v.rightExt;
				vX = myPaging.paginate(vX, vWidth, currentX, System.Int32.MaxValue, false);
				v.X = vX + v.leftExt;
			}
		}
		
		/// <summary>
		/// Labels vertices with component numbers from 1. Only links between different levels are
		/// followed, so same-level links never join two vertices into one component.
		/// </summary>
		private void  selectVerticalComponents()
		{
			for (int i = 0; i < myVertices.Length; i++)
			{
				myVertices[i].myVerticalComponent = 0;
			}
			int count = 0;
			for (int i = 0; i < myVertices.Length; i++)
			{
				if (myVertices[i].myVerticalComponent != 0)
					continue;
				assignVerticalComponentLabel(++count, myVertices[i]);
			}
			verticalComponentCount = count;
		}
		private void  assignVerticalComponentLabel(int i_Component, VertexL v)
		{
			v.myVerticalComponent = i_Component;
			Link[] links = v.myLinks;
			for (int i = 0; i < links.Length; i++)
			{
				if (v.level != links[i].myVertex.level && links[i].myVertex.myVerticalComponent == 0)
					assignVerticalComponentLabel(i_Component, links[i].myVertex);
			}
		}
		
		/// <summary>
		/// Component 1 is never moved. ok keeps only the last component's result in each pass, and
		/// the pass repeats while that is true; afterwards all levels are realigned.
		/// </summary>
		private void  adjustVerticalComponents()
		{
			if (verticalComponentCount == 1)
				return ;
			bool ok = true;
			while (ok)
			{
				ok = false;
				// for each comp
				for (int i_VComp = 2; i_VComp <= verticalComponentCount; i_VComp++)
				{
					ok = adjustVerticalComponent(i_VComp);
				}
			}
			adjustXCoords(- 1);
		}
		/// <summary>
		/// maxLeft (expected at most 0) and minRight (at least 0) say how far the component can
		/// move before a member reaches spacing with a non-member neighbour; a positive maxLeft or
		/// negative minRight throws XCAS002. m1 and m2 count same-level links to non-members on the
		/// left and on the right, and the component moves its full room toward the larger count.
		/// Example: maxLeft -15, m1 3, m2 1 shift every member 15 left. Equal counts move nothing
		/// and return false.
		/// </summary>
		private bool adjustVerticalComponent(int i_Comp)
		{
			// for each node
			int maxLeft = System.Int32.MinValue;
			int minRight = System.Int32.MaxValue;
			int m1 = 0, m2 = 0;
			for (int i = 0; i < myVertices.Length; i++)
			{
				VertexL v = myVertices[i];
				if (v.myVerticalComponent != i_Comp)
					continue;
				int v_Level = v.level;
				VertexL[] level = myLevels[v_Level];
				int vAbsPos = v.absPos;
				if (vAbsPos > 0)
				{
					VertexL leftNeighbour = level[vAbsPos - 1];
					if (leftNeighbour.myVerticalComponent != i_Comp)
					{
						maxLeft = System.Math.Max(maxLeft, leftNeighbour.Right + getNodesHSpace(leftNeighbour, v) - v.Left);
					}
				}
				if (vAbsPos < level.Length - 1)
				{
					VertexL rightNeighbour = level[vAbsPos + 1];
					if (rightNeighbour.myVerticalComponent != i_Comp)
					{
						minRight = System.Math.Min(minRight, rightNeighbour.Left - getNodesHSpace(v, rightNeighbour) - v.Right);
					}
				}
				// go along each link
				foreach (Link link in v.myLinks)
				{
					VertexL t_v = link.myVertex;
					if (t_v.level != v_Level)
						continue;
					if (t_v.myVerticalComponent == i_Comp)
						continue;
					// such v.buddy and v are separeated in vertical direction
					// who is more?
					if (t_v.absPos < vAbsPos)
					{
						m1++;
					}
					else
					{
						m2++;
					}
				}
			}
			if (maxLeft > 0 || minRight < 0)
			{
				throw new System.SystemException("XCAS002");
			}
			int hShift;
			if (m1 > m2)
				hShift = maxLeft;
			else if (m2 > m1)
				hShift = minRight;
			else
				hShift = 0;
			if (hShift == 0)
				return false;
			for (int i = 0; i < myVertices.Length; ++i)
			{
				VertexL v = myVertices[i];
				if (v.myVerticalComponent == i_Comp)
				{
					v.X = v.Left + hShift;
				}
			}
			return true;
		}

		/// <summary>
		/// Level 0 starts at myStartX.getMaxX(0, int.MaxValue); each later level queries it from
		/// the lowest bottom, bottomExt included, of the level above. An empty level above leaves
		/// that Y at int.MinValue.
		/// </summary>
		private void calculateLevelsStart()
		{
			myLevelsStart = new int[myLevels.Length];
			myLevelsStart[0] = myStartX.getMaxX(0, int.MaxValue);
			for (int i = 1; i < myLevels.Length; i++)
			{
				VertexL[] level = myLevels[i - 1];
				int maxY = int.MinValue;
				for (int j = 0; j < level.Length; j++)
				{
					VertexL v = level[j];
					maxY = System.Math.Max(maxY, v.Bottom + v.bottomExt);
				}
				myLevelsStart[i] = myStartX.getMaxX(maxY, int.MaxValue);
			}
		}

	}
}
