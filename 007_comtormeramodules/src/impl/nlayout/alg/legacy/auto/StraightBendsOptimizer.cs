/*
 * Shortens edge paths by replacing runs of bend points with one direct line, which need not be
 * horizontal or vertical. While it runs, the shared LinesManager uses a counting cross permitter,
 * a conflict ignorer and new flags; these are restored afterwards. A shortcut is taken only when
 * the manager accepts the direct line and it crosses no more than the segments it replaces. Edges
 * are revisited until a full pass changes nothing. removeUselessPoints does nothing here.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;


namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{ 
	internal sealed class StraightBendsOptimizer : BendsOptimizer
	{
		private LinesManager myLinesManager;

        private EdgeL[] myEdges;    // reference

        private CountCrossPermitter myCountCrossPermitter = new CountCrossPermitter();
		private ConflictIgnorer myStandardIgnorer = new StandardIgnorer();
        
        /// <summary>
        /// Scratch line for checks; lines stored in the manager are new objects.
        /// </summary>
        private Line myLine = new Line(0, 0, 0, 0, null);
        
        public StraightBendsOptimizer(LinesManager linesManager)
        {
            myLinesManager = linesManager;
        }

        public  void  removeUselessPoints(VertexL[] vertices, EdgeL[] edges)
        {
            // nop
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

            // Crossing count per segment of the last edge visited, -1 when not yet measured; only
            // grown, and reset when a different edge comes up.
            int[] deltas = null;
            EdgeL edgeLastDeltas = null;
            
            bool somethingHappen = true;

            while (somethingHappen)
            {
                somethingHappen = false;

                for (int iEdge = 0; iEdge < myEdges.Length; iEdge++)
                {
                    // Two points leave no bend to remove; edges whose vertices share a level are
                    // left alone.
                    if (myEdges[iEdge].PointCount <= 2 || myEdges[iEdge].vertex1.level == myEdges[iEdge].vertex2.level)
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


                    // halfLen is the number of segments a shortcut spans, tried longest first, and
                    // a span of one is already straight. Example: for 4 points, halfLen 3 tries 0
                    // to 3, then halfLen 2 tries 0 to 2 and 1 to 3.
                    for (int halfLen = currentEdgePointCount - 1; halfLen > 1; halfLen--)
                    {
                        for (int i = 0; i < currentEdgePointCount - halfLen; i++)
                        {
                            Point p1 = currentEdge.getPointAt(i);
                            Point p2 = currentEdge.getPointAt(i + halfLen);

                            // The direct line first has to pass the manager's check on its own.
                            myLinesManager.assignFlags(0x00F0);
                            myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, currentEdge);

                            if (myLinesManager.isCorrect(myLine))
                            {
                                // With no crossing limit, add up the crossings of old segments
                                // i..i+halfLen-1, measuring uncached ones (a failure throws
                                // STBO001) and reusing cached counts.
                                myCountCrossPermitter.maxCrossings = System.Int32.MaxValue;
                                myCountCrossPermitter.crossCounter = 0;
                                myLinesManager.assignFlags(0xFF0F);
                                for (int j = i; j < i + halfLen; j++)
                                {
                                    Point pj = currentEdge.getPointAt(j);
                                    Point pjj = currentEdge.getPointAt(j + 1);
                                    if (deltas[j] < 0)
                                    {
										int save = myCountCrossPermitter.crossCounter;
                                        myLine.setPoints(pj.X, pj.Y, pjj.X, pjj.Y, currentEdge);
                                        if (! myLinesManager.isCorrect(myLine))
                                        {
                                            throw new SystemException("STBO001");
                                        }
                                        deltas[j] = myCountCrossPermitter.crossCounter - save;
                                    }
                                    else
                                    {
                                        myCountCrossPermitter.crossCounter += deltas[j];
                                    }
                                }
                                // The old total becomes the limit for the second check of the
                                // direct line, and the crossings counted then become lineDelta.
                                myCountCrossPermitter.maxCrossings = myCountCrossPermitter.crossCounter;
                                myCountCrossPermitter.crossCounter = 0;
                                myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, currentEdge);
                                if (myLinesManager.isCorrect(myLine))
                                {
                                    int lineDelta = myCountCrossPermitter.crossCounter;

                                    // Remove the old lines and the interior points between p1 and
                                    // p2; p1 and p2 stay.
                                    for (int j = i; j < i + halfLen; j++)
                                    {
                                        Point pj = currentEdge.getPointAt(j);
                                        Point pjj = currentEdge.getPointAt(j + 1);

                                        myLine.setPoints(pj.X, pj.Y, pjj.X, pjj.Y, currentEdge);
                                        myLinesManager.remove(myLine);
                                        if (j != i)
                                        {
                                            myLinesManager.remove(pj);
                                        }
                                    }

                                    // halfLen-1 deletions at i+1 leave p2 right after p1, so the
                                    // edge goes from n to n-halfLen+1 points.
                                    for (int j = 1; j < halfLen; j++)
                                    {
                                        currentEdge.deletePointAt(i + 1);
                                    }
                                    myLinesManager.add(new Line(p1.X, p1.Y, p2.X, p2.Y, currentEdge));
                                        
                                    // The new segment's count is known from the last check, so it
                                    // is cached rather than set to -1; later segments move left by
                                    // halfLen-1.
                                    deltas[i] = lineDelta;

                                    for (int j = i + 1; j < currentEdgePointCount - halfLen; j++)
                                    {
                                        deltas[j] = deltas[j + halfLen - 1];
                                    }

                                    // Icons on replaced segments get -1; those beyond them move
                                    // down by halfLen-1.
                                    for (int j = 0; j < currentEdge.IconCount; j++)
                                    {
                                        Icon ij = currentEdge.getIconAt(j);
                                        int segment = ij.Segment;
                                        if (segment >= i)
                                        {
                                            if (segment >= i + halfLen)
                                            {
                                                ij.Segment = segment - halfLen + 1;
                                            }
                                            else
                                            {
                                                ij.Segment = - 1;
                                            }
                                        }
                                    }

                                    somethingHappen = true;
                                    // The jump leaves loops bounded by the old point count; the
                                    // cache stays valid because edgeLastDeltas still names this
                                    // edge.
                                    iEdge--; // search again from the same position
                                    goto nextNPointsSegment_brk;
                                }
                            }
                        }
                    }

                    nextNPointsSegment_brk: ;
                }
            }

            // Put back the manager settings saved before the loop.
            myLinesManager.CrossPermitter = oldCrossPermitter;
            myLinesManager.ConflictIgnorerBefore = oldConflictIgnorerBefore;
            myLinesManager.ConflictIgnorerAfter = oldConflictIgnorerAfter;
            myLinesManager.assignFlags(flags);
		}
	} // end class StraightBendsOptimizer
} // end namespace
