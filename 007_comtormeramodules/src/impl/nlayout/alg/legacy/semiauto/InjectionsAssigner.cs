/*
 * Decides, for the edges marked Selected, which side of each end vertex an edge end attaches to
 * and at what offset along that side, then lets an InjectionsSolver spread the ends that share a
 * side. start records which ends may move. prepareInjections reads the current side and offset of
 * the ends that stay and sets the moving ones to -1. assignInjectionsSides picks new sides for the
 * -1 ends. assignInjections then runs two passes over the vertices, solving the four sides of each
 * vertex in turn and writing the offsets back into the edges. Sides are numbered 1 left, 2 right,
 * 3 top and 4 bottom, as getInjectionSide reads them from the geometry, and start must run before
 * the other public methods because it stores the arrays they read.
 */
using System;
using Geometry = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Geometer;

namespace com.tormera.modules.impl.nlayout.alg.legacy.semiauto
{
	internal sealed class InjectionsAssigner
	{
		private Optioner myOptioner;
		/// <summary>
		/// Selects X rather than Y when reading the offset of a YLink endpoint, and makes
		/// chooseInjectionSide give YLink ends side 4 instead of 2.
		/// </summary>
		private bool myTransponateFlag;

		/// <summary>
		/// One solver is reused for every vertex side; assignInjections(v, inject) resets it and
		/// sets its size before filling it.
		/// </summary>
		private InjectionsSolver myInjectionsSolver;

		private VertexL[] myVertices;
		private EdgeL[] myEdges;

		/// <summary>
		/// Pass index, 0 or 1, of the loop in assignInjections; addInjection sets the overlap
		/// bounds only while it is 0.
		/// </summary>
		private int pass;
		/// <summary>
		/// Reset for each vertex side, so self-loop ends on that side get distinct, descending
		/// barycentres from int.MaxValue.
		/// </summary>
		private int selfConnCounter;

		/// <summary>
		/// Strong mode lets prepareInjections mark extra ends as changing, and makes
		/// calculateAttractivePoint walk orthogonal bends instead of taking the neighbouring point.
		/// </summary>
		private bool strongMode = true;

		public InjectionsAssigner(Optioner optioner, bool transponateFlag)
		{
			myOptioner = optioner;
			myTransponateFlag = transponateFlag;

			myInjectionsSolver = new InjectionsSolver(myOptioner);
		}

		public void setStrongMode()
		{
			strongMode = true;
		}

		public void setWeakMode()
		{
			strongMode = false;
		}

		/// <summary>
		/// Only selected edges are touched. Edges without points, or YLink edges, free both ends;
		/// other edges free an end only if its vertex is Reshaped, so an edge whose source vertex
		/// alone is reshaped gets srcChange true and dstChange false.
		/// </summary>
		public void start(VertexL[] vertices, EdgeL[] edges)
		{
			myVertices = vertices;
			myEdges = edges;
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					if (edge.PointCount == 0 || edge.YLink)
					{
						edge.srcChange = true;
						edge.dstChange = true;
					}
					else
					{
						edge.srcChange = edge.vertex1.Reshaped;
						edge.dstChange = edge.vertex2.Reshaped;
					}
					edge.srcWas = 0;
					edge.dstWas = 0;
				}
			}
		}

		public void assignInjections()
		{
			assignInjections(true);
		}

		/// <summary>
		/// The second pass repeats the work with the offsets the first pass wrote through
		/// setInjections. This lets calculateAttractivePoint use the opposite end's injection
		/// point, which it cannot do while that offset is still -1.
		/// </summary>
		public void assignInjections(bool prepare)
		{
			if (prepare)
			{
				prepareInjections();
			}
			assignInjectionsSides();
			pass = 0;
			while (pass < 2)
			{
				for (int i = 0; i < myVertices.Length; i++)
				{
					VertexL vertex = myVertices[i];
					// The top and bottom sides of a vertex are solved before its left and right
					// sides, and each result is written to the edges at once, so later sides and
					// later vertices see it.
					assignInjections(vertex, 3);
					assignInjections(vertex, 4);
					assignInjections(vertex, 1);
					assignInjections(vertex, 2);
				}
				pass++;
			}
		}

		/// <summary>
		/// Requires start. Ends that keep their place get their side and offset measured from the
		/// current points; ends that change get -1 for both, which assignInjectionsSides and
		/// addInjection later treat as unassigned.
		/// </summary>
		public void prepareInjections()
		{
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (strongMode)
				{
					if (edge.Selected)
					{
						// The source end is decided first because needToChange for the destination
						// reads srcChange, so a freshly freed source can free the destination too.
						if (!edge.srcChange)
						{
							edge.srcChange = needToChange(edge, true);
						}
						if (!edge.dstChange)
						{
							edge.dstChange = needToChange(edge, false);
						}
					}
				}
				// Unselected edges always keep their measured side and offset.
				if (!edge.Selected || !edge.srcChange)
				{
					// The side must be stored before the offset, because getInjectionOffset reads
					// edge.srcInject to choose between X and Y.
					edge.srcInject = getInjectionSide(edge, true);
					edge.srcOffset = getInjectionOffset(edge, true);
				}
				else
				{
					edge.srcInject = -1;
					edge.srcOffset = -1;
				}
				if (!edge.Selected || !edge.dstChange)
				{
					edge.dstInject = getInjectionSide(edge, false);
					edge.dstOffset = getInjectionOffset(edge, false);
				}
				else
				{
					edge.dstInject = -1;
					edge.dstOffset = -1;
				}
			}
		}

		private void assignInjections(VertexL v, int inject)
		{
			// Sides 3 and 4 run along the width, sides 1 and 2 along the height.
			int size = (inject == 3 || inject == 4 ? v.Width : v.Height);
			myInjectionsSolver.Size = size;
			// For example, a 80 by 40 vertex with nOutermostSpacePercents 25 allows 40 * 25 / 100
			// = 10.
			int maxOutermostSpacing = Math.Min(v.Width, v.Height) * myOptioner.nOutermostSpacePercents / 100;
			myInjectionsSolver.MaxOutermostSpace = maxOutermostSpacing;
			myInjectionsSolver.resetInjections();
			selfConnCounter = 0;
			// Each link contributes up to two injections, one per end lying on v, so a self-loop
			// whose ends share this side is added twice.
			foreach (Link link in v.myLinks)
			{
				EdgeL edge = link.myEdge;
				if (edge.vertex1 == v && edge.srcInject == inject)
				{
					addInjection(edge, true);
				}
				if (edge.vertex2 == v && edge.dstInject == inject)
				{
					addInjection(edge, false);
				}
			}
			setBaries1();
			// For dummy vertices the solver does not run, so the offsets addInjection forced from
			// the neighbouring point are written back unchanged.
			if (!v.isDummy)
			{
				myInjectionsSolver.solve();
			}
			setInjections();
		}

		/// <summary>
		/// Builds one solver entry for an edge end. Coordinates are swapped for sides 1 and 2, so
		/// "left/right" always mean the direction along the side and "top/bottom" the direction
		/// across it. A fixed end passes its stored offset; a moving end passes bounds, barycentre
		/// and attractor hints for the solver.
		/// </summary>
		private void addInjection(EdgeL edge, bool srcFlag)
		{
			VertexL thisV = (srcFlag ? edge.vertex1 : edge.vertex2);
			VertexL thatV = (srcFlag ? edge.vertex2 : edge.vertex1);
			int pointCount = edge.PointCount;
			int inject = (srcFlag ? edge.srcInject : edge.dstInject);
			bool horizontal = (inject == 3 || inject == 4);
			int thisTop = (horizontal ? thisV.Top : thisV.Left);
			int thisBottom = (horizontal ? thisV.Bottom : thisV.Right);
			int thisLeft = (horizontal ? thisV.Left : thisV.Top);
			int thisRight = (horizontal ? thisV.Right : thisV.Bottom);
			InjectionsAssigner.MyInjection injection = new MyInjection(edge, srcFlag);
			// A YLink end keeps its offset, taken from its first or last point relative to the
			// start of the side, and gets no hints.
			if (edge.YLink)
			{
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point ajp = edge.getPointAt(srcFlag ? 0 : pointCount - 1);
				injection.offset = myTransponateFlag ? (ajp.X - thisLeft) : (ajp.Y - thisLeft);
				myInjectionsSolver.addInjection(injection);
				return;
			}
			bool srcChange = (srcFlag ? edge.srcChange : edge.dstChange);
			int offset = (srcFlag ? edge.srcOffset : edge.dstOffset);
			// Moving ends, and ends with no stored offset, are placed from hints rather than from
			// a fixed offset.
			if (srcChange || offset == -1)
			{
				if (thisV != thatV)
				{
					int attractiveY = 0;
					int attractiveX = 0;
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point attractivePoint = calculateAttractivePoint(edge, srcFlag, horizontal);
					if (attractivePoint != null)
					{
						if (horizontal)
						{
							attractiveY = attractivePoint.Y;
							attractiveX = attractivePoint.X;
						}
						else
						{
							attractiveY = attractivePoint.X;
							attractiveX = attractivePoint.Y;
						}
						// bestOffset is the attractive point's position measured from the start of
						// the side.
						injection.bestOffset = attractiveX - thisLeft;
					}
					int thatTop = (horizontal ? thatV.Top : thatV.Left);
					int thatBottom = (horizontal ? thatV.Bottom : thatV.Right);
					int thatLeft = (horizontal ? thatV.Left : thatV.Top);
					int thatRight = (horizontal ? thatV.Right : thatV.Bottom);
					int thatInjectionSide = (srcFlag ? edge.dstInject : edge.srcInject);
					// The opposite end lies on a side parallel to this one. Without an attractive
					// point, the hint is the middle of the opposite vertex, on its top or bottom
					// edge (or left or right edge) according to the opposite side.
					if ((horizontal && (thatInjectionSide == 3 || thatInjectionSide == 4)) || (!horizontal && (thatInjectionSide == 1 || thatInjectionSide == 2)))
					{
						if (attractivePoint == null)
						{
							switch (thatInjectionSide)
							{
								case 1:
								case 3:
								{
									attractiveY = thatTop;
									break;
								}

								default:
								{
									attractiveY = thatBottom;
									break;
								}

							}
							attractiveX = (thatLeft + thatRight) / 2;
						}
						// The overlap of both vertices along the side, relative to thisLeft. For
						// example, this spanning 0..100 and that spanning 60..200 gives bounds
						// 60..100; with no overlap, lineBegin exceeds lineEnd and no bounds are
						// set.
						int lineBegin = Math.Max(thatLeft, thisLeft) - thisLeft;
						int lineEnd = Math.Min(thatRight, thisRight) - thisLeft;
						if (pass == 0 && lineBegin <= lineEnd)
						{
							injection.minBound = lineBegin;
							injection.maxBound = lineEnd;
						}
					}
					else if (attractivePoint == null)
					{
						attractiveY = (thatTop + thatBottom) / 2;
						attractiveX = (thatLeft + thatRight) / 2;
					}
					if (!horizontal)
					{
						// Only ends on sides 1 and 2 get an attractor: when a point is known, or
						// when the other vertex lies wholly before or after this side.
						if (attractivePoint != null || thatRight < thisLeft || thatLeft > thisRight)
						{
							injection.attractorFlag = true;
							injection.attractorOffset = attractiveX - thisLeft;
						}
					}
					// Outside orthogonal mode, bary2 is the Geometer result for the line from the
					// attractive point through this vertex's centre, at the near boundary (top for
					// sides 1 and 3, bottom otherwise). It is multiplied by 1000 so that three
					// decimals survive the cast to int; it stays unset when both points share the
					// across-coordinate.
					if (!myOptioner.bOrthogonalMode)
					{
						int thisY = (thisTop + thisBottom) / 2;
						int thisX = (thisLeft + thisRight) / 2;
						if (attractiveY != thisY)
						{
							double straightK = 1000d;
							int bary2 = (int)(straightK * Geometry.calculateIntersectionWithVertical((double)attractiveY, (double)attractiveX, (double)thisY, (double)thisX, (double)(inject == 1 || inject == 3 ? thisTop : thisBottom)));
							injection.bary2 = bary2;
						}
					}
					else
					{
						injection.bary2 = attractiveX;
					}
					if (horizontal)
					{
						injection.prevPointX = attractiveX;
						injection.prevPointY = attractiveY;
					}
					else
					{
						injection.prevPointX = attractiveY;
						injection.prevPointY = attractiveX;
					}
				}
				else
				{
					// Self-loop ends are pushed to the far end of the ordering, each one one step
					// below the previous.
					injection.bary1 = int.MaxValue - selfConnCounter;
					injection.bary2 = int.MaxValue - selfConnCounter;
					injection.attractorOffset = int.MaxValue - selfConnCounter;
					injection.attractorFlag = true;
					selfConnCounter++;
				}
			}
			else
			{
				// A kept end must hold a real offset; any negative value other than -1 stops the
				// layout with an exception.
				if (offset < 0)
				{
					throw new System.SystemException("SIJAS001");
				}
				injection.offset = offset;
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point point = calculateAttractivePoint(edge, srcFlag, horizontal);
				if (point == null)
				{
					// Without an attractive point, the previous point falls back to the second
					// point from this end.
					point = edge.getPointAt(srcFlag ? 1 : pointCount - 2);
				}
				injection.prevPointX = point.X;
				injection.prevPointY = point.Y;
			}
			// Icon space is measured toward both ends of the side: sides 3 and 4 for a horizontal
			// side, sides 1 and 2 otherwise.
			injection.leftIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, horizontal ? 3 : 1);
			injection.rightIconSpace = IconSpacing.calculateInjectionIconsSpace(edge, srcFlag, horizontal ? 4 : 2);
			if (thisV.isDummy)
			{
				int dummyPoint;
				// Edges with more than two points take the next point's X; otherwise the X of the
				// opposite injection. The offset is that X relative to thisLeft.
				if (pointCount > 2)
				{
					dummyPoint = edge.getPointAt(srcFlag ? 1 : pointCount - 2).X;
				}
				else
				{
					dummyPoint = edge.getInjectionX(!srcFlag);
				}
				injection.offset = dummyPoint - thisLeft;
			}
			myInjectionsSolver.addInjection(injection);
		}

		/// <summary>
		/// Gives every entry an ordering key bary1. Fixed entries use their offset. Each free entry
		/// goes just past the largest fixed offset whose line, from its previous point to its
		/// injection point, lies before the free entry's previous point at that point's level; with
		/// none, it gets 0. Self-loops keep the values addInjection gave them.
		/// </summary>
		private void setBaries1()
		{
			for (int i = 0; i < myInjectionsSolver.InjectionCount; i++)
			{
				InjectionsAssigner.MyInjection injection = (InjectionsAssigner.MyInjection) myInjectionsSolver.getInjection(i);
				if (injection.offset != -1)
				{
					injection.bary1 = injection.offset;
					continue;
				}
				EdgeL edge = injection.edge;
				if (edge.vertex1 == edge.vertex2)
				{
					continue;
				}
				bool srcFlag = injection.srcFlag;
				int inject = (srcFlag ? edge.srcInject : edge.dstInject);
				bool horizontal = (inject == 3 || inject == 4);
				int fromY;
				int fromX;
				if (horizontal)
				{
					fromY = injection.prevPointY;
					fromX = injection.prevPointX;
				}
				else
				{
					fromY = injection.prevPointX;
					fromX = injection.prevPointY;
				}
				int bary = -1;
				for (int j = 0; j < myInjectionsSolver.InjectionCount; j++)
				{
					InjectionsAssigner.MyInjection aInjection = (InjectionsAssigner.MyInjection) myInjectionsSolver.getInjection(j);
					int offset2 = aInjection.offset;
					// Offsets not above the best found so far cannot raise bary, so bary ends as
					// the largest qualifying offset.
					if (offset2 == -1 || offset2 <= bary)
					{
						continue;
					}
					EdgeL edge2 = aInjection.edge;
					bool srcFlag2 = aInjection.srcFlag;
					int pY;
					int pX;
					int prevPointY;
					int prevPointX;
					if (horizontal)
					{
						pY = edge2.getInjectionY(srcFlag2);
						pX = edge2.getInjectionX(srcFlag2);
						prevPointY = aInjection.prevPointY;
						prevPointX = aInjection.prevPointX;
					}
					else
					{
						pY = edge2.getInjectionX(srcFlag2);
						pX = edge2.getInjectionY(srcFlag2);
						prevPointY = aInjection.prevPointX;
						prevPointX = aInjection.prevPointY;
					}
					if (prevPointY != pY)
					{
						// interX is the Geometer value for the fixed entry's segment at the free
						// entry's level; the fixed entry counts when the free entry's previous
						// point lies beyond it.
						int interX = Geometry.calculateIntersectionWithVertical(prevPointY, prevPointX, pY, pX, fromY);
						if (fromX > interX)
						{
							bary = offset2;
						}
					}
				}
				injection.bary1 = bary + 1;
			}
		}

		/// <summary>
		/// Copies the solver's offsets back into the edge ends, so later sides and the second pass
		/// read them.
		/// </summary>
		private void setInjections()
		{
			for (int i = 0; i < myInjectionsSolver.InjectionCount; i++)
			{
				InjectionsAssigner.MyInjection injection = (InjectionsAssigner.MyInjection) myInjectionsSolver.getInjection(i);
				EdgeL edge = injection.edge;
				if (injection.srcFlag)
				{
					edge.srcOffset = injection.offset;
				}
				else
				{
					edge.dstOffset = injection.offset;
				}
			}
		}

		/// <summary>
		/// Only selected ends still at -1 get a new side; kept ends stay on the side
		/// prepareInjections measured.
		/// </summary>
		private void assignInjectionsSides()
		{
			for (int i = 0; i < myEdges.Length; i++)
			{
				EdgeL edge = myEdges[i];
				if (edge.Selected)
				{
					if (edge.srcInject == -1)
					{
						edge.srcInject = chooseInjectionSide(edge, true);
					}
					if (edge.dstInject == -1)
					{
						edge.dstInject = chooseInjectionSide(edge, false);
					}
				}
			}
		}

		/// <summary>
		/// In orthogonal mode with points, the first segment from this end fixes the orientation:
		/// equal X means vertical, so the end goes to top or bottom.
		/// </summary>
		private int chooseInjectionSide(EdgeL e, bool srcFlag)
		{
			if (e.YLink)
			{
				return myTransponateFlag ? 4 : 2;
			}
			if (!myOptioner.bOrthogonalMode)
			{
				return chooseInjectionSideFree(e, srcFlag);
			}
			int pointCount = e.PointCount;
			if (pointCount == 0)
			{
				return chooseInjectionSideFree(e, srcFlag);
			}
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point firstPoint = e.getPointAt(srcFlag ? 0 : pointCount - 1);
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point secondPoint = e.getPointAt(srcFlag ? 1 : pointCount - 2);
			bool verticalFlag = firstPoint.X == secondPoint.X;
			return chooseInjectionSideConstrained(e, srcFlag, verticalFlag);
		}

		/// <summary>
		/// Compares the vertex centres across the required orientation. For example, vertical with
		/// this centre Y 120 and the other 40 gives 3; horizontal with this centre X 10 and the
		/// other 90 gives 2.
		/// </summary>
		private int chooseInjectionSideConstrained(EdgeL e, bool srcFlag, bool vertical)
		{
			VertexL vertex = (srcFlag ? e.vertex1 : e.vertex2);
			VertexL otherVertex = (srcFlag ? e.vertex2 : e.vertex1);
			if (vertical)
			{
				int y1 = (vertex.Top + vertex.Bottom) / 2;
				int y2 = (otherVertex.Top + otherVertex.Bottom) / 2;
				return y1 > y2 ? 3 : 4;
			}
			int x1 = (vertex.Left + vertex.Right) / 2;
			int x2 = (otherVertex.Left + otherVertex.Right) / 2;
			return x1 > x2 ? 1 : 2;
		}

		/// <summary>
		/// Places the end by the sector, from getSectorNumber, in which an attractive point lies.
		/// When no attractive point exists, the point of the other vertex nearest this one is used
		/// instead.
		/// </summary>
		private int chooseInjectionSideFree(EdgeL e, bool srcFlag)
		{
			VertexL vertex = (srcFlag ? e.vertex1 : e.vertex2);
			VertexL otherVertex = (srcFlag ? e.vertex2 : e.vertex1);
			int was = (srcFlag ? e.srcWas : e.dstWas);
			// Self-loops attach with the source on side 4 and the destination on side 2.
			if (vertex == otherVertex)
			{
				return srcFlag ? 4 : 2;
			}
			// A was value other than 2 asks calculateAttractivePoint for a vertical orientation.
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point attractivePoint = calculateAttractivePoint(e, srcFlag, was != 2);
			int vertexY = (vertex.Top + vertex.Bottom) / 2;
			int vertexX = (vertex.Left + vertex.Right) / 2;
			if (attractivePoint != null)
			{
				int sectorNumber = getSectorNumber(attractivePoint, vertex);
				if (vertex.LinkToLongSide)
				{
					// For LinkToLongSide vertices in a side sector, the end goes to a long side:
					// top or bottom when wider, left or right otherwise, facing the point.
					if (sectorNumber == 2 || sectorNumber == 3 || sectorNumber == 4 || sectorNumber == 1)
					{
						if (vertex.Width > vertex.Height)
						{
							return vertexY <= attractivePoint.Y ? 4 : 3;
						}
						return vertexX <= attractivePoint.X ? 2 : 1;
					}
				}
				int hc = sectorNumber;
				switch (hc)
				{
					case (-1):
					case (1):
					{
						return 3;
					}

					case (-3):
					case (3):
					{
						return 4;
					}

					case (-4):
					case (4):
					{
						return 1;
					}

					case (-2):
					case (2):
					{
						return 2;
					}

					default:
					{
						// Corner sectors 5 to 8 are resolved by also looking at where the other
						// vertex's nearest point falls. For sector 5, a node point above (1, 2 or
						// 6) gives 3 and one to the left (3, 4 or 8) gives 1.
						com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point nodeAttractivePoint = getNodeNearestPoint(otherVertex, vertex);
						int nodeSectorNumber = getSectorNumber(nodeAttractivePoint, vertex);
						if (vertex.LinkToLongSide)
						{
							if (vertex.Width > vertex.Height)
							{
								return vertexY <= nodeAttractivePoint.Y ? 4 : 3;
							}
							return vertexX <= nodeAttractivePoint.X ? 2 : 1;
						}
						int hs = sectorNumber;
						switch (hs)
						{
							case 5:
							{
								int hn = nodeSectorNumber;
								switch (hn)
								{
									case 1:
									case 2:
									case 6:
									{
										return 3;
									}

									case 3:
									case 4:
									case 8:
									{
										return 1;
									}

									default:
									{
										return 3;
									}

								}
							}

							case 6:
							{
								int hn = nodeSectorNumber;
								switch (hn)
								{
									case 1:
									case 4:
									case 5:
									{
										return 3;
									}

									case 2:
									case 3:
									case 7:
									{
										return 2;
									}

									default:
									{
										return 3;
									}

								}
							}

							case 8:
							{
								int hn = nodeSectorNumber;
								switch (hn)
								{
									case 2:
									case 3:
									case 7:
									{
										return 4;
									}

									case 1:
									case 4:
									case 5:
									{
										return 1;
									}

									default:
									{
										return 4;
									}

								}
							}

							case 7:
							{
								int hn = nodeSectorNumber;
								switch (hn)
								{
									case 3:
									case 4:
									case 8:
									{
										return 4;
									}

									case 1:
									case 2:
									case 6:
									{
										return 2;
									}

									default:
									{
										return 4;
									}

								}
							}

							default:
							{
								throw new System.SystemException("SIJAS002");
							}

						}
					}

				}
			}
			// No attractive point: use the other vertex's nearest point directly, with the same
			// long-side rule first.
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point nodeAttractivePoint2 = getNodeNearestPoint(otherVertex, vertex);
			if (vertex.LinkToLongSide)
			{
				if (vertex.Width > vertex.Height)
				{
					return vertexY <= nodeAttractivePoint2.Y ? 4 : 3;
				}
				return vertexX <= nodeAttractivePoint2.X ? 2 : 1;
			}
			int nodeSectorNumber2 = getSectorNumber(nodeAttractivePoint2, vertex);
			int h_ = nodeSectorNumber2;
			switch (h_)
			{
				case (-1):
				case (1):
				{
					return 3;
				}

				case (-3):
				case (3):
				{
					return 4;
				}

				case (-4):
				case (4):
				{
					return 1;
				}

				case (-2):
				case (2):
				{
					return 2;
				}

				// Corner sectors are split by was: any value other than 2 picks top or bottom, 2
				// picks left or right.
				case 5:
				{
					return was != 2 ? 3 : 1;
				}

				case 6:
				{
					return was != 2 ? 3 : 2;
				}

				case 7:
				{
					return was != 2 ? 4 : 2;
				}

				case 8:
				{
					return was != 2 ? 4 : 1;
				}

				default:
				{
					throw new System.SystemException("SIJAS003");
				}

			}
		}

		/// <summary>
		/// Returns 1 above, 2 right, 3 below, 4 left and 5 to 8 for the corners (top-left,
		/// top-right, bottom-right, bottom-left), using a box grown by nInjectionChangeThreshold.
		/// For example, with a threshold of 10 and a box 0..100 by 0..50, the point (-20, -20)
		/// gives 5.
		/// </summary>
		private int getSectorNumber(com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p, VertexL v)
		{
			int px = p.X;
			int py = p.Y;
			int vLeft = v.Left;
			int vRight = v.Right;
			int vTop = v.Top;
			int vBottom = v.Bottom;
			int vLeftKeep = vLeft - myOptioner.nInjectionChangeThreshold;
			int vRightKeep = vRight + myOptioner.nInjectionChangeThreshold;
			int vTopKeep = vTop - myOptioner.nInjectionChangeThreshold;
			int vBottomKeep = vBottom + myOptioner.nInjectionChangeThreshold;
			if (py <= vTopKeep)
			{
				if (px <= vLeftKeep)
				{
					return 5;
				}
				if (px >= vRightKeep)
				{
					return 6;
				}
				return 1;
			}
			if (py >= vBottomKeep)
			{
				if (px <= vLeftKeep)
				{
					return 8;
				}
				if (px >= vRightKeep)
				{
					return 7;
				}
				return 3;
			}
			if (px <= vLeftKeep)
			{
				return 4;
			}
			if (px >= vRightKeep)
			{
				return 2;
			}
			// Inside the grown box but outside the vertex, a point near a corner goes to the
			// direction in which it lies farther out. For example, 3 left of and 5 above the
			// top-left corner gives 1.
			if (py <= vTop)
			{
				if (px <= vLeft)
				{
					return (vLeft - px <= vTop - py) ? 1 : 4;
				}
				if (px >= vRight)
				{
					return (px - vRight <= vTop - py) ? 1 : 2;
				}
				return 1;
			}
			if (py >= vBottom)
			{
				if (px <= vLeft)
				{
					return (vLeft - px <= py - vBottom) ? 3 : 4;
				}
				if (px >= vRight)
				{
					return (px - vRight <= py - vBottom) ? 3 : 2;
				}
				return 3;
			}
			if (px <= vLeft)
			{
				return 4;
			}
			if (px >= vRight)
			{
				return 2;
			}
			// Inside the vertex, the nearest side is returned negated. The point (50, 10) in
			// 0..100 by 0..50 has distances 10, 50, 40 and 50, so it gives -1; ties favour the
			// lower number.
			int sT = py - vTop;
			int sR = vRight - px;
			int sB = vBottom - py;
			int sL = px - vLeft;
			int min = sT;
			int res = 1;
			if (sR < min)
			{
				min = sR;
				res = 2;
			}
			if (sB < min)
			{
				min = sB;
				res = 3;
			}
			if (sL < min)
			{
				min = sL;
				res = 4;
			}
			return -res;
		}

		/// <summary>
		/// When the two boxes overlap, returns the midpoint of from's side chosen by
		/// detectNearestSide. Otherwise it returns from's centre clamped into v. For example, v
		/// spanning 0..100 by 0..50 and from spanning 200..300 by 10..30 give (100, 20).
		/// </summary>
		private com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point getNodeNearestPoint(VertexL v, VertexL from)
		{
			int v_left = v.Left;
			int v_right = v.Right;
			int v_top = v.Top;
			int v_bottom = v.Bottom;
			int from_left = from.Left;
			int from_right = from.Right;
			int from_top = from.Top;
			int from_bottom = from.Bottom;
			int intXBeg = Math.Max(v_left, from_left);
			int intXEnd = Math.Min(v_right, from_right);
			if (intXBeg <= intXEnd)
			{
				int intYBeg = Math.Max(v_top, from_top);
				int intYEnd = Math.Min(v_bottom, from_bottom);
				if (intYBeg <= intYEnd)
				{
					int nearestSide = detectNearestSide(v, from);
					switch (nearestSide)
					{
						case 1:
						{
							return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point((from_left + from_right) / 2, from_top);
						}

						case 2:
						{
							return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(from_right, (from_top + from_bottom) / 2);
						}

						case 3:
						{
							return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point((from_left + from_right) / 2, from_bottom);
						}

						case 4:
						{
							return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(from_left, (from_top + from_bottom) / 2);
						}

					}
				}
			}
			int aveX = (from_left + from_right) / 2;
			aveX = Math.Min(aveX, v_right);
			aveX = Math.Max(aveX, v_left);
			int aveY = (from_top + from_bottom) / 2;
			aveY = Math.Min(aveY, v_bottom);
			aveY = Math.Max(aveY, v_top);
			return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(aveX, aveY);
		}

		/// <summary>
		/// Compares matching edges of the two boxes (0 top, 1 right, 2 bottom, 3 left) and returns
		/// the index of the smallest distance plus one; ties keep the earlier side.
		/// </summary>
		private int detectNearestSide(VertexL curV, VertexL fromV)
		{
			bool downNode = curV.ContainingNode == fromV || fromV.ContainingNode == curV;
			int[] values = new int[4];
			values[0] = Math.Abs(fromV.Top - curV.Top);
			values[1] = Math.Abs(fromV.Right - curV.Right);
			values[2] = Math.Abs(fromV.Bottom - curV.Bottom);
			values[3] = Math.Abs(fromV.Left - curV.Left);
			int nResult = 0;
			int i;
			for (i = 0; i < 4; i++)
			{
				if (values[i] < values[nResult])
				{
					nResult = i;
				}
			}
			// When one vertex contains the other, sides closer than 15 are ignored. Distances 3,
			// 40, 20 and 2 give 3 (bottom); if all are below 15, the result is 1.
			int deltaMin = 15;
			if (downNode && values[nResult] < deltaMin)
			{
				nResult = -1;
				for (int j = 0; j < 4; j++)
				{
					if (values[j] < deltaMin)
					{
						continue;
					}
					if (nResult < 0)
					{
						nResult = j;
					}
					else if (values[j] < values[nResult])
					{
						nResult = j;
					}
				}
				if (nResult < 0)
				{
					nResult = 0;
				}
			}
			return nResult + 1;
		}

		/// <summary>
		/// Finds a point that pulls this end, or null. verticalFlag asks for a point that fits a
		/// top or bottom attachment.
		/// </summary>
		private com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point calculateAttractivePoint(EdgeL edge, bool srcFlag, bool verticalFlag)
		{
			int pointCount = edge.PointCount;
			int nOffsetWas = (srcFlag ? edge.dstOffset : edge.srcOffset);
			int nInjWas = (srcFlag ? edge.dstInject : edge.srcInject);
			// Short edges use the opposite end's injection point, only when that end has an offset
			// and sits on a side of the requested orientation.
			if (pointCount <= 2)
			{
				if (nOffsetWas == -1)
				{
					return null;
				}
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point thatPoint = edge.getInjectionPoint(!srcFlag);
				if (verticalFlag)
				{
					if (nInjWas == 3 || nInjWas == 4)
					{
						return thatPoint;
					}
					return null;
				}
				if (nInjWas == 1 || nInjWas == 2)
				{
					return thatPoint;
				}
				return null;
			}
			else if (!strongMode || !myOptioner.bOrthogonalMode)
			{
				return edge.getPointAt(srcFlag ? 1 : pointCount - 2);
			}
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point res = null;
			int i = 1;
			// Walks the bends from this end and stops at the edge's SelectedPoint, or at the first
			// segment whose orientation matches verticalFlag.
			while (i < pointCount - 1)
			{
				res = edge.getPointAt(srcFlag ? i : pointCount - 1 - i);
				if (res == edge.SelectedPoint)
				{
					return res;
				}
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point nextPoint = edge.getPointAt(srcFlag ? i + 1 : pointCount - 1 - (i + 1));
				if ((verticalFlag && res.X == nextPoint.X) || (!verticalFlag && res.Y == nextPoint.Y))
				{
					break;
				}
				i++;
			}
			// No matching segment was found.
			if (i == pointCount - 1)
			{
				return null;
			}
			// The matching segment is the last one, so the point is projected onto the opposite
			// injection's coordinate when that end is on a parallel side.
			if (i == pointCount - 2)
			{
				if (nOffsetWas == -1)
				{
					return null;
				}
				if (verticalFlag)
				{
					if (nInjWas == 3 || nInjWas == 4)
					{
						return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(edge.getInjectionX(!srcFlag), res.Y);
					}
					else
					{
						return res;
					}
				}
				if (nInjWas == 1 || nInjWas == 2)
				{
					return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(res.X, edge.getInjectionY(!srcFlag));
				}
				return res;
			}
			return res;
		}

		/// <summary>
		/// An edge without points always changes. Otherwise an end changes only if the other end
		/// changes and the edge is short: at most 2 points in free mode, at most 4 in orthogonal
		/// mode. For example, 4 points with the other end changing gives true only in orthogonal
		/// mode.
		/// </summary>
		private bool needToChange(EdgeL edge, bool srcFlag)
		{
			int pointCount = edge.PointCount;
			if (pointCount == 0)
			{
				return true;
			}
			bool otherReshaped = srcFlag ? edge.dstChange : edge.srcChange;
			if (!otherReshaped)
			{
				return false;
			}
			if (!myOptioner.bOrthogonalMode)
			{
				return pointCount <= 2;
			}
			return pointCount <= 4;
		}

		/// <summary>
		/// Reads the side from the endpoint's position on the vertex border, or -1 when there is no
		/// vertex or the point is off the border. Requires at least two points.
		/// </summary>
		internal static int getInjectionSide(EdgeL edge, bool srcFlag)
		{
			VertexL v = srcFlag ? edge.vertex1 : edge.vertex2;
			if (v == null)
			{
				return -1;
			}
			int pointCount = edge.PointCount;
			if (pointCount < 2)
			{
				throw new System.SystemException("SIJAS004");
			}
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point vPoint = edge.getPointAt(srcFlag ? 0 : pointCount - 1);
			int vX = vPoint.X;
			int vY = vPoint.Y;
			int vLeft = v.Left;
			int vRight = v.Right;
			int vTop = v.Top;
			int vBottom = v.Bottom;
			bool isLine = v.LinkToLongSide;
			// LinkToLongSide vertices reject an end on a short side, which returns -1 so a new
			// side gets chosen. A left-side point on a 100 by 40 vertex gives -1.
			if (vX == vLeft && (vTop < vY && vY < vBottom))
			{
				return (isLine && v.Width >= v.Height) ? -1 : 1;
			}
			if (vX == vRight && (vTop < vY && vY < vBottom))
			{
				return (isLine && v.Width >= v.Height) ? -1 : 2;
			}
			if (vY == vTop && (vLeft < vX && vX < vRight))
			{
				return (isLine && v.Width <= v.Height) ? -1 : 3;
			}
			if (vY == vBottom && (vLeft < vX && vX < vRight))
			{
				return (isLine && v.Width <= v.Height) ? -1 : 4;
			}
			// At a corner, the first segment decides: a change in X no larger than the change in Y
			// means a vertical segment, so top or bottom. For the top-left corner with the next
			// point 5 right and 30 down, the result is 3.
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point otherPoint = edge.getPointAt(srcFlag ? 1 : pointCount - 2);
			int pointDiffX = System.Math.Abs(otherPoint.X - vX);
			int pointDiffY = System.Math.Abs(otherPoint.Y - vY);
			if (vX == vLeft && vY == vTop)
			{
				if (!isLine)
				{
					return pointDiffX <= pointDiffY ? 3 : 1;
				}
				return (v.Width <= v.Height) ? 1 : 3;
			}
			if (vX == vRight && vY == vTop)
			{
				if (!isLine)
				{
					return pointDiffX <= pointDiffY ? 3 : 2;
				}
				return (v.Width <= v.Height) ? 2 : 3;
			}
			if (vX == vLeft && vY == vBottom)
			{
				if (!isLine)
				{
					return pointDiffX <= pointDiffY ? 4 : 1;
				}
				return (v.Width <= v.Height) ? 1 : 4;
			}
			if (vX == vRight && vY == vBottom)
			{
				if (!isLine)
				{
					return pointDiffX <= pointDiffY ? 4 : 2;
				}
				return (v.Width <= v.Height) ? 2 : 4;
			}
			return -1;
		}

		/// <summary>
		/// The offset is measured from the vertex's left edge for sides 3 and 4 and from its top
		/// edge for sides 1 and 2, so it is valid only after the side was stored.
		/// </summary>
		private static int getInjectionOffset(EdgeL edge, bool srcFlag)
		{
			VertexL v = srcFlag ? edge.vertex1 : edge.vertex2;
			if (v == null)
			{
				return -1;
			}
			int pointCount = edge.PointCount;
			if (pointCount < 2)
			{
				throw new System.SystemException("SIJAS005");
			}
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point vPoint = edge.getPointAt(srcFlag ? 0 : pointCount - 1);
			int inject = (srcFlag ? edge.srcInject : edge.dstInject);
			int hc = inject;
			switch (hc)
			{
				case 3:
				case 4:
				{
					return vPoint.X - v.Left;
				}

				case 1:
				case 2:
				{
					return vPoint.Y - v.Top;
				}

				default:
				{
					return -1;
				}

			}
		}

		/// <summary>
		/// Solver entry that also records which edge end it places, so setInjections can write the
		/// result back.
		/// </summary>
		private sealed class MyInjection : Injection
		{
			internal EdgeL edge;

			internal bool srcFlag;

			/// <summary>
			/// The previous point is the neighbouring point along the edge, in real X and Y;
			/// setBaries1 swaps it for sides 1 and 2.
			/// </summary>
			internal int prevPointX;

			internal int prevPointY;

			internal MyInjection(EdgeL edge, bool srcFlag)
			{
				this.edge = edge;
				this.srcFlag = srcFlag;
			}
		}
	}
}
