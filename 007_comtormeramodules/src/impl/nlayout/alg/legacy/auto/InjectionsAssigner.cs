/*
 * Chooses where each edge attaches along the sides of its two vertices. assignInjectionsSides
 * picks, edge by edge, a route way for same-level edges and the side each end uses, and clears old
 * offsets. assignInjections then runs the configured number of passes. For every vertex and each
 * of its four sides, it loads that side's edge ends into one shared solver with targets and
 * bounds, solves, and writes the offsets back. Offsets written for one end become targets for the
 * other end later in the same pass and in later passes.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	sealed class InjectionsAssigner
	{
		Optioner myOptioner;
		/// <summary>
		/// One solver shared by all sides and reset before each, so only one side is solved at a
		/// time.
		/// </summary>
		InjectionsSolver myInjectionsSolver;
		VertexL[] myVertices;
		EdgeL[] myEdges;
		/// <summary>
		/// Vertices per level, indexed by absPos; read when scanning what lies between two
		/// same-level vertices.
		/// </summary>
		VertexL[][] myLevels;
		/// <summary>
		/// Current pass, counted from 1; the add methods read it to apply first-pass bounds.
		/// </summary>
		int pass;
		/// <summary>
		/// Counts self-loop ends added on the current side, reset per side, so each gets a distinct
		/// extreme target.
		/// </summary>
		int selfConnCounter;

		public InjectionsAssigner(Optioner optioner)
		{
			myOptioner = optioner;
			myInjectionsSolver = new InjectionsSolver(myOptioner);
		}

		public void assignInjectionsSides(
			VertexL[] vertices,
			EdgeL[] edges,
			VertexL[][] levels)
		{
			myVertices = vertices;
			myEdges = edges;
			myLevels = levels;
			for (int i = 0; i < myEdges.Length; i++)
			{
				// way is set before the sides because the setter reads it for self-loops. Offsets
				// go back to -1 so the first solving pass sees no other-end targets.
				EdgeL edge = myEdges[i];
				// get injection sides for edge ends
				edge.way = getBestWayForEdge(edge);
				this.InjectionsSides = edge;
				// eliminate old values
				edge.srcOffset = (edge.dstOffset = - 1);
			}
		}

		public void assignInjections(
			VertexL[] vertices,
			EdgeL[] edges,
			VertexL[][] levels)
		{
			this.myVertices = vertices;
			this.myEdges = edges;
			this.myLevels = levels;
			// Vertices are visited in array order, and each solve reads offsets already written
			// for other ends, so earlier vertices in a pass steer later ones.
			for (pass = 1; pass <= myOptioner.nInjectionsAssignerPasses; pass++)
			{
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL v = myVertices[i];
					assignVerticalInjections(v, EdgeBase.TOP_LEFT_SIDES);
					assignVerticalInjections(v, EdgeBase.BOTTOM_RIGHT_SIDES);
					assignHorizontalInjections(v, EdgeBase.LEFT_TOP_SIDES);
					assignHorizontalInjections(v, EdgeBase.RIGHT_BOTTOM_SIDES);
				}
			}
		}

		/// <summary>
		/// Write-only property that sets both end sides. Across levels, the end with the smaller
		/// level number uses BOTTOM_RIGHT_SIDES and the other TOP_LEFT_SIDES. On one level, the end
		/// with the smaller absPos uses RIGHT_BOTTOM_SIDES and the other LEFT_TOP_SIDES.
		/// </summary>
		private EdgeL  InjectionsSides
		{
			set
			{
				VertexL vSrc = value.vertex1;
				VertexL vDst = value.vertex2;
				int levSrc = vSrc.level;
				int levDst = vDst.level;
				if (levSrc < levDst)
				{
					value.srcInject = EdgeBase.BOTTOM_RIGHT_SIDES;
					value.dstInject = EdgeBase.TOP_LEFT_SIDES;
					return ;
				}
				else if (levSrc > levDst)
				{
					value.srcInject = EdgeBase.TOP_LEFT_SIDES;
					value.dstInject = EdgeBase.BOTTOM_RIGHT_SIDES;
					return ;
				}
				int posSrc = vSrc.absPos;
				int posDst = vDst.absPos;
				if (posSrc < posDst)
				{
					value.srcInject = EdgeBase.RIGHT_BOTTOM_SIDES;
					value.dstInject = EdgeBase.LEFT_TOP_SIDES;
					return ;
				}
				else if (posSrc > posDst)
				{
					value.srcInject = EdgeBase.LEFT_TOP_SIDES;
					value.dstInject = EdgeBase.RIGHT_BOTTOM_SIDES;
					return ;
				}
				// Reached when both ends share level and absPos, as with a self-loop.
				// getBestWayForEdge gives self-loops way 6, so they get BOTTOM_RIGHT_SIDES and
				// RIGHT_BOTTOM_SIDES. Any way outside 3 to 6 throws.
				switch (value.way)
				{
					case 3:
					{
						value.srcInject = EdgeBase.TOP_LEFT_SIDES;
						value.dstInject = EdgeBase.LEFT_TOP_SIDES;
						return ;
					}
					case 5:
					{
						value.srcInject = EdgeBase.BOTTOM_RIGHT_SIDES;
						value.dstInject = EdgeBase.LEFT_TOP_SIDES;
						return ;
					}
					case 4:
					{
						value.srcInject = EdgeBase.TOP_LEFT_SIDES;
						value.dstInject = EdgeBase.RIGHT_BOTTOM_SIDES;
						return ;
					}
					case 6:
					{
						value.srcInject = EdgeBase.BOTTOM_RIGHT_SIDES;
						value.dstInject = EdgeBase.RIGHT_BOTTOM_SIDES;
						return ;
					}
					default:
					{
						throw new SystemException("IJA003(undefined way)");
					}
				}
			}
		}

		/// <summary>
		/// Solves one top or bottom side of v, with ends placed along the width and the outermost
		/// space taken as a percentage of the smaller dimension. Example: width 80, height 40 and
		/// 25 percent give 10.
		/// </summary>
		private void assignVerticalInjections(VertexL v, int inject)
		{
			int width = v.Width;
			myInjectionsSolver.Size = width;
			int wh = Math.Min(width, v.Height);
			int outerSpace = wh * myOptioner.nOutermostSpacePercents / 100;
			myInjectionsSolver.MaxOutermostSpace = outerSpace;
			myInjectionsSolver.resetInjections();
			selfConnCounter = 0;
			Link[] links = v.myLinks;
			for (int i = 0; i < links.Length; i++)
			{
				EdgeL edge = links[i].myEdge;
				if (edge.vertex1 == v && edge.srcInject == inject)
				{
					addVerticalInjection(edge, true);
				}
				if (edge.vertex2 == v && edge.dstInject == inject)
				{
					EdgesGroup group = edge.myGroup;
					if (group == null)
					{
						addVerticalInjection(edge, false);
						continue;
					}
					int j;
					// Group members share one injection, so only the first link in list order
					// whose edge belongs to the group adds it.
					for (j = 0; j < i; j++)
					{
						if (links[j].myEdge.myGroup == group)
						{
							break;
						}
					}
					if (j == i)
					{
						addVerticalInjection(group);
					}
				}
			}
			// Offsets are written back before the next side, so later sides read them as other-end
			// targets at once.
			myInjectionsSolver.solve();
			setInjections();
		}

		private void assignHorizontalInjections(VertexL v, int inject)
		{
			// Dummy vertices get no left or right injections.
			if (v.isDummy)
			{
				return ;
			}
			int height = v.Height;
			myInjectionsSolver.Size = height;
			int wh = Math.Min(v.Width, height);
			int outerSpace = wh * myOptioner.nOutermostSpacePercents / 100;
			myInjectionsSolver.MaxOutermostSpace = outerSpace;
			myInjectionsSolver.resetInjections();
			selfConnCounter = 0;
			// Unlike on top and bottom sides, grouped destination ends are added one by one here.
			foreach (Link link in v.myLinks)
			{
				EdgeL edge = link.myEdge;
				if (edge.vertex1 == v && edge.srcInject == inject)
				{
					addHorizontalInjection(edge, true);
				}
				if (edge.vertex2 == v && edge.dstInject == inject)
				{
					addHorizontalInjection(edge, false);
				}
			}
			myInjectionsSolver.solve();
			setInjections();
		}

		/// <summary>
		/// Builds the entry for one end on a top or bottom side; v1 is this end's vertex and v2 the
		/// other end's.
		/// </summary>
		private void addVerticalInjection(EdgeL edge, bool srcFlag)
		{
			VertexL v1 = srcFlag ? edge.vertex1 : edge.vertex2;
			VertexL v2 = srcFlag ? edge.vertex2 : edge.vertex1;
			MyInjection newInj = new MyInjection(edge, srcFlag);
			if (v2 != v1)
			{
				int left1 = v1.Left;
				int right1 = v1.Right;
				int left2 = v2.Left;
				int right2 = v2.Right;

				// On the first pass an ungrouped end is held to the x range both vertices share,
				// measured from v1.Left. Example: v1 at 100 to 200 and v2 at 150 to 300 give
				// bounds 50 to 100. Without overlap the bounds stay open.
				if (pass==1 && edge.myGroup == null)
				{
					newInj.minBound = Math.Max(left2 - left1,0);
					newInj.maxBound = Math.Min(right2 - left1, right1 - left1);
					if (newInj.maxBound < newInj.minBound)
					{
						// not we have problem
						newInj.minBound = int.MinValue;
						newInj.maxBound = int.MaxValue;
					}
				}
				
				
				// The target is v2.Left relative to v1, plus the other end's offset once that end
				// is solved. Example: 50 plus offset 20 gives 70, which also becomes bestOffset
				// for an ungrouped edge.
				int dcm = left2 - left1;
				newInj.bary1 = dcm;
				if (srcFlag)
				{
					if (edge.dstOffset != - 1)
					{
						newInj.bary1 += edge.dstOffset;
						if (edge.myGroup == null)
						{
							newInj.bestOffset = newInj.bary1;
						}
					}
				}
				else
				{
					if (edge.srcOffset != - 1)
					{
						newInj.bary1 += edge.srcOffset;
						if (edge.myGroup == null)
						{
							newInj.bestOffset = newInj.bary1;
						}
					}
				}
			}
			else
			{
				// set "attractor" flag: if we don't will get solution then
				// this vertex will be not with such injections in last pass
				newInj.attractorFlag = true;
				if (edge.way == 3 ||
					edge.way == 5)
				{
					// Self-loop ends get an extreme target, low for way 3 or 5 and high otherwise,
					// shifted by selfConnCounter so that several loops on one side do not tie.
					newInj.bary1 = newInj.attractorOffset = int.MinValue + selfConnCounter;
				}
				else
				{
					newInj.bary1 = newInj.attractorOffset = int.MaxValue - selfConnCounter;
				}
				selfConnCounter++;
			}
			newInj.leftIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, EdgeBase.TOP_LEFT_SIDES);
			newInj.rightIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, EdgeBase.BOTTOM_RIGHT_SIDES);
			myInjectionsSolver.addInjection(newInj);
		}

		/// <summary>
		/// A group's ends meet at group.vertex2 and are placed as one. The target is the mean of
		/// the sources' Left (plus each known source offset) relative to the destination's Left.
		/// The bounds span the sources' range, clipped to the destination's width. Example: sources
		/// at 100 and 140 with a destination at 110 to 200 give target 10 and bounds 0 to 30.
		/// Unlike single edges, these bounds apply on every pass.
		/// </summary>
		private void addVerticalInjection(EdgesGroup group)
		{
			VertexL v = group.vertex2;
			MyInjection newInj = new MyInjection(group);
			int left = v.Left;
			int right = v.Right;
			EdgeL[] groupEdges = group.myEdges;
			int average = 0;
			int minLeft = int.MaxValue;
			int maxLeft = int.MinValue;
			for (int i = 0; i < groupEdges.Length; i++)
			{
				EdgeL edge = groupEdges[i];
				VertexL v1 = edge.vertex1;
				int left1 = v1.Left;
				if (edge.srcOffset != - 1)
				{
					left1 += edge.srcOffset;
				}
				average += left1;
				minLeft = Math.Min(minLeft, left1);
				maxLeft = Math.Max(maxLeft, left1);
			}
			average /= groupEdges.Length;
			int dcm = average - left;
			newInj.bary1 = dcm;
			newInj.minBound = Math.Max(0, minLeft - left);
			newInj.maxBound = Math.Min(maxLeft - left, right - left);
			// An empty clipped range leaves the bounds open.
			if (newInj.maxBound < newInj.minBound)
			{
				newInj.minBound = int.MinValue;
				newInj.maxBound = int.MaxValue;
			}
			
			newInj.leftIconSpace = IconSpacing.calculateInjectionIconsSpace(group, EdgeBase.TOP_LEFT_SIDES);
			newInj.rightIconSpace = IconSpacing.calculateInjectionIconsSpace(group, EdgeBase.BOTTOM_RIGHT_SIDES);
			myInjectionsSolver.addInjection(newInj);
		}

		/// <summary>
		/// Builds the entry for one end on a left or right side.
		/// </summary>
		private void addHorizontalInjection(EdgeL edge, bool srcFlag)
		{
			VertexL v1 = srcFlag ? edge.vertex1 : edge.vertex2;
			VertexL v2 = srcFlag ? edge.vertex2 : edge.vertex1;
			MyInjection newInj = new MyInjection(edge, srcFlag);
			int way = edge.way;
			int top1 = v1.Top;
			if (v2 != v1)
			{
				// bary1 is the position gap, negated for TOP_ONLY_USE. bary2 is the other vertex's
				// Top relative to v1.Top, plus the other end's offset once solved, and a solved
				// other end makes the entry an attractor.
				newInj.bary1 = Math.Abs(v2.absPos - v1.absPos);
				// cross pipe will be if we reflect this value
				if (way == EdgeBase.TOP_ONLY_USE)
				{
					newInj.bary1 = -newInj.bary1;
				}
				
				int dcm;
				dcm = v2.Top - top1;
				newInj.bary2 = dcm;
				bool isAttractor = false;
				if (srcFlag)
				{
					if (edge.dstOffset != - 1)
					{
						newInj.bary2 += edge.dstOffset;
						isAttractor = true;
					}
				}
				else
				{
					if (edge.srcOffset != - 1)
					{
						newInj.bary2 += edge.srcOffset;
						isAttractor = true;
					}
				}
				
				// vBound is the y, relative to v1.Top, that the pipe must clear. If it is at or
				// past v1's edge on the routing side (>= Height for BOTTOM_ONLY_USE, <= 0 for
				// TOP_ONLY_USE), the end gets only an attractor at vBound and no bounds.
				int vBound = calculateVerticesBound(v1, v2, way);

				// set attractor if v1 is for a long time pipe
				if (way == EdgeBase.BOTTOM_ONLY_USE && vBound >= v1.Height ||
					way == EdgeBase.TOP_ONLY_USE && vBound <= 0)
				{
					newInj.attractorFlag = true;
					newInj.attractorOffset = vBound;
				}
				else
				{
					// Otherwise the offset must lie between vBound and v1's edge on the routing
					// side. Example: BOTTOM_ONLY_USE, vBound 30 and Height 50 give 30 to 50.
					if (way == EdgeBase.BOTTOM_ONLY_USE)
					{
						newInj.minBound = vBound;
						newInj.maxBound = v1.Height;
					}
					else
					{
						newInj.minBound = 0;
						newInj.maxBound = vBound;
					}
					
					
					// bestOffset is set only when the other end's target fits the bounds.
					if (isAttractor)
					{
						newInj.attractorFlag = true;
						newInj.attractorOffset = newInj.bary2;
						if (newInj.minBound <= newInj.bary2 && newInj.bary2 <= newInj.maxBound)
						{
							newInj.bestOffset = newInj.bary2;
						}
					}
					else if (pass == 1)
					{
						// if edge is not uncrossing don't give us free choice
						int min = Math.Max(newInj.minBound, v2.Top - top1);
						// On the first pass with no other-end offset, the bounds narrow to v2's
						// vertical extent relative to v1.Top when the two overlap. Example: 30 to
						// 50 against v2 at 10 to 40 gives 30 to 40; no overlap keeps 30 to 50.
						int max = Math.Min(newInj.maxBound, v2.Bottom - top1);
						if (min <= max)
						{
							newInj.minBound = min;
							newInj.maxBound = max;
						}
					}
				}
			}
			else
			{
				// set "attractor" flag: if we don't will get solution then
				// this vertex will be not with such injections in last pass
				newInj.attractorFlag = true;
				if (way == 3 ||
					way == 4)
				{
					newInj.bary1 = newInj.attractorOffset = int.MinValue + selfConnCounter;
				}
				else
				{
					newInj.bary1 = newInj.attractorOffset = int.MaxValue - selfConnCounter;
				}
				selfConnCounter++;
			}
			newInj.leftIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, EdgeBase.LEFT_TOP_SIDES);
			newInj.rightIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, EdgeBase.RIGHT_BOTTOM_SIDES);
			myInjectionsSolver.addInjection(newInj);
		}
		
		/// <summary>
		/// Copies each solved offset back. Single ends go to srcOffset or dstOffset by srcFlag. A
		/// group's offset goes to the group and to every member's dstOffset.
		/// </summary>
		private void setInjections()
		{
			for (int i = 0; i < myInjectionsSolver.InjectionCount; i++)
			{
				MyInjection inj = (MyInjection) myInjectionsSolver.getInjection(i);
				EdgeBase edgeBase = inj.edgeBase;
				if (edgeBase is EdgeL)
				{
					EdgeL edge = (EdgeL) edgeBase;
					if (inj.srcFlag)
					{
						edge.srcOffset = inj.offset;
					}
					else
					{
						edge.dstOffset = inj.offset;
					}
				}
				else if (edgeBase is EdgesGroup)
				{
					EdgesGroup group = (EdgesGroup) edgeBase;
					group.dstOffset = inj.offset;
					foreach (EdgeL edge in group.myEdges)
					{
						edge.dstOffset = inj.offset;
					}
				}
				else
				{
					throw new SystemException("IJA001(unknown edge instance)");
				}
			}
		}

		/// <summary>
		/// Scans the non-dummy vertices strictly between v1 and v2 on v1's level. It returns the y,
		/// relative to v1.Top, past which a pipe on the given way clears them, counting their
		/// extensions and nRectanglesSpace. With nothing in between, the result stays int.MinValue
		/// or int.MaxValue, so minBound (bottom) or maxBound (top) is left unconstrained.
		/// </summary>
		private int calculateVerticesBound(
			VertexL v1,
			VertexL v2,
			int way)
		{
			if (way != EdgeBase.BOTTOM_ONLY_USE && way != EdgeBase.TOP_ONLY_USE)
			{
				throw new SystemException("IJA002(bad way)");
			}
			int level = v1.level;
			int to = v1.absPos;
			int from = v2.absPos;
			int minFrom = Math.Min(from, to);
			int maxFrom = Math.Max(from, to);
			int minTop = v1.Top;
			int wv1 = v1.Height;
			int bound;
			if (way == EdgeBase.BOTTOM_ONLY_USE)
			{
				bound = int.MinValue;
			}
			else
			{
				bound = int.MaxValue;
			}
			VertexL[] arrLevel = myLevels[level];
			for (int pos = minFrom + 1; pos < maxFrom; pos++)
			{
				VertexL vPos  = arrLevel[pos];
				if (vPos.isDummy)
				{
					continue;
				}
				if (way == EdgeBase.BOTTOM_ONLY_USE)
				{
					// Example: v1.Top 100 and Height 40, with a vertex at Bottom 120, bottomExt 5
					// and space 10, give 35, still inside v1, so scanning continues.
					bound = Math.Max(bound, vPos.Bottom + vPos.bottomExt + myOptioner.nRectanglesSpace - minTop);
					if (bound >= wv1)
					{
						return bound;
					}
				}
				else
				{
					bound = Math.Min(bound, vPos.Top - vPos.topExt - myOptioner.nRectanglesSpace - minTop);
					if (bound <= 0)
					{
						return bound;
					}
				}
			}
			return bound;
		}

		/// <summary>
		/// For edge which is far from limiting within one level
		/// </summary>
		int getBestWayForEdge(EdgeL edge)
		{
			// Edges between levels get -1 and self-loops get 6. For same-level edges, it counts
			// links of the vertices strictly between the ends. Links to a higher level number
			// count against the bottom, links to a lower one against the top, and same-level links
			// leaving the span count by their own way. Fewer wins and ties go to BOTTOM_ONLY_USE.
			// Example: top 2 and bottom 3 give TOP_ONLY_USE.
			VertexL vSrc = edge.vertex1;
			VertexL vDst = edge.vertex2;
			int levSrc = vSrc.level;
			int levDst = vDst.level;
			if (levSrc != levDst)
			{
				return - 1;
			}
			if (vSrc == vDst)
			{
				return 6;
			}
			int level = levSrc;
			VertexL[] arrLevel = myLevels[level];
			int posSrc = vSrc.absPos;
			int posDst = vDst.absPos;
			int minPos = Math.Min(posSrc, posDst);
			int maxPos = Math.Max(posSrc, posDst);
			int topCounter = 0;
			int bottomCounter = 0;
			for (int pos = minPos + 1; pos < maxPos; pos++)
			{
				VertexL v = arrLevel[pos];
				Link[] links = v.myLinks;
				for (int i = 0; i < links.Length; i++)
				{
					Link link = links[i];
					VertexL otherEnd = link.myVertex;
					if (otherEnd.level == level)
					{
						int otherPos = otherEnd.absPos;
						if (otherPos < minPos || otherPos > maxPos)
						{
							// This is the other edge's current way, which is this run's choice
							// only if that edge came earlier in the array.
							int wayWas = link.myEdge.way;
							if (wayWas == EdgeBase.BOTTOM_ONLY_USE)
							{
								bottomCounter++;
							}
							else if (wayWas == EdgeBase.TOP_ONLY_USE)
							{
								topCounter++;
							}
						}
					}
					else if (otherEnd.level > level)
					{
						bottomCounter++;
					}
					else
					{
						topCounter++;
					}
				}
			}
			if (topCounter < bottomCounter)
			{
				return EdgeBase.TOP_ONLY_USE;
			}
			else if (bottomCounter < topCounter)
			{
				return EdgeBase.BOTTOM_ONLY_USE;
			}
			else
			{
				return EdgeBase.BOTTOM_ONLY_USE;
			}
		}

		/// <summary>
		/// Ties a solver entry to the edge end or group it came from so that setInjections can
		/// write its offset back; group entries always stand for destination ends.
		/// </summary>
		sealed class MyInjection: Injection
		{
			internal EdgeBase edgeBase;
			internal bool srcFlag;
			internal MyInjection(EdgeL edge, bool srcFlag)
			{
				this.edgeBase = edge;
				this.srcFlag = srcFlag;
			}
			internal MyInjection(EdgesGroup edgesGroup)
			{
				this.edgeBase = edgesGroup;
				this.srcFlag = false;
			}
		}
	}
}
