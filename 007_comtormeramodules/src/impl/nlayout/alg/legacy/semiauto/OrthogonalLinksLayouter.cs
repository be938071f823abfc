/*
 * Reroutes graph edges as chains of horizontal and vertical segments, either for all selected
 * edges (doLayout) or around one dragged bend point (layoutEdgeWithSelectedPoint). doLayout runs a
 * fixed pipeline: it drops collinear bends, temporarily redirects each edge group that contains a
 * selected edge to a wide zero-height dummy vertex, cuts end segments that come too close to their
 * vertices, assigns injection sides in strong mode, rebuilds the routes, and folds the dummies
 * back before removing cycles and redundant bends. The steps share state: createDummies saves the
 * original arrays in myOldVertices and myOldEdges, and removeDummies restores them only when
 * dummies exist.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{

	using Point = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point;

	/// <summary> Класс, размещающий ребра графа, строя их только из
	/// ортогональных отрезков. 
	/// 
	/// </summary>
	internal sealed class OrthogonalLinksLayouter:LinksLayouter
	{
		/// <summary>
		/// Vertex and edge arrays as they were before the dummies were appended; removeDummies puts
		/// them back into myVertices and myEdges.
		/// </summary>
		private VertexL[] myOldVertices;
		private EdgeL[] myOldEdges;
		/// <summary>
		/// Dummy vertices and edges built by createDummy during one doLayout call; createDummies
		/// clears them, and a non-empty dummyVertices tells removeDummies that the arrays were
		/// extended.
		/// </summary>
		private System.Collections.ArrayList dummyVertices = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		private System.Collections.ArrayList dummyEdges = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
	    	
		public OrthogonalLinksLayouter(Optioner optioner, com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager linesManager, bool transponate):base(optioner, linesManager, transponate)
		{
		}
		
		//:CSpecification [commonLayout, layoutEdges]
		public  override void  doLayout(VertexL[] vertices, EdgeL[] edges)
		{
			// These are layouter fields that every helper below reads instead of parameters, and
			// createDummies may replace them with extended arrays.
			myVertices = vertices;
			myEdges = edges;
			
			// Collinear bends are removed first so that the end segments examined by
			// setOldInjectionKind and cutSegments are real turns.
			removeUselessPoints();
			// Runs before the assigner starts so that the assigner sees the extended arrays,
			// including the dummy vertices and edges.
			createDummies();
			
			myInjectionsAssigner.start(myVertices, myEdges);
			// For each selected edge, records the orientation its end segments had before cutting,
			// in srcWas and dstWas.
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					setOldInjectionKind(edge, true);
					setOldInjectionKind(edge, false);
				}
			}
			// Trimming must happen after the old kinds are recorded, because it deletes the very
			// end points they were read from.
			cutSegments();
			myInjectionsAssigner.setStrongMode();
			myInjectionsAssigner.assignInjections();
			
			// Dummies are folded back only after injections are made, and removeDummies appends
			// each dummy edge's points as they stand at that moment.
			makeInjections();
			removeDummies();
			removeCycles();
			// A second pass is needed because the appended dummy points and new bends can leave
			// collinear triples.
			removeUselessPoints();
			
			addToLinesManager();
		}
		
		//:CSpecification [layoutEdges]
		private void  cutSegments()
		{
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
                // Only selected edges that are not loops and not YLink are trimmed, and only at an
                // end whose srcChange or dstChange flag is set.
                if (edge.Selected && edge.vertex1 != edge.vertex2 && !edge.YLink)
				{
					if (edge.srcChange)
					{
						cutSegments(edge, true);
					}
					if (edge.dstChange)
					{
						cutSegments(edge, false);
					}
				}
			}
		}
		
		//:CSpecification [cutSegments]
		private void  cutSegments(EdgeL edge, bool srcFlag)
		{
			// Each call looks at the end segment (p at the end, p2 next to it). When the vertex
			// box reaches within nRectanglesSpace of p2 along that segment's direction, it deletes
			// p and recurses, so p2 becomes the new end.
			int count = edge.PointCount;
			// With two or fewer points there is nothing left to trim, so the route is reset;
			// changeInjections has a separate branch that builds such short routes from scratch.
			if (count <= 2)
			{
				edge.resetPoints();
				return ;
			}
			bool cut = false;
			Point p = edge.getPointAt(srcFlag?0:count - 1);
			Point p2 = edge.getPointAt(srcFlag?1:count - 2);
			VertexL vertex = srcFlag?edge.vertex1:edge.vertex2;
			
			//      left
			//       ^^^
			//       ||| 
			// bottom\+/ Top
			//       \+/
			//        +
			//       / \
			//      /   \
			//         right
			
			int dx = p.X - p2.X;
			int dy = p.Y - p2.Y;
			// Example: p=(10,100), p2=(10,80) is vertical with dy>0; with vertex.Top=90 and
			// nRectanglesSpace=20, 90 < 80+20 holds and p is cut. A diagonal end segment matches
			// neither branch and is never cut.
			if (dx == 0)
			{
				if (dy > 0)
				{
					cut = vertex.Top < p2.Y + myOptioner.nRectanglesSpace;
				}
				else
				{
					cut = vertex.Bottom > p2.Y - myOptioner.nRectanglesSpace;
				}
			}
			else if (dy == 0)
			{
				if (dx > 0)
				{
					cut = vertex.Left < p2.X + myOptioner.nRectanglesSpace;
				}
				else
				{
					cut = vertex.Right > p2.X - myOptioner.nRectanglesSpace;
				}
			}
			// The recursion ends because each call deletes one point until the count-at-most-two
			// branch is reached or the test fails.
			if (cut)
			{
				edge.deletePointAt(srcFlag?0:count - 1);
				cutSegments(edge, srcFlag);
			}
		}
		
		//:CSpecification [cutSegments]
		protected internal override void  changeInjections(EdgeL edge)
		{
			// Each end is taken from its injection point when a side is assigned, and otherwise
			// from the current first or last point.
			int length = edge.PointCount;
			Point p1;
			if (edge.srcInject != EdgeL.NO)
			{
				p1 = edge.SrcInjectionPoint;
			}
			else
			{
				p1 = edge.getPointAt(0);
			}
			Point p2;
			if (edge.dstInject != EdgeL.NO)
			{
				p2 = edge.DstInjectionPoint;
			}
			else
			{
				p2 = edge.getPointAt(length - 1);
			}
			// Short routes are rebuilt. TL and BL injections leave vertically and the others
			// horizontally, which gives a straight line, an L with one bend, or a Z bending at the
			// midpoint. Example: both vertical, p1=(0,0), p2=(40,100) gives
			// (0,0),(0,50),(40,50),(40,100).
			if (length <= 2)
			{
				edge.resetPoints();
				int i_srcInject = edge.srcInject;
				int i_dstInject = edge.dstInject;
				bool src_vertical = i_srcInject == EdgeL.TL || i_srcInject == EdgeL.BL;
				bool dst_vertical = i_dstInject == EdgeL.TL || i_dstInject == EdgeL.BL;
				if (src_vertical)
				{
					if (dst_vertical)
					{
						// Vertically aligned ends need no bend, so the early return keeps the
						// route at two points.
						if (p1.X == p2.X)
						{
							edge.addPoint(p1);
							edge.addPoint(p2);
							return ;
						}
						int middleY = (p1.Y + p2.Y) / 2;
						edge.addPoint(p1);
						edge.addPoint(new Point(p1.X, middleY, edge));
						edge.addPoint(new Point(p2.X, middleY, edge));
						edge.addPoint(p2);
					}
					else
					{
						// A vertical start and a horizontal end meet in one bend at p1's X and
						// p2's Y.
						edge.addPoint(p1);
						edge.addPoint(new Point(p1.X, p2.Y, edge));
						edge.addPoint(p2);
					}
				}
				else if (!dst_vertical)
				{
					if (p1.Y == p2.Y)
					{
						edge.addPoint(p1);
						edge.addPoint(p2);
						return ;
					}
					int middleX = (p1.X + p2.X) / 2;
					edge.addPoint(p1);
					edge.addPoint(new Point(middleX, p1.Y, edge));
					edge.addPoint(new Point(middleX, p2.Y, edge));
					edge.addPoint(p2);
				}
				else
				{
					// A horizontal start and a vertical end meet in one bend at p2's X and p1's Y.
					edge.addPoint(p1);
					edge.addPoint(new Point(p2.X, p1.Y, edge));
					edge.addPoint(p2);
				}
			}
			else
			{
				// Longer routes keep their interior bends, and only the two ends are moved.
				changeInjection(edge, true);
				changeInjection(edge, false);
			}
		}
		
		//:CSpecification [changeInjections]
		private void  changeInjection(EdgeL edge, bool srcFlag)
		{
			// Moves the end to the injection point and gives the adjacent bend the same X
			// (vertical injection) or Y (horizontal injection) so that the end segment stays
			// axis-parallel. The point beyond that neighbour is not adjusted.
			int length = edge.PointCount;
			Point p1 = edge.getInjectionPoint(srcFlag);
			int i_inject = srcFlag?edge.srcInject:edge.dstInject;
			bool vertical = i_inject == EdgeL.TL || i_inject == EdgeL.BL;
			Point p2 = edge.getPointAt(srcFlag?1:length - 2);
			edge.setPointAt(srcFlag?0:length - 1, p1);
			if (vertical)
			{
				p2.X = p1.X;
			}
			else
			{
				p2.Y = p1.Y;
			}
		}
		
		//:CSpecification [removeUselessPoints, commonLayout, layoutEdges]
		private bool  removeUselessPoints()
		{
			bool result = false;
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					if (removeUselessPoints(myEdges[i]))
					{
						result = true;
					}
				}
			}
			return result;
		}
		
		//:CSpecification [removeUselessPoints(void)]
		private bool  removeUselessPoints(EdgeL edge)
		{
			// Deletes interior points that lie on one horizontal or vertical line with both
			// neighbours, except the selected point. i is stepped back so the point that slides
			// into position i is tested as well. Example: (0,0),(0,5),(0,10) loses (0,5).
			bool result = false;
			for (int i = 1; i < edge.PointCount - 1; i++)
			{
				Point p = edge.getPointAt(i);
				if (edge.SelectedPoint != p)
				{
					Point p1 = edge.getPointAt(i - 1);
					Point p2 = edge.getPointAt(i + 1);
					// If p1 and p share X, only a fully vertical run counts; otherwise all three
					// points must share Y.
					if (p1.X == p.X ? p.X == p2.X : (p1.Y == p.Y && p.Y == p2.Y))
					{
						edge.deletePointAt(i);
						i--;
						result = true;
					}
				}
			}
			return result;
		}
		
		//:CSpecification [assignOldInjectionKinds]
		private void  setOldInjectionKind(EdgeL edge, bool srcFlag)
		{
			// Only an X match is tested, so any end segment that is not vertical, a diagonal
			// included, is recorded as Horizontal.
			int length = edge.PointCount;
			if (length < 2)
			{
				return ;
			}
			Point p1 = edge.getPointAt(srcFlag?0:length - 1);
			Point p2 = edge.getPointAt(srcFlag?1:length - 2);
			int kind = p1.X == p2.X?EdgeL.Vertical:EdgeL.Horizontal;
			if (srcFlag)
			{
				edge.srcWas = kind;
			}
			else
			{
				edge.dstWas = kind;
			}
		}
		
		/// <summary> For all groups where no edge was selected creates
		/// dummy vertex and dummy edge. This causes
		/// injection assignment to assign injections
		/// to the selected edges.
		/// </summary>
		//:CSpecification [assignInjections(void)]
		private void  createDummies()
		{
			// Group links are cleared first so that createEdgesGroups rebuilds them for every
			// vertex.
			int i;
			EdgeL edge;
			for (i = 0; i < myEdges.Length; i++)
			{
				edge = myEdges[i];
				edge.myGroup = null;
			}
			int j;
			VertexL vertex;
			for (j = 0; j < myVertices.Length; j++)
			{
				vertex = myVertices[j];
				Service.createEdgesGroups(vertex, - 1);
			}
			bool found = false;
			// After this loop, tempFlag is false exactly for the groups that hold at least one
			// selected edge, and those are the ones that get a dummy.
			for (int k = 0; k < myEdges.Length; k++)
			{
				EdgesGroup group = myEdges[k].myGroup;
				if (group != null)
				{
					EdgeL[] edges = group.myEdges;
					int m = 0;
					for (; m < edges.Length; m++)
					{
						if (edges[m].Selected)
							break;
					}
					if (m != edges.Length)
					{
						group.tempFlag = false;
						found = true;
					}
					else
					{
						group.tempFlag = true;
					}
				}
			}
			dummyVertices.Clear();
			dummyEdges.Clear();
			if (found)
			{
				// Several edges refer to the same group, so tempFlag is set right after the dummy
				// is made, which gives each group exactly one dummy.
				for (int k = 0; k < myEdges.Length; k++)
				{
					EdgesGroup group = myEdges[k].myGroup;
					if (group != null)
					{
						if (!group.tempFlag)
						{
							createDummy(group);
							group.tempFlag = true;
						}
					}
				}
				// The arrays are extended and links rebuilt only when at least one dummy was made,
				// and that is the only case in which myOldVertices and myOldEdges are refreshed.
				setMyVertices();
				setMyEdges();
				updateLinks();
				for (int k = 0; k < myEdges.Length; k++)
				{
					myEdges[k].myGroup = null;
				}
			}
		}
		
		//:CSpecification [assignInjections(void)]
		private void  removeDummies()
		{
			// No dummies means the arrays were never extended and there is nothing to restore.
			if (dummyVertices.Count == 0)
			{
				return ;
			}
			myVertices = myOldVertices;
			myEdges = myOldEdges;
			// Each edge still aimed at a dummy is reattached to the real vertex, gets clones of
			// the dummy edge's points appended so that group edges do not share point objects, and
			// is marked selected.
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.vertex2.isDummy)
				{
					EdgeL tempEdge = edge.vertex2.tempEdge;
					edge.vertex2 = edge.vertex2.tempVertex;
					for (int j = 0; j < tempEdge.PointCount; j++)
					{
						edge.addPoint((Point) tempEdge.getPointAt(j).Clone());
					}
					edge.Selected = true;
				}
			}
			// Links must be rebuilt because vertex2 references changed and the dummy vertices are
			// no longer in the arrays.
			updateLinks();
		}
		
		/// <summary> Creates dummy vertext and dummy edge.
		/// </summary>
		/// <param name="group">edges group. All edges in the group have the same
		/// vertex as second end.
		/// </param>
		//:CSpecification [assignDummies(void)]
		private void  createDummy(EdgesGroup group)
		{
			// Replaces the shared target of the group with a zero-height, very wide horizontal
			// strip at row newY, plus a dummy edge from that strip into the real vertex2. Each
			// group edge is then cut back to end on that row.
			EdgeL[] edges = group.myEdges;
			VertexL vertex2 = group.vertex2;
			VertexL newVertex = new VertexL();
			EdgeL newEdge = new EdgeL();
			newVertex.isDummy = true;
			newVertex.tempVertex = vertex2;
			newVertex.tempEdge = newEdge;
			newVertex.X = System.Int32.MinValue / 4 + 1;
			newVertex.Width = System.Int32.MaxValue / 2;
			newVertex.Height = 0;
			newEdge.vertex1 = newVertex;
			newEdge.vertex2 = vertex2;
			
			// -------------------
			// init newVertex.Y:
			// find any edge of the group that has at least three
			// points and has next but last point above or below
			// the vertex
			int newY = System.Int32.MaxValue;
			// The next-to-last Y of the first selected edge whose ends are not Reshaped wins at
			// once. Otherwise the Y closest outside vertex2's Top–Bottom span is used; values
			// inside the span keep delta at MaxValue and are never chosen. With no candidate, the
			// row goes 30 below vertex2.
			int minDelta = System.Int32.MaxValue;
			for (int i = 0; i < edges.Length; i++)
			{
				EdgeL edge = edges[i];
				int count = edge.PointCount;
				if (count > 2)
				{
					int y = edge.getPointAt(count - 2).Y;
					if (edge.Selected && !edge.vertex1.Reshaped && !edge.vertex2.Reshaped)
					{
						newY = y;
						break;
					}
					int delta = System.Int32.MaxValue;
					if (y > vertex2.Bottom)
					{
						delta = y - vertex2.Bottom;
					}
					else if (y < vertex2.Top)
					{
						delta = vertex2.Top - y;
					}
					if (delta < minDelta)
					{
						minDelta = delta;
						newY = y;
					}
				}
			}
			if (newY == System.Int32.MaxValue)
			{
				newY = vertex2.Bottom + 30;
			}
			newVertex.Y = newY;
			
			// -------------------
			// find any edge that ends in top or bottom point 
			// of the second vertex
			int sharedX = System.Int32.MaxValue;
			// sharedX is the X where an edge meets vertex2's top or bottom. A selected edge with
			// unreshaped ends stops the search; otherwise the last match wins.
			for (int i = 0; i < edges.Length; i++)
			{
				EdgeL edge = edges[i];
				int count = edge.PointCount;
				if (count != 0)
				{
					Point pp = edge.getPointAt(count - 1);
					if (pp.Y == vertex2.Top || pp.Y == vertex2.Bottom)
					{
						sharedX = pp.X;
						if (edge.Selected && !edge.vertex1.Reshaped && !edge.vertex2.Reshaped)
						{
							break;
						}
					}
				}
			}
			
			// With a shared X, the dummy edge becomes one vertical segment from the strip to
			// vertex2.Bottom and stays unselected unless vertex2 is Reshaped. Without one, the
			// dummy edge has no points and is selected.
			if (sharedX != System.Int32.MaxValue)
			{
				Point p = new Point(sharedX, newY, newEdge);
				Point p1 = new Point(sharedX, vertex2.Bottom, newEdge);
				newEdge.addPoint(p);
				newEdge.addPoint(p1);
				if (vertex2.Reshaped)
				{
					newEdge.Selected = true;
				}
			}
			else
			{
				newEdge.Selected = true;
			}
			
			for (int i = 0; i < edges.Length; i++)
			{
				EdgeL edge = edges[i];
				// Processed edges are taken out of the lines manager before their points change.
				if (edge.Processed)
				{
					edge.removeFromLinesManager(myLinesManager);
					edge.unprocess();
				}
				edge.vertex2 = newVertex;
				
				// ------------------------- 
				// remove last two points:
				int count = edge.PointCount;
				// Trims the part that led into vertex2: a vertical last segment loses two points,
				// a horizontal one loses one, and the new last point moves to row newY. Example:
				// (0,0),(0,50),(100,50),(100,200) keeps (0,0),(0,newY).
				if (count != 0)
				{
					Point p1 = edge.getPointAt(count - 1);
					Point p2 = edge.getPointAt(count - 2);
					if (p1.X == p2.X)
					{
						edge.deletePointAt(count - 1);
						edge.deletePointAt(count - 2);
						// Three points with a vertical end would leave a single point, so the
						// route is emptied instead.
						if (count == 3)
						{
							edge.deletePointAt(0);
						}
						else if (count > 3)
						{
							edge.getPointAt(count - 3).Y = newY;
						}
					}
					else
					{
						edge.deletePointAt(count - 1);
						if (count == 2)
						{
							edge.deletePointAt(0);
						}
						else
						{
							edge.getPointAt(count - 2).Y = newY;
						}
					}
					// An emptied edge is selected so that it gets routed afresh.
					if (edge.PointCount == 0)
					{
						edge.Selected = true;
					}
				}
			}
			dummyVertices.Add(newVertex);
			dummyEdges.Add(newEdge);
		}
		
		//:CSpecification [assignDummies(void)]
		private void  setMyVertices()
		{
			// The old array is kept for removeDummies, and the dummies go after all real vertices
			// so that real indices do not change.
			VertexL[] arr = new VertexL[myVertices.Length + dummyVertices.Count];
			for (int i = 0; i < myVertices.Length; i++)
			{
				arr[i] = myVertices[i];
			}
			for (int i = 0; i < dummyVertices.Count; i++)
			{
				arr[myVertices.Length + i] = (VertexL) dummyVertices[i];
			}
			myOldVertices = myVertices;
			myVertices = arr;
		}
		
		//:CSpecification [assignDummies(void)]
		private void  setMyEdges()
		{
			// Same scheme as setMyVertices: old edges are kept and dummy edges are appended at the
			// end.
			EdgeL[] arr = new EdgeL[myEdges.Length + dummyEdges.Count];
			for (int i = 0; i < myEdges.Length; i++)
			{
				arr[i] = myEdges[i];
			}
			for (int i = 0; i < dummyEdges.Count; i++)
			{
				arr[myEdges.Length + i] = (EdgeL) dummyEdges[i];
			}
			myOldEdges = myEdges;
			myEdges = arr;
		}
		
		//:CSpecification [assignDummies(void)]
		private void  updateLinks()
		{
			// Builds each vertex's Link array in passes: count incident edges, allocate exact-size
			// arrays, then fill them using index as a cursor. A self-loop is counted and stored
			// once with direction 0; otherwise vertex1 gets direction 1 and vertex2 gets -1.
			for (int i = 0; i < myVertices.Length; i++)
			{
				VertexL vertex = myVertices[i];
				vertex.myNumberOfLinks = 0;
			}
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				VertexL vertex1 = edge.vertex1;
				VertexL vertex2 = edge.vertex2;
				vertex1.myNumberOfLinks++;
				if (vertex1 != vertex2)
				{
					vertex2.myNumberOfLinks++;
				}
			}
			for (int i = 0; i < myVertices.Length; i++)
			{
				VertexL vertex = myVertices[i];
				vertex.myLinks = new Link[vertex.myNumberOfLinks];
				vertex.index = 0;
			}
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				VertexL vertex1 = edge.vertex1;
				VertexL vertex2 = edge.vertex2;
				if (vertex1.myLinks != null)
				{
					vertex1.myLinks[vertex1.index++] = new Link(vertex2, edge, vertex1 == vertex2?0:1);
				}
				if (vertex1 != vertex2 && vertex2.myLinks != null)
				{
					vertex2.myLinks[vertex2.index++] = new Link(vertex1, edge, - 1);
				}
			}
		}
		
		//:CSpecification [layoutEdgeWithSelectedPoint]
		public  override void  layoutEdgeWithSelectedPoint(EdgeL edge, VertexL[] vertices, EdgeL[] edges)
		{
			// Reroutes one edge after its bend point SelectedPoint was moved, keeping both
			// adjoining segments axis-parallel. The point is found by reference, and a missing
			// point throws.
			myVertices = vertices;
			myEdges = edges;
			Point selPoint = (Point) edge.SelectedPoint;
			int count = edge.PointCount;
			int i = 0;
			for (; i < count; i++)
			{
				if (edge.getPointAt(i) == selPoint)
					break;
			}
			if (i == count)
			{
				throw new System.SystemException("SORLL001");
			}
			myInjectionsAssigner.start(myVertices, myEdges);
			myInjectionsAssigner.setWeakMode();
			myInjectionsAssigner.prepareInjections();
			
			// The selected point must be interior, so the first and last positions throw.
			if (i == 0)
			{
				throw new System.SystemException("SORLL002");
			}
			// vertical1 tells whether the segment arriving at the selected point must be vertical.
			// Next to the source it follows the source injection side; further in, it is vertical
			// when the segment before it is horizontal, so segments keep alternating.
			bool vertical1;
			if (i == 1)
			{
				int i_srcInject = edge.srcInject;
				vertical1 = i_srcInject == EdgeL.TL || i_srcInject == EdgeL.BL;
			}
			else
			{
				Point p1 = edge.getPointAt(i - 1);
				Point p2 = edge.getPointAt(i - 2);
				vertical1 = p1.Y == p2.Y;
			}
			
			
            if (i == count - 1)
			{
				throw new System.SystemException("SORLL003");
			}
			bool vertical2;
			if (i == count - 2)
			{
				int i_dstInject = edge.dstInject;
				vertical2 = i_dstInject == EdgeL.TL || i_dstInject == EdgeL.BL;
			}
			else
			{
				Point p1 = edge.getPointAt(i + 1);
				Point p2 = edge.getPointAt(i + 2);
				vertical2 = p1.Y == p2.Y;
			}
			
			processLinkForSelectedPoint(edge, i, - 1, vertical1);
			// If both sides need the same orientation, one point cannot serve both, so a bend is
			// inserted after the selected point instead of moving the next point. Example: both
			// vertical, selected (50,20), next (80,60): the bend (80,20) is inserted.
			if (vertical1 == vertical2 && edge.vertex1 != edge.vertex2)
			{
				Point p1 = edge.getPointAt(i + 1);
				Point p;
				if (vertical2)
				{
					p = new Point(p1.X, selPoint.Y);
				}
				else
				{
					p = new Point(selPoint.X, p1.Y);
				}
				edge.insertPointAt(i + 1, p);
			}
			else
			{
				processLinkForSelectedPoint(edge, i, 1, vertical2);
			}
			
			// Injections are assigned in the weak mode set above, after the geometry is settled.
			myInjectionsAssigner.assignInjections(false);
			
			// An end segment touches a vertex only when the selected point is the first or last
			// interior point.
			if (edge.SelectedPoint == edge.getPointAt(1))
			{
				changeInjection(edge, true, vertical1);
			}
			if (edge.SelectedPoint == edge.getPointAt(edge.PointCount - 2))
			{
				changeInjection(edge, false, vertical2);
			}
			
			removeCycles();
		}
		
		//:CSpecification [layoutEdgeWithSelectedPoint]
		private void  processLinkForSelectedPoint(EdgeL edge, int index, int direction, bool vertical)
		{
			// For the neighbour on side direction (-1 before, +1 after), an interior neighbour is
			// aligned with the selected point. When that neighbour is the edge's end, the vertex
			// side to inject at is chosen from where the point lies relative to the vertex box.
			Point p = edge.getPointAt(index);
			int count = edge.PointCount;
			if (index != (direction == - 1?1:count - 2))
			{
				Point p1 = edge.getPointAt(index + direction);
				if (vertical)
				{
					p1.X = p.X;
				}
				else
				{
					p1.Y = p.Y;
				}
				return ;
			}
			VertexL vertex = direction == - 1?edge.vertex1:edge.vertex2;
			// --------------
			//    1
			//    ^^^     
			//    |||     
			// 0  +++  3
			//  ->| |<-
			// 2  ---  4
			//    v v
			
			int l = vertex.Left;
			int r = vertex.Right;
			int top = vertex.Top;
			int b = vertex.Bottom;
			int midX = p.X;
			int midY = p.Y;
			int xx = 0;
			if (midX < l)
			{
				xx = - 1;
			}
			else if (midX > r)
			{
				xx = 1;
			}
			int yy = 0;
			if (midY < top)
			{
				yy = - 1;
			}
			else if (midY > b)
			{
				yy = 1;
			}
			// A vertical approach uses L or R beside the box and otherwise TL above or BL below,
			// with offset midX - l; horizontal is the reverse, with offset midY - top; -1 means no
			// fixed offset. Example: box l=100, r=200, top=0, b=50, point (150,100), vertical: BL
			// with offset 50.
			int i_inject = - 1;
			int offset = - 1;
			if (vertical)
			{
				if (xx < 0)
				{
					i_inject = EdgeL.L;
				}
				else if (xx > 0)
				{
					i_inject = EdgeL.R;
				}
				else
				{
					i_inject = yy < 0?EdgeL.TL:EdgeL.BL;
					offset = midX - l;
				}
			}
			else
			{
				if (yy < 0)
				{
					i_inject = EdgeL.TL;
				}
				else if (yy > 0)
				{
					i_inject = EdgeL.BL;
				}
				else
				{
					i_inject = xx < 0?EdgeL.L:EdgeL.R;
					offset = midY - top;
				}
			}
			if (direction == - 1)
			{
				edge.srcInject = i_inject;
				edge.srcOffset = offset;
			}
			else
			{
				edge.dstInject = i_inject;
				edge.dstOffset = offset;
			}
		}
		
		//:CSpecification [layoutEdgeWithSelectedPoint]
		private void  changeInjection(EdgeL edge, bool srcFlag, bool wasVertical)
		{
			// Moves the end to its injection point and, when the injection orientation differs
			// from wasVertical, inserts an elbow next to the end; the neighbour is not moved.
			// Example: source vertical at (120,50), neighbour (40,80), wasVertical false: (120,80)
			// is inserted at index 1.
			int length = edge.PointCount;
			Point p = edge.getInjectionPoint(srcFlag);
			int i_inject = srcFlag?edge.srcInject:edge.dstInject;
			bool vertical = i_inject == EdgeL.TL || i_inject == EdgeL.BL;
			Point p2 = edge.getPointAt(srcFlag?1:length - 2);
			edge.setPointAt(srcFlag?0:length - 1, p);
			if (vertical)
			{
				if (!wasVertical)
				{
					edge.insertPointAt(srcFlag?1:length - 1, new Point(p.X, p2.Y));
				}
			}
			else
			{
				if (wasVertical)
				{
					edge.insertPointAt(srcFlag?1:length - 1, new Point(p2.X, p.Y));
				}
			}
		}
	}
}
