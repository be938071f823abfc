/*
 * Tidies a finished orthogonal layout. It moves vertices and leaf vertices onto lattice rows and
 * columns so their edges become straight, and it removes lattice rows and columns that nothing
 * occupies. Every pass reads and changes the vertex and edge records fetched from the
 * OrthogonalAlgorithm given to the constructor, and it keeps each vertex's per-side incidence
 * lists matched to the edges it straightens. The 1-1 passes scan the vertex list forward through
 * getVertex_v_h. The 0-1 passes walk four sides with the shared SidesIterator and test target
 * places with latticePointIsBusy or OnlySimpleVerticesCondition.
 */
namespace com.tormera.modules.impl.nlayout.alg.orthogonal{
	
	using System.Collections;
	using System.Drawing;
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	
	public class ClearHead
	{
		
		private void  InitBlock()
		{
			// One iterator instance is shared by both 0-1 passes, so each side walk must start
			// with reset().
			mySidesIterator = new SidesIterator();
		}
		
		/// <summary>
		/// Every vertex and edge record this class reads or changes is looked up through this
		/// algorithm.
		/// </summary>
		private OrthogonalAlgorithm myAlgorithm;
		
		private SidesIterator mySidesIterator;
		
		/// <summary>
		/// Yields the four sides in the order TOP, RIGHT, BOTTOM, LEFT.
		/// </summary>
		private class SidesIterator : System.Collections.IEnumerator
		{
			public virtual System.Object Current
			{
				get
				{
					// Reading Current returns the side at myIndex and then advances. Each MoveNext
					// must therefore be followed by exactly one read: a second read skips a side,
					// and no read keeps MoveNext true.
					return mySides[myIndex++];
				}
				
			}
			private sbyte[] mySides;
			
			private int myIndex;
			
			/// <summary>
			/// These static tables are filled only by the instance constructor, so getOtherSides
			/// returns null for every side until a SidesIterator has been created.
			/// </summary>
			private static sbyte[] TOP_OTHER_SIDES;
			private static sbyte[] RIGHT_OTHER_SIDES;
			private static sbyte[] BOTTOM_OTHER_SIDES;
			private static sbyte[] LEFT_OTHER_SIDES;
			
			public SidesIterator()
			{
				mySides = new sbyte[]{BoxInfo.TOP_SIDE, BoxInfo.RIGHT_SIDE, BoxInfo.BOTTOM_SIDE, BoxInfo.LEFT_SIDE};
				TOP_OTHER_SIDES = new sbyte[]{BoxInfo.LEFT_SIDE, BoxInfo.RIGHT_SIDE, BoxInfo.BOTTOM_SIDE};
				RIGHT_OTHER_SIDES = new sbyte[]{BoxInfo.LEFT_SIDE, BoxInfo.TOP_SIDE, BoxInfo.BOTTOM_SIDE};
				BOTTOM_OTHER_SIDES = new sbyte[]{BoxInfo.LEFT_SIDE, BoxInfo.TOP_SIDE, BoxInfo.RIGHT_SIDE};
				LEFT_OTHER_SIDES = new sbyte[]{BoxInfo.TOP_SIDE, BoxInfo.RIGHT_SIDE, BoxInfo.BOTTOM_SIDE};
			}
			
			public virtual bool MoveNext()
			{
				// Stays true while myIndex is 0 to 3, which allows exactly four reads of Current
				// after a rewind.
				return myIndex <= 3;
			}
			
			/// <summary>
			/// Rewinds to TOP. The passes call this lowercase method before each walk, not Reset.
			/// </summary>
			public virtual void  reset()
			{
				myIndex = 0;
			}
			
			public virtual void  remove()
			{
			}
			
			/// <summary>
			/// Returns the three sides other than the given one, or null for any value that is not
			/// one of the four sides.
			/// </summary>
			public static sbyte[] getOtherSides(sbyte side)
			{
				if (side == BoxInfo.TOP_SIDE)
					return ClearHead.SidesIterator.TOP_OTHER_SIDES;
				else if (side == BoxInfo.RIGHT_SIDE)
					return ClearHead.SidesIterator.RIGHT_OTHER_SIDES;
				else if (side == BoxInfo.BOTTOM_SIDE)
					return ClearHead.SidesIterator.BOTTOM_OTHER_SIDES;
				else if (side == BoxInfo.LEFT_SIDE)
					return ClearHead.SidesIterator.LEFT_OTHER_SIDES;
				else
					return null;
			}

            public void Reset()
            {
            }
        }
		
		public ClearHead(OrthogonalAlgorithm algorithm)
		{
			InitBlock();
			myAlgorithm = algorithm;
		}

		/// <param name="vertices">vertex which have 1 vertical and 1 horisontal connectios</param>
		public virtual void  optimize_1_1_(ArrayList vertices)
		{
			int startOfSearch = 0;
			// Finds the first vertex with exactly one horizontal and one vertical incidence,
			// searching from index 0.
			int nextVertexIndex = getVertex_v_h(vertices, startOfSearch, 1, 1);
			
			while (nextVertexIndex != - 1)
			{
				
				Vertex nextVertex = (Vertex) vertices[nextVertexIndex];
				
				OrthogonalVertexInfo vertexInfo = myAlgorithm.getVertexInfo(nextVertex);
				
				Edge horisontalEdge;
				
				Edge verticalEdge;		
				
				// The vertex has exactly one horizontal incidence, so it sits either in the out
				// list or in the in list. If the out list has one entry that entry is taken,
				// otherwise the single in entry is taken.
				horisontalEdge = 
					(vertexInfo.getIncidencesSize(OrthogonalVertexInfo._HORIZONTAL_OUT) == 1)?
					(Edge) vertexInfo.getIncidences(OrthogonalVertexInfo._HORIZONTAL_OUT)[0]:
					(Edge) vertexInfo.getIncidences(OrthogonalVertexInfo._HORIZONTAL_IN)[0];
				
				verticalEdge = 
					(vertexInfo.getIncidencesSize(OrthogonalVertexInfo._VERTICAL_OUT) == 1)?
					(Edge) vertexInfo.getIncidences(OrthogonalVertexInfo._VERTICAL_OUT)[0]:
					(Edge) vertexInfo.getIncidences(OrthogonalVertexInfo._VERTICAL_IN)[0];
				
				// The vertex is compared with the vertex at the far end of its horizontal edge.
				Vertex oppositeVertex = (Vertex) horisontalEdge.getAnotherEndPoint(nextVertex.Id);
				OrthogonalVertexInfo oppositeNodeInfo = myAlgorithm.getVertexInfo(oppositeVertex);
				
			
				
				// Example: the vertex is in row 2 and the opposite vertex is in row 5, so 5 > 2
				// gives BOTTOM. Equal rows give TOP.
				int vertical_direction = oppositeNodeInfo.Row.No > vertexInfo.Row.No?BoxInfo.BOTTOM_SIDE:BoxInfo.TOP_SIDE;
				
				
				// The move is allowed only if the opposite vertex has no incidence on the side
				// facing this vertex: its TOP side for BOTTOM, its BOTTOM side for TOP.
				if (vertical_direction==BoxInfo.BOTTOM_SIDE?oppositeNodeInfo.getIncidencesSize(BoxInfo.TOP_SIDE) == 0:oppositeNodeInfo.getIncidencesSize(BoxInfo.BOTTOM_SIDE) == 0)
				{
					// Taking the opposite vertex's column lines the two vertices up, so the
					// horizontal edge can be made straight. The vertical edge then needs its bend
					// recomputed.
					vertexInfo.Colomn = oppositeNodeInfo.Colomn;
					myAlgorithm.getEdgeInfo(verticalEdge).calculateBend();
					myAlgorithm.getEdgeInfo(horisontalEdge).becomeStraight();
					// Both horizontal lists are cleared, and the straightened edge is filed as a
					// vertical incidence. It goes to VERTICAL_IN when heading to a lower row
					// (BOTTOM), otherwise to VERTICAL_OUT.
					vertexInfo.getIncidences(OrthogonalVertexInfo._HORIZONTAL_OUT).Clear();
					vertexInfo.getIncidences(OrthogonalVertexInfo._HORIZONTAL_IN).Clear();
					vertexInfo.getIncidences(vertical_direction==BoxInfo.BOTTOM_SIDE?OrthogonalVertexInfo._VERTICAL_IN:OrthogonalVertexInfo._VERTICAL_OUT).Add(horisontalEdge);
				}

				// The scan only moves forward, so each index is examined at most once per call,
				// even if a change makes an earlier vertex match again.
				startOfSearch = nextVertexIndex + 1;
				nextVertexIndex = getVertex_v_h(vertices, startOfSearch, 1, 1);
			}
		}

		/// <param name="vertices">vertex which have 1 vertical and 1 horisontal connectios</param>
		public virtual void optimize_1_1(Graph graph, ArrayList vertices)
		{
			int startOfSearch = 0;
			int nextVertexIndex = getVertex_v_h(vertices, startOfSearch, 1, 1);
			
			while (nextVertexIndex != - 1)
			{
				Vertex nextVertex = (Vertex) vertices[nextVertexIndex];
				
				OrthogonalVertexInfo vertexInfo = myAlgorithm.getVertexInfo(nextVertex);
				
				// Neighbours come from the graph's incident edges, not from the side lists.
				// Self-loop edges are skipped, and the first two other edges give edge1/neighbor1
				// and edge2/neighbor2.
				System.Collections.IList neighbors = graph.getIncidentEdges(nextVertex.Id);
				
				Vertex neighbor1 = null;

				Vertex neighbor2 = null;
				
				Edge edge1 = null;

				Edge edge2 = null;
				for (int i = 0; i < neighbors.Count; i++)
				{
					Edge nextEdge = (Edge) neighbors[i];
					if (!nextEdge.Loop)
					{

						if (neighbor1 == null)
						{
							neighbor1 = (Vertex) nextEdge.getAnotherEndPoint(nextVertex.Id);
							edge1 = nextEdge;
						}
						else
						{
							if (neighbor2 != null)
							{
								// we can not optimize such nodes
								break;
							}

							neighbor2 = (Vertex) nextEdge.getAnotherEndPoint(nextVertex.Id);
							edge2 = nextEdge;
						}
					}
				}
				
				if ((neighbor1 != null) && (neighbor2 != null))
				{
					// we have 2 neighborns
					OrthogonalVertexInfo neighbor1Info = myAlgorithm.getVertexInfo(neighbor1);
					
					OrthogonalVertexInfo neighbor2Info = myAlgorithm.getVertexInfo(neighbor2);
					
					
					// The neighbours' current sides are recorded here so the edges can be taken
					// off those lists after the move.
					sbyte neighbor1Side = neighbor1Info.getIncidentSide(edge1);
					sbyte neighbor2Side = neighbor2Info.getIncidentSide(edge2);
					
					
					
					// ensure that optimization is in right direction
					if (!(neighbor1Info.Row.Equals(neighbor2Info.Row)) && (!(neighbor1Info.Colomn.Equals(neighbor2Info.Colomn))))
					{
						
						// Reached only when the two neighbours differ in both row and column. Each
						// Point packs the side codes for one neighbour: X holds the horizontal
						// code and Y the vertical code.
						Point sides_1 = new Point(OrthogonalVertexInfo._NOT_A_SIDE, OrthogonalVertexInfo._NOT_A_SIDE);
						
						Point sides_2 = new Point(OrthogonalVertexInfo._NOT_A_SIDE, OrthogonalVertexInfo._NOT_A_SIDE);
						
						
						
						// Example: neighbour1 is in row 4 and neighbour2 is in row 1. Then
						// neighbour1 gets VERTICAL_OUT and neighbour2 gets VERTICAL_IN. Equal row
						// numbers cannot occur here, so the else branch means neighbour1 has the
						// smaller row.
						if (neighbor1Info.Row.No > neighbor2Info.Row.No)
						{
							sides_1.Y = OrthogonalVertexInfo._VERTICAL_OUT;
							sides_2.Y = OrthogonalVertexInfo._VERTICAL_IN;
						}
						else
						{
							sides_1.Y = OrthogonalVertexInfo._VERTICAL_IN;
							sides_2.Y = OrthogonalVertexInfo._VERTICAL_OUT;
						}
						
						// Example: neighbour1 is in column 1 and neighbour2 is in column 6. 1 is
						// not greater than 6, so neighbour1 gets HORIZONTAL_IN and neighbour2 gets
						// HORIZONTAL_OUT.
						if (neighbor1Info.Colomn.No > neighbor2Info.Colomn.No)
						{
							sides_1.X = OrthogonalVertexInfo._HORIZONTAL_OUT;
							sides_2.X = OrthogonalVertexInfo._HORIZONTAL_IN;
						}
						else
						{
							sides_1.X = OrthogonalVertexInfo._HORIZONTAL_IN;
							sides_2.X = OrthogonalVertexInfo._HORIZONTAL_OUT;
						}

						sbyte side1 = OrthogonalVertexInfo._NOT_A_SIDE;
                        sbyte side2 = OrthogonalVertexInfo._NOT_A_SIDE;

						// First tries neighbour1 horizontal with neighbour2 vertical, then the
						// swapped pairing. A pairing is accepted only if each target list is empty
						// or already holds just that neighbour's edge. If neither pairing passes,
						// both sides stay _NOT_A_SIDE and nothing changes.
						if (containsAtTheMaximum(neighbor1Info.getIncidences((sbyte) sides_1.X), edge1) && containsAtTheMaximum(neighbor2Info.getIncidences((sbyte) sides_2.Y), edge2))
						{
							side1 = (sbyte) sides_1.X;
							side2 = (sbyte) sides_2.Y;
						}
						else if (containsAtTheMaximum(neighbor1Info.getIncidences((sbyte) sides_1.Y), edge1) && containsAtTheMaximum(neighbor2Info.getIncidences((sbyte) sides_2.X), edge2))
						{
							side1 = (sbyte) sides_1.Y;
							side2 = (sbyte) sides_2.X;
						}

						if ((side2 != OrthogonalVertexInfo._NOT_A_SIDE) && (side1 != OrthogonalVertexInfo._NOT_A_SIDE))
						{
							// The vertex takes the row of the neighbour joined through a vertical
							// side and the column of the neighbour joined through a horizontal
							// side. This puts it at the corner where both edges run straight.
							if (BoxInfo.sideIsVertical(side1))
							{
								vertexInfo.Row = neighbor1Info.Row;
							}
							else
							{
								vertexInfo.Colomn = neighbor1Info.Colomn;
							}
							
							if (BoxInfo.sideIsVertical(side2))
							{
								vertexInfo.Row = neighbor2Info.Row;
							}
							else
							{
								vertexInfo.Colomn = neighbor2Info.Colomn;
							}

							myAlgorithm.getEdgeInfo(edge1).becomeStraight();
							myAlgorithm.getEdgeInfo(edge2).becomeStraight();

							// Each edge is moved from the neighbour's old side list to the chosen
							// side list. The vertex then files each edge on the side opposite the
							// neighbour's side.
							neighbor1Info.getIncidences(neighbor1Side).Remove(edge1);
							neighbor2Info.getIncidences(neighbor2Side).Remove(edge2);


							neighbor1Info.getIncidences(side1).Add(edge1);
							neighbor2Info.getIncidences(side2).Add(edge2);


							// The vertex's old sides are looked up after the neighbours' lists
							// change, so they reflect the vertex's own lists only.
							sbyte vertexSide1 = vertexInfo.getIncidentSide(edge1);
							sbyte vertexSide2 = vertexInfo.getIncidentSide(edge2);

							vertexInfo.getIncidences(vertexSide1).Remove(edge1);
							vertexInfo.getIncidences(vertexSide2).Remove(edge2);
							vertexInfo.getIncidences(BoxInfo.getOppositeSide(side1)).Add(edge1);
							vertexInfo.getIncidences(BoxInfo.getOppositeSide(side2)).Add(edge2);
						}
					}
				}

				// Continues the forward scan just past the vertex that was handled.
				startOfSearch = nextVertexIndex + 1;
				nextVertexIndex = getVertex_v_h(vertices, startOfSearch, 1, 1);
			}
		}


		/// <param name="objects">collection of objects, only with and further check if list consists  o only one given object
		/// if its first is the same as given one
		/// and returns true in this case
		/// </param>
		/// <param name="objectus">given object</param>
		/// <returns>
		/// true if objects is empty list or list with only one object=objectus
		/// </returns>
		private bool containsAtTheMaximum(ArrayList objects, System.Object objectus)
		{
			return (objects.Count == 0) || ((objects.Count == 1) && (objects[0].Equals(objectus)));
		}

		/// <param name="verticalConnectionsNumber">
		/// required number of vertical connections
		/// </param>
		/// <param name="horizontalConnectionsNumber">
		/// required number of horisontal connections
		/// </param>
		/// <returns>
		/// -1 if there are no vertices, which have the same number of vertical
		/// and horisontal connections
		/// </returns>
		private int getVertex_v_h(ArrayList vertices, int startOfSearch, int verticalConnectionsNumber, int horizontalConnectionsNumber)
		{
			// necessary corrections
			startOfSearch = System.Math.Max(0, startOfSearch);
			// Clamps the start into [0, Count]. A start at or past the end returns -1 without
			// examining any vertex.
			startOfSearch = System.Math.Min(vertices.Count, startOfSearch);
			
			for (int i = startOfSearch; i < vertices.Count; i++)
			{
				OrthogonalVertexInfo nextVertex = myAlgorithm.getVertexInfo((Vertex) vertices[i]);
				
				// Compares the sum of the in and out lists per orientation. Example: one
				// HORIZONTAL_IN, no HORIZONTAL_OUT and one VERTICAL_OUT matches (v=1, h=1).
				if ((nextVertex.getIncidencesSize(OrthogonalVertexInfo._HORIZONTAL_IN) + nextVertex.getIncidencesSize(OrthogonalVertexInfo._HORIZONTAL_OUT) == horizontalConnectionsNumber) && (nextVertex.getIncidencesSize(OrthogonalVertexInfo._VERTICAL_OUT) + nextVertex.getIncidencesSize(OrthogonalVertexInfo._VERTICAL_IN) == verticalConnectionsNumber))
				{
					return i;
				}
			}
			
			return - 1;
		}
		private bool vertexIs_v_h(OrthogonalVertexInfo vertexToExamine, int expecetdV, int expectedH)
		{
			// Reads the record's combined vertical and horizontal counts instead of summing the
			// four lists as getVertex_v_h does.
			return vertexToExamine.VerticalIncidenceSize == expecetdV && vertexToExamine.HorizontalIncidenceSize == expectedH;
		}

		/// <param name="lattice">lattice which content should be optimized</param>
		public virtual void  removeFreeLatticeElements(Lattice lattice)
		{
			// Starts with every row, then every column, as candidates. Each element still listed
			// after the loop below is unused.
			ArrayList unUsedElements = new ArrayList();
			
			System.Collections.IEnumerator latticeElements = new DoubleIterator(lattice.getElements(Lattice.Element.ROW), lattice.getElements(Lattice.Element.COLOMN));
			
			while (latticeElements.MoveNext())
			{
				unUsedElements.Add(latticeElements.Current);
			}
			// Walks all vertex records and then all edge records, each treated as a Lattice.Pair
			// holding a row and a column.
			System.Collections.IEnumerator components = new DoubleIterator(myAlgorithm.VertexInfosIterator, myAlgorithm.EdgeInfosIterator);
			
			
			while (components.MoveNext())
			{
				
				Lattice.Pair nextElem = (Lattice.Pair) components.Current;
				
				// ArrayList.Remove uses Element.Equals (same role and same number) and removes
				// only the first match. It does nothing when no match is left.
				unUsedElements.Remove(nextElem.Row);
				unUsedElements.Remove(nextElem.Colomn);
			}

			for (int i = 0; i < unUsedElements.Count; i++)
			{
				// Each removal renumbers the elements that follow it inside the lattice.
				lattice.removeElement((Lattice.Element) unUsedElements[i]);
			}
		}


		/// <summary>
		/// Pulls each leaf neighbour toward the vertex. The leaf gets the vertex's element of the
		/// side's role and the nearest free element of the other role, moving from the vertex
		/// toward the leaf's own place.
		/// </summary>
		public virtual void optimize_0_1_first(Graph parentGraph, ArrayList vertices, Lattice lattice)
		{
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex nextVertex = (Vertex) vertices[i];
				OrthogonalVertexInfo nVertexInfo = myAlgorithm.getVertexInfo(nextVertex);


				mySidesIterator.reset();
				while (mySidesIterator.MoveNext())
				{
					sbyte nextSide = (sbyte) mySidesIterator.Current;
					// Only sides holding exactly one edge are considered.
					if (nVertexInfo.getIncidencesSize(nextSide) == 1)
					{
						Edge nextEdge = (Edge) nVertexInfo.getIncidences(nextSide)[0];
						OrthogonalVertexInfo oVertexInfo = myAlgorithm.getVertexInfo((Vertex) nextEdge.getAnotherEndPoint(nextVertex.Id));

						if (oVertexInfo.Leaf)
						{
							// Example: for a side whose role is ROW, the vertex is in column 3 and
							// row 2, and the leaf is in column 7. Then current=3, destination=7
							// and fixedNo=2, so the points (2,4), (2,5), (2,6) and (2,7) are tried
							// in that order.
							bool nextSideRole = Lattice.Element.getSideRole(nextSide);
							int currentElementLatticeNo = nVertexInfo.getLatticeElement(!nextSideRole).No;
							int destinationElementLatticeNo = oVertexInfo.getLatticeElement(!nextSideRole).No;
							int fixedNo =  nVertexInfo.getLatticeElement(nextSideRole).No;
							OrthogonalEdgeInfo edgeInfo = myAlgorithm.getEdgeInfo(nextEdge);

							// The search starts one step from the vertex toward the leaf and runs
							// up to and including the leaf's element. When current equals
							// destination, it starts at current-1, the loop test fails at once,
							// and the leaf is not moved.
							int it = currentElementLatticeNo < destinationElementLatticeNo ? currentElementLatticeNo + 1 : currentElementLatticeNo - 1;
							while (currentElementLatticeNo < destinationElementLatticeNo ? it <= destinationElementLatticeNo : it >= destinationElementLatticeNo)
							{
								// The edge being straightened is excluded, so its own body does
								// not make a point count as busy.
								if (!latticePointIsBusy(nextSideRole ? fixedNo : it, nextSideRole ? it : fixedNo, edgeInfo))
								{
									// The leaf takes the first free point. Its single incidence
									// list is cleared, and the edge is refiled on the side
									// opposite the vertex's side. The break then ends the search.
									oVertexInfo.setLatticeElement(nVertexInfo.getLatticeElement(nextSideRole), nextSideRole);
									oVertexInfo.setLatticeElement(lattice.getElement(it, !nextSideRole), !nextSideRole);

									edgeInfo.becomeStraight();
									
									sbyte oldSide = oVertexInfo.getIncidentSide(nextEdge);
									oVertexInfo.getIncidences(oldSide).Clear();
									oVertexInfo.getIncidences(BoxInfo.getOppositeSide(nextSide)).Add(nextEdge);
									
									break;
								}
								else
								{
									if (currentElementLatticeNo < destinationElementLatticeNo)
									{
										it++;
									}
									else
									{
										it--;
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// For every leaf, asks the edge record for a better lattice point whose elements pass
		/// OnlySimpleVerticesCondition, and moves the leaf there.
		/// </summary>
		public virtual void  optimize_0_1_second(ArrayList vertices, Lattice lattice)
		{
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex nextVertex = (Vertex) vertices[i];
				OrthogonalVertexInfo nVertexInfo = myAlgorithm.getVertexInfo(nextVertex);

				if (nVertexInfo.Leaf)
				{
					mySidesIterator.reset();
					
					while (mySidesIterator.MoveNext())
					{
						sbyte nextSide = (sbyte) mySidesIterator.Current;
						if (nVertexInfo.getIncidencesSize(nextSide) == 1)
						{
							Edge nextEdge = (Edge) nVertexInfo.getIncidences(nextSide)[0];

							OrthogonalEdgeInfo eInfo = myAlgorithm.getEdgeInfo(nextEdge);
							
							// endsWith tells the edge record which end of the edge the leaf is on.
							Point goodPlace = eInfo.getGoodPoint(nextEdge.endsWith(nextVertex.Id), new OnlySimpleVerticesCondition(lattice, vertices, this), this);
							
							// An empty Point, (0,0), means no place was returned and the leaf
							// stays where it is.
							if (!goodPlace.IsEmpty)
							{
								// X is read as a row number and Y as a column number.
								nVertexInfo.Row = lattice.getElement(goodPlace.X, Lattice.Element.ROW);
								nVertexInfo.Colomn = lattice.getElement(goodPlace.Y, Lattice.Element.COLOMN);
								
								// If the edge record reports the edge as straight after the move,
								// the edge is refiled on the opposite side of the leaf.
								if (eInfo.Straight)
								{
									nVertexInfo.getIncidences(nextSide).Clear();
									nVertexInfo.getIncidences(BoxInfo.getOppositeSide(nextSide)).Add(nextEdge);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// A point is busy if any vertex record has exactly this row and column number. It is also
		/// busy if the body of any edge record other than exclude covers the point. A null exclude
		/// checks every edge.
		/// </summary>
		public virtual bool latticePointIsBusy(int rowNo, int colomnNo, Lattice.Pair exclude)
		{
			System.Collections.IEnumerator components;
			
			components = myAlgorithm.VertexInfosIterator;
			while (components.MoveNext())
			{
				OrthogonalVertexInfo nextVertexInfo = (OrthogonalVertexInfo) components.Current;
				if (nextVertexInfo.Row.No == rowNo && nextVertexInfo.Colomn.No == colomnNo)
				{
					return true;
				}
			}
			
			components = myAlgorithm.EdgeInfosIterator;
			
			while (components.MoveNext())
			{
				OrthogonalEdgeInfo nextEdgeInfo = (OrthogonalEdgeInfo) components.Current;
				if (exclude == null || (!nextEdgeInfo.Equals(exclude)))
				{
					if (nextEdgeInfo.bodyDealsWithPoint(rowNo, colomnNo))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <param name="verticalConnecctions">required number of vertical incidencess </param>
		/// <param name="horizontalConnections">required number of horisontal incidences</param>
		/// <returns>
		/// ArrayList with nodes, which have the same number of
		/// </returns>
		/// <summary> vertical and horizontal incidences, than paramets vertivalConnection and horisontalConnections.
		/// if nods collection is empty, returns null
		/// </summary>
		private System.Collections.ArrayList separate_v_h(System.Collections.ArrayList vertices, int verticalConnecctions, int horizontalConnections)
		{
			
			// Null or empty input returns null, not an empty list.
			if (vertices == null || vertices.Count == 0)
				return null;
			
			ArrayList retVal = new ArrayList();
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex nextVertex = (Vertex) vertices[i];
				OrthogonalVertexInfo nextInfo = myAlgorithm.getVertexInfo(nextVertex);
				if (vertexIs_v_h(nextInfo, verticalConnecctions, horizontalConnections))
				{
					// The result holds OrthogonalVertexInfo records, not Vertex objects.
					retVal.Add(nextInfo);
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Decides whether the lattice element with the given number and role may be used as a
		/// target.
		/// </summary>
		public interface GridElementCondition
		{
			/// <param name="no"></param>
			/// <param name="role">like Lattice.Element.ROW</param>
			bool checkGridElement(int no, bool role);
		}
		private class OnlySimpleVerticesCondition : GridElementCondition
		{
			public ClearHead Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public OnlySimpleVerticesCondition(Lattice lattice, System.Collections.ArrayList vertices, ClearHead enclosingInstance)
			{
				InitBlock(lattice, vertices, enclosingInstance);
			}
			private void  InitBlock(Lattice lattice, System.Collections.ArrayList vertices, ClearHead enclosingInstance)
			{
				this.lattice = lattice;
				this.vertices = vertices;
				this.enclosingInstance = enclosingInstance;
			}
			private Lattice lattice;
			private System.Collections.ArrayList vertices;
			private ClearHead enclosingInstance;

			/// <summary>
			/// Rejects the element if any listed vertex lies on it and is not simple for that role.
			/// An empty vertex list accepts every element.
			/// </summary>
			public virtual bool checkGridElement(int no, bool role)
			{
				Lattice.Element element = lattice.getElement(no, role);
				
				for (int i = 0; i < vertices.Count; i++)
				{
					Vertex nextVertex = (Vertex) vertices[i];
					
					OrthogonalVertexInfo nextVertexInfo = Enclosing_Instance.myAlgorithm.getVertexInfo(nextVertex);
					
					if (nextVertexInfo.getLatticeElement(role).Equals(element) && (!nextVertexInfo.isSimple(role)))
					{
						return false;
					}
				}
				return true;
			}
		}


        /// <summary>
        /// Enumerates everything in the first enumerator and then everything in the second, through
        /// one cursor.
        /// </summary>
        private class DoubleIterator : System.Collections.IEnumerator
        {
            private System.Collections.IEnumerator myCurrent;

            private System.Collections.IEnumerator myFirst;

            private System.Collections.IEnumerator mySecond;

            public virtual object Current
            {
                get
                {
                    return myCurrent.Current;
                }

            }

            public DoubleIterator(System.Collections.IEnumerator first, System.Collections.IEnumerator second)
            {
                myFirst = first;
                mySecond = second;
                myCurrent = myFirst;
            }

            /// <summary>
            /// When the current enumerator is exhausted, moves on to the second. After the second
            /// is exhausted the cursor is null, so MoveNext keeps returning false.
            /// </summary>
            public virtual bool MoveNext()
            {
                while (myCurrent != null)
                {
                    if (myCurrent.MoveNext())
                    {
                        return true;
                    }
                    shift();
                }
                return false;
            }
            private void shift()
            {
                // Any cursor that is not the first enumerator counts as the second, so the next
                // shift ends the enumeration.
                if (myCurrent.Equals(myFirst))
                {
                    myCurrent = mySecond;
                }
                else
                {
                    myCurrent = null;
                }
            }

            public virtual void remove()
            {
            }

            public void Reset()
            {
            }
        }
    }
}
