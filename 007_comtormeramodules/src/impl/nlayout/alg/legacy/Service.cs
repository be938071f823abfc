/*
 * Static helpers for the legacy layout that move or transpose a whole drawing, group a vertex's
 * undirected edges, register geometry with a LinesManager, sort paired int arrays, compute squared
 * distances and write a text dump. shift and transponate visit each vertex, then each bend point
 * and icon of each edge, so the whole drawing changes together. createEdgesGroups writes myGroup
 * on edges, and the later rounds of its loop read it. outputDump overwrites each dumped vertex's
 * tempInt with its index, which other algorithms also use as scratch.
 */
using System;
using System.Collections;

using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class Service
	{
		/// <summary>
		/// Bit flags that callers OR together into outputDump's flags argument, e.g. OutputCoords |
		/// SkipIcons = 9.
		/// </summary>
		internal const int OutputCoords = 1;
		public const int OutputSelected = 2;
		public const int OutputReshaped = 4;
		public const int SkipIcons = 8;

		/// <summary>
		/// Applies the same offset to every vertex and to every point and icon of every edge; icons
		/// are shifted on their own, not through the points.
		/// </summary>
		public static void shift(VertexL[] vertices, EdgeL[] edges, int shiftx, int shifty)
		{
			int i;
			for (i = 0; i < vertices.Length; i++)
				vertices[i].shift(shiftx, shifty);
			for (i = 0; i < edges.Length; i++)
			{
				EdgeL edge = edges[i];
				for (int r = 0; r < edge.PointCount; r++)
					edge.getPointAt(r).shift(shiftx, shifty);
				for (int r = 0; r < edge.IconCount; r++)
					edge.getIconAt(r).shift(shiftx, shifty);
			}
		}

		/// <summary>
		/// Calls each element's own transponate on every vertex, edge point and icon, so vertices
		/// and edge geometry are treated alike.
		/// </summary>
		public static void transponate(VertexL[] vertices, EdgeL[] edges)
		{
			int i;
			for (i = 0; i < vertices.Length; i++)
				vertices[i].transponate();
			for (i = 0; i < edges.Length; i++)
			{
				EdgeL edge = edges[i];
				for (int r = 0; r < edge.PointCount; r++)
					edge.getPointAt(r).transponate();
				for (int r = 0; r < edge.IconCount; r++)
					edge.getIconAt(r).transponate();
			}
		}

		/// <summary>
		/// Builds EdgesGroups from v's links in rounds. A link is a candidate when iDirected is
		/// negative, its edge is Groupable and not yet grouped, and its dstInject matches inject
		/// (any value passes when inject is -1). In each round the first candidate fixes the
		/// GroupId, and every later candidate with that id joins it. Grouped edges get myGroup set,
		/// so later rounds skip them. The loop stops after a round that finds no candidate.
		/// </summary>
		public static void createEdgesGroups(
      VertexL v,
      int inject)
		{
			int indf = -1;
			ArrayList group = null;
			do
			{
				// Zero marks that this round has not chosen a group id yet.
				int grpId = 0;
				group = null;
				Link[] links = v.myLinks;
				// Scanning starts after the previous round's first candidate, so indf grows each
				// round and the do-while ends.
				for (int l = indf + 1; l < links.Length; l++)
				{
					Link link = links[l];
					if (link.iDirected >= 0) continue;
					EdgeL edge = link.myEdge;
					if (!edge.Groupable) continue;
					if (edge.myGroup != null) continue;
					if (edge.dstInject != inject && inject != -1) continue;
					if (grpId == 0)
					{
						grpId = edge.GroupId;
						indf = l;
						group = ArrayList.Synchronized(new ArrayList(10));
					}
					if (edge.GroupId == grpId)
					{
						group.Add(edge);
					}
				}
				// A match of a single edge gets no group, and its myGroup stays null.
				if (group != null && group.Count > 1)
				{
					EdgesGroup g = new EdgesGroup();
					EdgeL[] edges = new EdgeL[group.Count];
					for (int i = 0; i < group.Count; i++)
					{
						EdgeL edge = (EdgeL)group[i];
						edges[i] = edge;
						edge.myGroup = g;
					}
					g.dstInject = inject;
					g.myEdges = edges;
					g.id = grpId;
					g.vertex2 = edges[0].vertex2;
				}
			} while (group != null);
		}
		/// <summary>
		/// Registers each vertex, then each edge as one Line per segment owned by the edge, and
		/// optionally its icons. Null arrays are skipped.
		/// </summary>
		public static void addToLinesManager(
      LinesManager linesManager,
      VertexL[] vertices,
      EdgeL[] edges,
			bool addIcons)
		{
			if (vertices != null)
			{
				for (int i = 0; i < vertices.Length; i++)
				{
					VertexL v = vertices[i];
					linesManager.add(v);
				}
			}
			if (edges != null)
			{
				for (int i = 0; i < edges.Length; i++)
				{
					EdgeL e = edges[i];
					int pointCount = e.PointCount;
					// Only interior bend points are added as points. With points 0,1,2 the lines
					// are 0-1 and 1-2, and point 1 alone is added, because j != 0 skips the first
					// point and the last point is never p1.
					for (int j = 0; j < pointCount - 1; j++)
					{
						com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p1 = e.getPointAt(j);
						com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p2 = e.getPointAt(j + 1);
						if (j != 0) linesManager.add(p1);
						Line l = new Line(p1.X, p1.Y, p2.X, p2.Y, e);
						linesManager.add(l);
					}
					if (addIcons)
					{
						for (int j = 0; j < e.IconCount; j++)
						{
							Icon ic = e.getIconAt(j);
							linesManager.add(ic);
						}
					}
				}
			}
		}

		/// <summary>
		/// Bubble sort of keyArray in ascending order that makes the same swaps in followArray,
		/// keeping pairs aligned. followArray must be at least as long as keyArray. Equal keys keep
		/// their order, because only a strictly greater key is swapped. Example: keys [3,1] and
		/// follow [7,9] become [1,3] and [9,7].
		/// </summary>
		public static void sortBiIntArray(int[] keyArray, int[] followArray)
		{
			for (int i = keyArray.Length - 1; i >= 1; i--)
				for (int j = 0; j < i; j++)
					if (keyArray[j] > keyArray[j + 1])
					{
						int tmp = keyArray[j];
						keyArray[j] = keyArray[j + 1];
						keyArray[j + 1] = tmp;
						tmp = followArray[j];
						followArray[j] = followArray[j + 1];
						followArray[j + 1] = tmp;
					}
		}

		/// <summary>
		/// Squared Euclidean distance, so callers can compare without a square root: (0,0) to (3,4)
		/// gives 25. Large coordinate differences can overflow int.
		/// </summary>
		public static int dist2(int x1, int y1, int x2, int y2)
		{
			return (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
		}

		/// <summary>
		/// Writes one line per vertex, then one per edge with its icons indented below. flags
		/// selects the optional fields. If the Reporter cannot open fileName, the method returns
		/// and writes nothing.
		/// </summary>
		public static void outputDump(ArrayList verticesArray, ArrayList edgesArray, string fileName, int flags)
		{
			Reporter dumpReporter = new Reporter();
			if (!dumpReporter.open(fileName))
			{
				return;
			}
			String s;
			if (verticesArray != null)
			{
				for (int i = 0; i < verticesArray.Count; i++)
				{
					VertexL cv = (VertexL)verticesArray[(i)];
					s = "node " + i + " : w = " + cv.Width + " h = " + cv.Height;
					if ((flags & Service.OutputSelected) != 0)
					{
						s += " selected = " + cv.Selected;
					}
					if ((flags & Service.OutputReshaped) != 0)
					{
						s += " reshaped = " + cv.Reshaped;
					}
					if ((flags & Service.OutputCoords) != 0)
					{
						s += " x = " + cv.Left + " y = " + cv.Top;
					}
					if (cv.ContainingNode != null)
					{
						s += " (inner)";
					}
					dumpReporter.outputString(s);
					// Edge lines name their ends by these indices, read back from vertex1 and
					// vertex2 below. Edges must therefore join vertices that appear in
					// verticesArray.
					cv.tempInt = i;
				}
			}
			if (edgesArray != null)
			{
				for (int i = 0; i < edgesArray.Count; i++)
				{
					EdgeL el = (EdgeL)edgesArray[(i)];
					int v1 = el.vertex1.tempInt;
					int v2 = el.vertex2.tempInt;
					s = "link " + i + " : from " + v1 + " to " + v2 + " vertical = " + el.isVertical();
					if ((flags & Service.OutputSelected) != 0)
					{
						s += " selected = " + el.Selected;
					}
					if ((flags & Service.OutputCoords) != 0)
					{
						for (int j = 0; j < el.PointCount; j++)
						{
							com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p = el.getPointAt(j);
							s += " " + p.X + " " + p.Y;
						}
					}
					dumpReporter.outputString(s);
					// Icon lines are written unless SkipIcons is set.
					if ((flags & Service.SkipIcons) == 0)
					{
						for (int j = 0; j < el.IconCount; j++)
						{
							Icon ic = el.getIconAt(j);
							String hor_pos, vert_pos;
							switch (ic.HorPos)
							{
								case Icon.NearSrcPos:
									hor_pos = "NearSrcPos";
									break;
								case Icon.NearDstPos:
									hor_pos = "NearDstPos";
									break;
								case Icon.MediumPos:
									hor_pos = "MediumPos";
									break;
								default:
									// Any horizontal position outside the three known constants
									// throws.
									throw new System.SystemException("SERV001");
							}
							switch (ic.VertPos)
							{
								case Icon.AboveLeftPos:
									vert_pos = "AboveLeftPos";
									break;
								case Icon.AboveRightPos:
									vert_pos = "AboveRightPos";
									break;
								case Icon.UnderLeftPos:
									vert_pos = "UnderLeftPos";
									break;
								case Icon.UnderRightPos:
									vert_pos = "UnderRightPos";
									break;
								case Icon.AsidePos:
									vert_pos = "Aside";
									break;
								case Icon.OnPos:
									vert_pos = "OnPos";
									break;
								default:
									throw new System.SystemException("SERV002");
							}
							s = "         icon " + j + " : w = " + ic.Width + " h = " + ic.Height
								+ " directed = " + ic.Directed + " horPos = " + hor_pos + " vertPos = " + vert_pos;
							if ((flags & Service.OutputSelected) != 0)
							{
								s += " selected = " + ic.Selected;
							}
							if ((flags & Service.OutputCoords) != 0)
							{
								s += " x = " + ic.X + " y = " + ic.Y + " sin = " + ic.Sin + " cos = " + ic.Cos;
							}
							dumpReporter.outputString(s);
						}
					}
				}
			}
			dumpReporter.close();
		}
	}
}
