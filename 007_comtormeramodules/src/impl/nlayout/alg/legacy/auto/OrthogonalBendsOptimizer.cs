/*
 * Simplifies the bend points of orthogonal edge paths. removeUselessPoints drops interior points
 * that continue a straight run, and keeps icon segment indices in step. optimizeBends repeatedly
 * replaces a zig-zag stretch with a single corner. It does so only when the LinesManager accepts
 * the corner and its lines, and they cross no more than the segments they replace. During the loop
 * it swaps its own cross permitter, ignorer and flags into the shared LinesManager, and restores
 * them afterwards.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;


namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{ 
	internal sealed class OrthogonalBendsOptimizer : BendsOptimizer
	{
		private LinesManager myLinesManager;
		private EdgeL[] myEdges; // reference
		
		private CountCrossPermitter myCountCrossPermitter = new CountCrossPermitter();
		private ConflictIgnorer myStandardIgnorer = new StandardIgnorer();
		
		/// <summary>
		/// Scratch point and line reused for every check; anything stored in the manager is a clone
		/// or a new object.
		/// </summary>
		private Point myPoint = new Point(0, 0, null);
		private Line myLine = new Line(0, 0, 0, 0, null);
		
		
		public OrthogonalBendsOptimizer(LinesManager linesManager)
		{
			myLinesManager = linesManager;
		}
		
		public  void  removeUselessPoints(VertexL[] vertices, EdgeL[] edges)
		{
			myEdges = edges;
			for (int i = 0; i < myEdges.Length; i++)
			{
				if (myEdges[i].PointCount > 2)
				{
					removeUselessPoints(myEdges[i]);
				}
			}
		}
		
		
		public  void  optimizeBends(VertexL[] vertices, EdgeL[] edges)
		{
			myEdges = edges;
			
			CrossPermitter oldCrossPermitter = myLinesManager.CrossPermitter;
			ConflictIgnorer oldConflictIgnorerBefore = myLinesManager.ConflictIgnorerBefore;
			ConflictIgnorer oldConflictIgnorerAfter = myLinesManager.ConflictIgnorerAfter;
			int flags = myLinesManager.Flags;
			
			myLinesManager.CrossPermitter = myCountCrossPermitter;
			myLinesManager.ConflictIgnorerBefore = myStandardIgnorer;
			myLinesManager.ConflictIgnorerAfter = null;
			
			myLinesManager.assignFlags(0);
			
			// Crossing count per segment of the last edge visited, -1 meaning not yet measured;
			// only grown, so it may be longer than needed.
			int[] deltas = null;
			EdgeL edgeLastDeltas = null;
			
			bool somethingHappen = true;
			
			while (somethingHappen)
			{
				somethingHappen = false;
				
				for (int iEdge = 0; iEdge < myEdges.Length; iEdge++)
				{
					// Fewer than five points leaves no candidate, since points i-1 to i+h+1 with h
					// at least 2 are needed; same-level edges are skipped.
					if (myEdges[iEdge].PointCount < 5 || myEdges[iEdge].vertex1.level == myEdges[iEdge].vertex2.level)
						continue;
					
					EdgeL currentEdge = myEdges[iEdge];
					int currentEdgePointCount = currentEdge.PointCount;
					
					if (currentEdge != edgeLastDeltas)
					{
						if (deltas == null || deltas.Length < currentEdgePointCount - 1)
						{
							deltas = new int[currentEdgePointCount - 1];
						}
						for (int i = 0; i < currentEdgePointCount - 1; i++)
						{
							deltas[i] = - 1;
						}
						edgeLastDeltas = currentEdge;
					}
					
					// h counts the segments between p1 and p2, from the largest even value down to
					// 2. In a path that turns at every point, segments i-1 and i+h are h+1 apart,
					// an odd count, so one is vertical and one horizontal, as the corner below
					// needs. For 7 points h starts at 4.
					for (int halfLenRem1 = (currentEdgePointCount - 2) / 2 * 2; halfLenRem1 >= 2; halfLenRem1 -= 2)
					{
						for (int i = 1; i < currentEdgePointCount - halfLenRem1 - 1; i++)
						{
							Point p1 = currentEdge.getPointAt(i);
							Point p2 = currentEdge.getPointAt(i + halfLenRem1);
							Point p3 = currentEdge.getPointAt(i - 1);
							Point p4 = currentEdge.getPointAt(i + halfLenRem1 + 1);
							
							// Example: points (0,0),(0,10),(20,10),(20,30),(40,30) with i=1, h=2
							// give corner (0,30), and the path becomes (0,0),(0,30),(40,30). Any
							// other shape throws ORBO001.
							if (p3.X == p1.X && p4.Y == p2.Y)
							{
								myPoint.setCoords(p1.X, p2.Y, currentEdge);
							}
							else if (p3.Y == p1.Y && p4.X == p2.X)
							{
								myPoint.setCoords(p2.X, p1.Y, currentEdge);
							}
							else
							{
								throw new System.SystemException("ORBO001");
							}
							
							// p1 to corner stands for the longer p3 to corner line, because p3 to
							// p1 lies on it and is already stored.
							myLinesManager.assignFlags(0);
							if (myLinesManager.isCorrect(myPoint))
							{
								myLinesManager.assignFlags(0x00F0);
								myLine.setPoints(p1.X, p1.Y, myPoint.X, myPoint.Y, currentEdge);
								if (myLinesManager.isCorrect(myLine))
								{
									myLine.setPoints(myPoint.X, myPoint.Y, p2.X, p2.Y, currentEdge);
									if (myLinesManager.isCorrect(myLine))
									{
										// Sum the crossings of the h old segments, measuring
										// uncached ones without a limit (a failure throws
										// ORBO002); that sum then limits the two new lines.
										myCountCrossPermitter.maxCrossings = System.Int32.MaxValue;
										myCountCrossPermitter.crossCounter = 0;
										myLinesManager.assignFlags(0xFF0F);
										
										for (int j = i; j < i + halfLenRem1; j++)
										{
											Point pj = currentEdge.getPointAt(j);
											Point pjj = currentEdge.getPointAt(j + 1);
											if (deltas[j] < 0)
											{
												int save = myCountCrossPermitter.crossCounter;
												myLine.setPoints(pj.X, pj.Y, pjj.X, pjj.Y, currentEdge);
												if (!myLinesManager.isCorrect(myLine))
												{
													throw new System.SystemException("ORBO002");
												}
												deltas[j] = myCountCrossPermitter.crossCounter - save;
											}
											else
											{
												myCountCrossPermitter.crossCounter += deltas[j];
											}
										}
										myCountCrossPermitter.maxCrossings = myCountCrossPermitter.crossCounter;
										myCountCrossPermitter.crossCounter = 0;
										
										myLine.setPoints(p1.X, p1.Y, myPoint.X, myPoint.Y, currentEdge);
										if (myLinesManager.isCorrect(myLine))
										{
											int p1Delta = myCountCrossPermitter.crossCounter;
											
											myLine.setPoints(myPoint.X, myPoint.Y, p2.X, p2.Y, currentEdge);
											if (myLinesManager.isCorrect(myLine))
											{
												int p2Delta = myCountCrossPermitter.crossCounter - p1Delta;
												
												myLinesManager.assignFlags(0); // no ckecks and no store!!!
												
												int j;
												Point pj_1, pj_2;
												// Remove the h+2 old lines from p3 to p4 and the h+1
												// points p1..p2; p3 and p4 stay.
												for (j = i - 1; j <= i + halfLenRem1; j++)
												{
													pj_1 = currentEdge.getPointAt(j);
													pj_2 = currentEdge.getPointAt(j + 1);
													myLine.setPoints(pj_1.X, pj_1.Y, pj_2.X, pj_2.Y, currentEdge);
													myLinesManager.remove(myLine);
													if (j != i - 1)
													{
														myLinesManager.remove(pj_1);
													}
												}
												
												int k;
												// Deleting at i h+1 times, then inserting the
												// corner, leaves n-h points.
												for (k = 0; k <= halfLenRem1; k++)
												{
													currentEdge.deletePointAt(i);
												}
												Point myPointClone = (Point) myPoint.Clone();
												myLinesManager.add(myPointClone);
												myLinesManager.add(new Line(p3.X, p3.Y, myPointClone.X, myPointClone.Y, currentEdge));
												myLinesManager.add(new Line(myPointClone.X, myPointClone.Y, p4.X, p4.Y, currentEdge));
												
												currentEdge.insertPointAt(i, myPointClone);
												
												// The cache is shifted left by halfLenRem1
												// because halfLenRem1 + 2 old segments become 2 new
												// ones, which are counted again when needed.
												deltas[i - 1] = - 1;
												deltas[i] = - 1;
												for (int m = i + 1; m < currentEdgePointCount - halfLenRem1 - 1; m++)
												{
													deltas[m] = deltas[m + halfLenRem1];
												}
												
												// Icons past p2 to p4 move down by h; icons on
												// replaced segments get -1.
												for (int m = 0; m < currentEdge.IconCount; m++)
												{
													Icon iM = currentEdge.getIconAt(m);
													int segment = iM.Segment;
													if (segment >= i - 1)
													{
														if (segment > i + halfLenRem1)
														{
															iM.Segment = segment - halfLenRem1;
														}
														else
														{
															iM.Segment = - 1;
														}
													}
												}
												
												somethingHappen = true;
												// Leaves loops bounded by the old point count;
												// edgeLastDeltas still names this edge, so the
												// shifted cache survives the restart.
												iEdge--; // search again from the same position
												goto nextNPointsSegment_brk;
											}
										}
									}
								}
							}
						}
					}
					
					nextNPointsSegment_brk: ;
				}
			}
			
			myLinesManager.CrossPermitter = oldCrossPermitter;
			myLinesManager.ConflictIgnorerBefore = oldConflictIgnorerBefore;
			myLinesManager.ConflictIgnorerAfter = oldConflictIgnorerAfter;
			myLinesManager.assignFlags(flags);
		}
		
		
		private void  removeUselessPoints(EdgeL edge)
		{
			// A point where the path keeps its direction is deleted and the same index is checked
			// again, so whole runs go.
			for (int i = 1; i < edge.PointCount - 1; i++)
			{
				Point p = edge.getPointAt(i);
				Point p0 = edge.getPointAt(i - 1);
				Point p1 = edge.getPointAt(i + 1);
				
				// Neither X nor Y shared means a slanted segment, which throws ORBO003.
				if (p0.X == p.X)
				{
					if (p.X != p1.X)
						continue;
				}
				else if (p0.Y == p.Y)
				{
					if (p.Y != p1.Y)
						continue;
				}
				else
				{
					throw new System.SystemException("ORBO003");
				}
				
				edge.deletePointAt(i);
				// Deleting point i merges segments i-1 and i, so later icons move down by one.
				for (int j = 0; j < edge.IconCount; j++)
				{
					Icon iJ = edge.getIconAt(j);
					int segment = iJ.Segment;
					if (segment >= i)
					{
						iJ.Segment = segment - 1;
					}
				}
				i--;
			}
		}
	} // end class OrthogonalBendsOptimizer
} // end namespace
