/*
 * Runs a semi-automatic layout pass over a list of vertices and a list of edges. It first checks
 * each edge and marks which vertices, edges and icons are Selected, meaning they will be laid out
 * again. It then builds compact arrays of the affected vertices and edges, each vertex with its
 * own table of links. Items that stay fixed are registered with one shared LinesManager, and the
 * arrays go to the vertex, link and icon layouters in that order. When a single selected edge
 * carries a selected point, only that edge is rerouted. For some orientations every coordinate is
 * transposed before the layout steps and again after them.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	
	public sealed class Layouter:AbstractLayouter, com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter
	{
		private Optioner myOptioner;
		private ArrayList myVerticesArray;
		private ArrayList myEdgesArray;
		
		/// <summary>
		/// These arrays are built by makeVerticesAndEdges and are null when no vertex is affected.
		/// A vertex's index field is its position in myVertices.
		/// </summary>
		private VertexL[] myVertices;
		private EdgeL[] myEdges;
		
		private VerticesLayouter myVerticesLayouter;
		private LinksLayouter myLinksLayouter;
		private IconsLayouter myIconsLayouter;
		/// <summary>
		/// All three sub-layouters share this LinesManager. doLayout clears it on every pass and
		/// then adds the vertices, edges and icons that are not being laid out.
		/// </summary>
		private LinesManager myLinesManager;
		
		/// <summary>
		/// This is true for every orientation value except 1 and 2. It makes doLayout transpose
		/// before and after the layout steps, and it is passed to the link and icon layouters.
		/// </summary>
		private bool transponate_Renamed_Field;
		
		public Layouter(Optioner optioner)
		{
			myOptioner = optioner;
			myLinesManager = new LinesManager(myOptioner);
			myLinesManager.ConflictIgnorerBefore = new StandardIgnorer();
			int orientation = myOptioner.orientation;
			transponate_Renamed_Field = orientation != 2 && !(orientation == 1);
			myVerticesLayouter = new VerticesLayouter(myOptioner, myLinesManager);
			// The link routing strategy is fixed here for the lifetime of this Layouter.
			if (myOptioner.bOrthogonalMode)
			{
				myLinksLayouter = new OrthogonalLinksLayouter(myOptioner, myLinesManager, transponate_Renamed_Field);
			}
			else
			{
				myLinksLayouter = new StraightLinksLayouter(myOptioner, myLinesManager, transponate_Renamed_Field);
			}
			myIconsLayouter = new IconsLayouter(myOptioner, myLinesManager, transponate_Renamed_Field);
		}
		public void  doLayout(ArrayList verticesArray, ArrayList edgesArray)
		{
			myVerticesArray = verticesArray;
			myEdgesArray = edgesArray;

			// This runs before the selection pass, so a container widened here already has its new
			// width when it is registered or laid out.
			autoEnlargeContainerWithLinks();
			
			
			int i;
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				VertexL srcVertex = edge.vertex1;
				VertexL dstVertex = edge.vertex2;
				
				int count = edge.PointCount;
				
				// Every edge needs both end vertices. The first edge missing one stops the whole
				// pass, and edges already checked keep the marks they were given.
				if (srcVertex == null || dstVertex == null)
				{
					return ;
				}
				
				// For an edge with at least two points, an injection side of -1 at either end
				// selects the edge and reshapes the vertex at that end.
				if (count >= 2)
				{
					
					int srcSide = InjectionsAssigner.getInjectionSide(edge, true);
					int dstSide = InjectionsAssigner.getInjectionSide(edge, false);
					
					if (srcSide == - 1)
					{
						edge.Selected = true;
						srcVertex.Reshaped = true;
					}
					if (dstSide == - 1)
					{
						edge.Selected = true;
						dstVertex.Reshaped = true;
					}
				}
				
				// An ordinary edge with fewer than two points is always rerouted, and a lone point
				// is cleared first. A YLink is kept only with exactly 2 points between distinct
				// vertices, or exactly 4 points for a self-link.
				if (!edge.YLink)
				{
					if (count == 0)
					{
						edge.Selected = true;
					}
					else if (count == 1)
					{
						edge.resetPoints();
						edge.Selected = true;
					}
				}
				else
				{
					if (edge.vertex1 != edge.vertex2)
					{
						if (count != 2)
						{
							edge.Selected = true;
						}
					}
					else if (count != 4)
					{
						edge.Selected = true;
					}
					
					// A YLink that will be rerouted is reduced to its first and last points.
					// Example: points A,B,C become A,C. A one-point edge A gets a clone A', so it
					// becomes A,A' and its two ends are separate objects.
					if (edge.Selected && count > 0)
					{
						Point startPoint = edge.getPointAt(0);
						
						if (count == 1)
						{
							edge.addPoint((Point) startPoint.Clone());
							count = 2;
						}
						
						Point endPoint = edge.getPointAt(count - 1);
						
						edge.resetPoints();
						
						edge.addPoint(startPoint);
						edge.addPoint(endPoint);
					}
				}
				
				// A selected vertex pulls all of its edges into the layout and is reshaped. Every
				// selected edge also selects all of its icons.
				if (srcVertex.Selected || dstVertex.Selected)
				{
					edge.Selected = true;
				}
				if (srcVertex.Selected)
				{
					srcVertex.Reshaped = true;
				}
				if (dstVertex.Selected)
				{
					dstVertex.Reshaped = true;
				}
				if (edge.Selected)
				{
					for (int j = 0; j < edge.IconCount; j++)
					{
						edge.getIconAt(j).Selected = true;
					}
				}
			}
			
			makeVerticesAndEdges();
			
			myLinesManager.clear();
			
			Point selectedPoint = null;
			EdgeL selectedEdge = null;
			
			int numberOfSelectedEdges = 0;
			
			// Only one selected point may exist across all selected edges, and a second one
			// throws.
			if (myEdges != null)
			{
				int edgeIndex;
				for (edgeIndex = 0; edgeIndex < myEdges.Length; edgeIndex++)
				{
					EdgeL edge = myEdges[edgeIndex];
					if (edge.Selected)
					{
						numberOfSelectedEdges++;
						if (edge.SelectedPoint != null)
						{
							if (selectedPoint == null)
							{
								selectedPoint = (Point) edge.SelectedPoint;
								selectedEdge = edge;
							}
							else
							{
								throw new System.SystemException("SLAYTR001");
							}
						}
					}
				}
			}
			
			int selectedPointX = 0;
			int selectedPointY = 0;
			
			// In selected-point mode nothing is laid out when more than one edge is selected.
			// Otherwise only that edge is rerouted, and the method then checks that the same point
			// object is still in the edge at the same coordinates. Any mismatch throws. No
			// transposition happens on this path.
			if (selectedPoint != null)
			{
				if (numberOfSelectedEdges != 1)
				{
					return ;
				}
				
				selectedPointX = selectedPoint.X;
				selectedPointY = selectedPoint.Y;
				
				myLinksLayouter.layoutEdgeWithSelectedPoint(selectedEdge, myVertices, myEdges);
				
				if (selectedEdge.SelectedPoint != selectedPoint)
				{
					throw new System.SystemException("SLAYTR002");
				}
				
				i = selectedEdge.PointCount;
				int pointIndex;
				for (pointIndex = 0; pointIndex < i; pointIndex++)
				{
					if (selectedEdge.getPointAt(pointIndex) == selectedPoint)
						break;
				}
				
				if (pointIndex == i)
				{
					throw new System.SystemException("SLAYTR003");
				}
				
				if (selectedPoint.X != selectedPointX || selectedPoint.Y != selectedPointY)
				{
					throw new System.SystemException("SLAYTR004");
				}
				return ;
			}
			
			if (transponate_Renamed_Field)
				transponate();
			
			// An unselected vertex with no ContainingNode is registered and marked processed, and
			// every other vertex is unprocessed. The Processed flag is how the sub-layouters tell
			// fixed items from moving ones.
			for (i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				if (!vertex.Selected && vertex.ContainingNode == null)
				{
					myLinesManager.add(vertex);
					vertex.process();
				}
				else
				{
					vertex.unprocess();
				}
			}
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				if (!edge.Selected)
				{
					edge.addToLinesManager(myLinesManager);
					edge.process();
				}
				else
				{
					edge.unprocess();
				}
				for (int j = 0; j < edge.IconCount; j++)
				{
					Icon icon = edge.getIconAt(j);
					// An unselected icon whose Sin and Cos are both 0 is forced into the layout.
					if (!icon.Selected && icon.Sin == 0 && icon.Cos == 0)
					{
						icon.Selected = true;
					}
					if (!icon.Selected)
					{
						myLinesManager.add(icon);
						icon.process();
					}
					else
					{
						icon.unprocess();
					}
				}
			}
			
			// When no vertex was affected, both arrays are null and the vertex and link layouters
			// are skipped. The icon layouter still runs over the full edge list.
			if (myVertices != null)
			{
				myVerticesLayouter.doLayout(myVertices, myEdges);
			}
			if (myEdges != null)
			{
				myLinksLayouter.doLayout(myVertices, myEdges);
			}
			
			myIconsLayouter.doLayout(myEdgesArray);
			
			// This second transposition turns the coordinates back, so callers see them in their
			// own orientation.
			if (transponate_Renamed_Field)
				transponate();
		}
		/// <summary>
		/// Vertices are numbered in three rounds. Selected vertices come first, then the ends of
		/// selected edges, then the far end of any edge that already has one numbered end. Example:
		/// if A is selected it gets index 0, and an unselected edge A–B then gives B index 1 in the
		/// third round.
		/// </summary>
		private void  makeVerticesAndEdges()
		{
			
			myVertices = null;
			myEdges = null;
			
			int numberOfVisibleVertices;

			int i;
			for (i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				vertex.index = - 1;
				vertex.myNumberOfLinks = 0;
				vertex.myLinks = null;
			}
			
			numberOfVisibleVertices = 0;
			
			for (i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				if (vertex.Selected)
				{
					vertex.index = numberOfVisibleVertices++;
				}
			}
			
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				if (edge.Selected)
				{
					VertexL vertex1 = edge.vertex1;
					VertexL vertex2 = edge.vertex2;
					if (vertex1.index == - 1)
					{
						vertex1.index = numberOfVisibleVertices++;
					}
					if (vertex2.index == - 1)
					{
						vertex2.index = numberOfVisibleVertices++;
					}
				}
			}
			
			if (numberOfVisibleVertices == 0)
			{
				return ;
			}
			
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				VertexL vertex1 = edge.vertex1;
				VertexL vertex2 = edge.vertex2;
				if (vertex1.index != - 1)
				{
					if (vertex2.index == - 1)
					{
						vertex2.index = numberOfVisibleVertices++;
					}
				}
				else if (vertex2.index != - 1)
				{
					vertex1.index = numberOfVisibleVertices++;
				}
			}
			
			myVertices = new VertexL[numberOfVisibleVertices];
			
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				VertexL vertex1 = edge.vertex1;
				VertexL vertex2 = edge.vertex2;
				// Each vertex's link count includes every edge touching it, and a self-link is
				// counted once. For a numbered vertex each of those edges fills one slot, so
				// tempInt ends equal to myNumberOfLinks.
				vertex1.myNumberOfLinks++;
				if (vertex1 != vertex2)
				{
					vertex2.myNumberOfLinks++;
				}
			}
			
			for (i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				int vertexIndex = vertex.index;
				if (vertexIndex != - 1)
				{
					myVertices[vertexIndex] = vertex;
					// tempInt is reused here as the write position while the link array is filled.
					vertex.myLinks = new Link[vertex.myNumberOfLinks];
					vertex.tempInt = 0;
				}
			}
			
			int numberOfVisibleEdges = 0;
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				if (edge.vertex1.index != - 1 || edge.vertex2.index != - 1)
				{
					numberOfVisibleEdges++;
				}
			}
			
			myEdges = new EdgeL[numberOfVisibleEdges];
			
			int edgeIndex = 0;
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				VertexL vertex1 = edge.vertex1;
				VertexL vertex2 = edge.vertex2;
				int vertex1Index = vertex1.index;
				int vertex2Index = vertex2.index;
				if (vertex1Index != - 1 || vertex2Index != - 1)
				{
					myEdges[edgeIndex++] = edge;
					if (vertex1Index != - 1)
					{
						Link link1 = new Link();
						vertex1.myLinks[vertex1.tempInt++] = link1;
						link1.myVertex = vertex2;
						link1.myEdge = edge;
						// iDirected is 1 on the source side, -1 on the destination side and 0 for
						// a self-link. A self-link gets only the source-side link.
						link1.iDirected = (vertex2 == vertex1)?0:1;
					}
					if (vertex2Index != - 1 && vertex2 != vertex1)
					{
						Link link2 = new Link();
						vertex2.myLinks[vertex2.tempInt++] = link2;
						link2.myVertex = vertex1;
						link2.myEdge = edge;
						link2.iDirected = - 1;
					}
				}
			}
		}
		/// <summary>
		/// Every vertex, edge point and icon in the full input lists is transposed, whether
		/// selected or not. This keeps fixed items in the same coordinate frame as the items being
		/// laid out.
		/// </summary>
		private void  transponate()
		{
			int i;
			for (i = 0; i < myVerticesArray.Count; i++)
			{
				((VertexL) myVerticesArray[i]).transponate();
			}
			for (i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edgeL = (EdgeL) myEdgesArray[i];
				int count = edgeL.PointCount;
				for (int j = 0; j < count; j++)
				{
					edgeL.getPointAt(j).transponate();
				}
				count = edgeL.IconCount;
				for (int j = 0; j < count; j++)
				{
					edgeL.getIconAt(j).transponate();
				}
			}
		}
		
		/// <summary>
		/// Only one-point edges between a vertex and its direct container are checked, with the
		/// container at either end.
		/// </summary>
		private void autoEnlargeContainerWithLinks()
		{
			for (int i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				if (edge.PointCount == 1)
				{
					VertexL vertex1 = edge.vertex1;
					VertexL vertex2 = edge.vertex2;
					if (vertex1 != null && vertex2 != null)
					{
						if (vertex1.myContainingVertex == vertex2)
						{
							checkContainerToEnlarge(vertex1, vertex2);
						}
						else if (vertex2.myContainingVertex == vertex1)
						{
							checkContainerToEnlarge(vertex2, vertex1);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Only the right-side distance is tested. If it is below 20, the container grows until the
		/// gap is 20. Example: container right 200 and inner right 190 give a gap of 10, so the
		/// width grows by 10. With inner right 210 the gap is -10, so the width grows by 30.
		/// </summary>
		private void checkContainerToEnlarge(VertexL innerV, VertexL containerV)
		{
			int outerGapOnHorizont = 20;
			int[] ds = new int[]{System.Math.Abs(containerV.Left - innerV.Left), System.Math.Abs(containerV.Right - innerV.Right), System.Math.Abs(containerV.Top - innerV.Top), System.Math.Abs(containerV.Bottom - innerV.Bottom)};
			int dx1 = ds[1];
			if (dx1 < outerGapOnHorizont)
			{
				int deltaWith = System.Math.Abs(outerGapOnHorizont - (containerV.Right - innerV.Right));
				int newWidth = containerV.Width + deltaWith;
				containerV.Width = newWidth;
				containerV.ShouldBeResized = true;
			}
		}
	}
}
