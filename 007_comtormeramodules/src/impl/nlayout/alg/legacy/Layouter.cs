/*
 * Runs one of three layout engines, chosen by layoutType (1 auto, 2 increment, 3 semiauto), and
 * prepares the graph around that run. doLayout flips reversed links so the engine sees them in the
 * forward direction, then flips them back afterwards. For types 1 and 2 it also hides nested
 * vertices: it hands the engine only top-level vertices and reroutes edges to containers.
 * Afterwards it restores the nesting and runs a semiauto pass. The saved, inner and rerouted
 * collections are filled by extractInnerNodes and emptied by restoreInnerNodes, so they hold data
 * only during one doLayout call.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public sealed class Layouter : AbstractLayouter, com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter
	{
		public Layouter(Optioner optioner)
		{
			myOptioner = optioner;
			// The engine is fixed at construction and reused by every doLayout call on this
			// instance.
			switch (optioner.layoutType)
			{
				case 1: 
					myLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.auto.Layouter(optioner);
					break;
				
				case 2: 
					myLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.increment.Layouter(optioner);
					break;
				
				case 3: 
					myLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.semiauto.Layouter(optioner);
					break;
				
				default: 
					// Any layoutType other than 1, 2 or 3 is rejected here, before a layout can
					// run.
					throw new System.SystemException();
			}
		}
		
		public void  doLayout(System.Collections.ArrayList verticesArray, System.Collections.ArrayList edgesArray)
		{
			myVerticesArray = verticesArray;
			myEdgesArray = edgesArray;
			// In non-orthogonal mode every edge's group id is reset to 0 before layout.
			if (!myOptioner.bOrthogonalMode)
			{
				for (int i = 0; i < myEdgesArray.Count; i++)
				{
					EdgeL edge = (EdgeL) myEdgesArray[i];
					edge.GroupId = 0;
				}
			}
			if (myOptioner.layoutType == 1 || myOptioner.layoutType == 2)
				extractInnerNodes();
			// Swaps the ends of each edge with Directed == 2; the second call after layout swaps
			// them back, so the engine handles all links in one direction.
			processReversedLinks();
			try
			{
				// Exceptions from the engine are swallowed, so the reverse flip and the nesting
				// restore below still run on whatever positions it left.
				myLayouter.doLayout(myVerticesArray, myEdgesArray);
			}
			catch (System.Exception)
			{
			}
			// Undoing the flip also reverses the points the engine routed, so they again run from
			// the original vertex1 to vertex2.
			processReversedLinks();
			if (myOptioner.layoutType == 1 || myOptioner.layoutType == 2)
			{
				// restoreInnerNodes returns true only if extraction actually moved something
				// aside.
				if (restoreInnerNodes())
				{
					// The follow-up semiauto pass starts with every vertex unselected and, for
					// type 2 only, with every icon on every edge selected.
					for (int i = 0; i < myVerticesArray.Count; i++)
					{
						VertexL vertex = (VertexL) myVerticesArray[i];
						vertex.Selected = false;
					}
					if (myOptioner.layoutType == 2)
					{
						for (int i = 0; i < myEdgesArray.Count; i++)
						{
							EdgeL edge = (EdgeL) myEdgesArray[i];
							for (int j = 0; j < edge.IconCount; j++)
								edge.getIconAt(j).Selected = true;
						}
					}
					try
					{
						new com.tormera.modules.impl.nlayout.alg.legacy.semiauto.Layouter(myOptioner).doLayout(myVerticesArray, myEdgesArray);
					}
					catch (System.Exception)
					{
					}
				}
			}
		}
		
		/// <summary>
		/// For each reversed edge this swaps the endpoints, reverses the point order (A, B, C
		/// becomes C, B, A) and swaps icon HorPos 1 and 2; other HorPos values stay. Applying it
		/// twice restores the edge.
		/// </summary>
		private void  processReversedLinks()
		{
			for (int i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				if (edge.Directed == 2)
				{
					VertexL temp = edge.vertex1;
					edge.vertex1 = edge.vertex2;
					edge.vertex2 = temp;
					// Points are copied out first because resetPoints empties the edge's list
					// before they are re-added backwards.
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point[] points = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point[edge.PointCount];
					for (int j = 0; j < points.Length; j++)
						points[j] = edge.getPointAt(j);
					edge.resetPoints();
					for (int j = points.Length - 1; j >= 0; j--)
						edge.addPoint(points[j]);
					for (int j = 0; j < edge.IconCount; j++)
					{
						Icon icon = edge.getIconAt(j);
						if (icon.HorPos == 1)
							icon.HorPos = 2;
						else if (icon.HorPos == 2)
							icon.HorPos = 1;
					}
				}
			}
		}
		
		/// <summary>
		/// The first loop only checks whether any vertex is contained. If none is, the method
		/// returns with the saved arrays still null, and the later restore does nothing. Otherwise
		/// nested vertices are moved to coordinates relative to their outermost container. For
		/// example, (150, 80) inside a top container at (100, 50) becomes (50, 30).
		/// </summary>
		private void  extractInnerNodes()
		{
			System.Collections.ArrayList outerVertices = null;
			System.Collections.ArrayList outerEdges = null;
			for (int i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				if (vertex.myContainingVertex != null)
				{
					outerVertices = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
					outerEdges = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
					myInnerVerticesArray = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
					myInnerEdgesArray = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
					myReroutedEdgesArray = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
					myReroutedEdgeToSrcMap = new System.Collections.Hashtable();
					myReroutedEdgeToDstMap = new System.Collections.Hashtable();
					break;
				}
			}
			if (outerVertices == null)
				return ;
			for (int i = 0; i < myVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myVerticesArray[i];
				VertexL top = getTopContainingVertex(vertex);
				if (top != null)
				{
					myInnerVerticesArray.Add(vertex);
					vertex.X = vertex.X - top.X;
					vertex.Y = vertex.Y - top.Y;
				}
				else
					outerVertices.Add(vertex);
			}
			for (int i = 0; i < myEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myEdgesArray[i];
				VertexL src = edge.vertex1;
				VertexL dst = edge.vertex2;
				VertexL srcTop = getTopContainingVertex(src);
				VertexL dstTop = getTopContainingVertex(dst);
				// Edges whose ends both lie outside every container stay as they are in the outer
				// list.
				if (srcTop == null && dstTop == null)
				{
					outerEdges.Add(edge);
				}
				else if ((object) srcTop != (object) dstTop)
				{
					myReroutedEdgesArray.Add(edge);
					if (srcTop != null)
					{
						myReroutedEdgeToSrcMap[edge] = src;
						edge.vertex1 = srcTop;
					}
					if (dstTop != null)
					{
						myReroutedEdgeToDstMap[edge] = dst;
						edge.vertex2 = dstTop;
					}
					outerEdges.Add(edge);
				}
				else
				{
					// Both ends share one top container, so the edge is hidden from the engine.
					// Its points and icons move with the vertices into container-relative
					// coordinates.
					myInnerEdgesArray.Add(edge);
					for (int j = 0; j < edge.PointCount; j++)
					{
						com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point point = edge.getPointAt(j);
						point.X = point.X - srcTop.X;
						point.Y = point.Y - srcTop.Y;
					}
					for (int j = 0; j < edge.IconCount; j++)
					{
						Icon icon = edge.getIconAt(j);
						icon.X = icon.X - srcTop.X;
						icon.Y = icon.Y - srcTop.Y;
					}
				}
			}
			// The engine only sees the outer lists, and the full lists are kept for restoring.
			mySavedVerticesArray = myVerticesArray;
			mySavedEdgesArray = myEdgesArray;
			myVerticesArray = outerVertices;
			myEdgesArray = outerEdges;
		}
		
		/// <summary>
		/// Reverses extraction. Rerouted edges get their original ends back, and inner vertices,
		/// points and icons are shifted by their top container's position after layout. A container
		/// moved to (300, 50) places that (50, 30) vertex at (350, 80), so contents follow their
		/// container.
		/// </summary>
		private bool restoreInnerNodes()
		{
			if (mySavedVerticesArray == null)
				return false;
			for (int i = 0; i < myReroutedEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myReroutedEdgesArray[i];
				VertexL src = (VertexL) myReroutedEdgeToSrcMap[edge];
				if (src != null)
					edge.vertex1 = src;
				VertexL dst = (VertexL) myReroutedEdgeToDstMap[edge];
				if (dst != null)
					edge.vertex2 = dst;
			}
			for (int i = 0; i < myInnerVerticesArray.Count; i++)
			{
				VertexL vertex = (VertexL) myInnerVerticesArray[i];
				VertexL top = getTopContainingVertex(vertex);
				vertex.X = vertex.X + top.X;
				vertex.Y = vertex.Y + top.Y;
			}
			for (int i = 0; i < myInnerEdgesArray.Count; i++)
			{
				EdgeL edge = (EdgeL) myInnerEdgesArray[i];
				VertexL top = getTopContainingVertex(edge.vertex1);
				for (int j = 0; j < edge.PointCount; j++)
				{
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point point = edge.getPointAt(j);
					point.X = point.X + top.X;
					point.Y = point.Y + top.Y;
				}
				for (int j = 0; j < edge.IconCount; j++)
				{
					Icon icon = edge.getIconAt(j);
					icon.X = icon.X + top.X;
					icon.Y = icon.Y + top.Y;
				}
			}
			// All extraction state is cleared, so the next doLayout starts from nothing.
			myVerticesArray = mySavedVerticesArray;
			myEdgesArray = mySavedEdgesArray;
			mySavedVerticesArray = null;
			mySavedEdgesArray = null;
			myInnerVerticesArray = null;
			myInnerEdgesArray = null;
			myReroutedEdgesArray = null;
			myReroutedEdgeToSrcMap = null;
			myReroutedEdgeToDstMap = null;
			return true;
		}
		
		/// <summary>
		/// Returns null for an uncontained vertex, otherwise the outermost ancestor, not the
		/// immediate container.
		/// </summary>
		private static VertexL getTopContainingVertex(VertexL v)
		{
			if (v.myContainingVertex == null)
				return null;
			do 
			{
				v = v.myContainingVertex;
			}
			while (v.myContainingVertex != null);
			return v;
		}
		
		private AbstractLayouter myLayouter;
		private Optioner myOptioner;
		private System.Collections.ArrayList myVerticesArray;
		private System.Collections.ArrayList myEdgesArray;
		/// <summary>
		/// Non-null only between extraction and restore; restoreInnerNodes uses it as the sign that
		/// extraction happened.
		/// </summary>
		private System.Collections.ArrayList mySavedVerticesArray;
		private System.Collections.ArrayList mySavedEdgesArray;
		private System.Collections.ArrayList myInnerVerticesArray;
		private System.Collections.ArrayList myInnerEdgesArray;
		private System.Collections.ArrayList myReroutedEdgesArray;
		private System.Collections.Hashtable myReroutedEdgeToSrcMap;
		private System.Collections.Hashtable myReroutedEdgeToDstMap;
	}
}
