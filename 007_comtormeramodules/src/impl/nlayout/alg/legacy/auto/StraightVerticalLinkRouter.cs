/*
 * Routes a layered-graph edge as the path p1, p3, p4, p2: the source injection point, two bends
 * inside the horizontal channel between the two vertex levels, and the destination injection
 * point. remove takes the edge's existing middle segment out of the LinesManager and keeps its
 * bends as srcFantom/dstFantom for route to reuse. route pushes the bends clear of same-level
 * neighbours, then loops over LinesManager checks. On a failure a correct* method reads
 * LinesManager.Reason and moves p3 or p4, or throws ExpandHorizontalPipeException,
 * RelayoutException or a coded SystemException. The accepted path is recorded through the
 * LineTracer.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	
	using Rectangle = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Rectangle;

	using Line = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Line;

	using Element = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Element;

	using LinesManager = com.tormera.modules.impl.nlayout.alg.legacy.geometry.LinesManager;

	using Geometer = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Geometer;

	using CannotShiftException = com.tormera.modules.impl.nlayout.alg.legacy.geometry.CannotShiftException;

	internal sealed class StraightVerticalLinkRouter : LinkRouter
	{
		internal Optioner myOptioner;
		internal LineTracer myLineTracer = new LineTracer();

		public LayoutingQueue LayoutingQueue
		{
            set
            {
            }
			
		}
		
		public VertexL[][] Levels
		{
            set
            {
                myLevels = value;
            }
			
		}
		
		public int[] LevelsTop
		{
            set
            {
                myLevelsTop = value;
            }
			
		}
		
		public int[] LevelsBottom
		{
            set
            {
                myLevelsBottom = value;
            }
			
		}


		internal LinesManager myLinesManager;
		internal Geometer myGeometer;
		/// <summary>
		/// Per-level vertex arrays, indexed by level and then by absPos; myLevelsTop and
		/// myLevelsBottom hold each level's top and bottom Y, from which route derives the channel
		/// bounds.
		/// </summary>
		internal VertexL[][] myLevels;
		internal int[] myLevelsTop;
		internal int[] myLevelsBottom;

		/// <summary>
		/// Per-call state shared by route and the correct* helpers: the edge being routed, its two
		/// vertices and their levels.
		/// </summary>
		internal EdgeL edge;
		internal VertexL v1, v2;
		internal int level1, level2;
		/// <summary>
		/// Scratch line, rectangle and points reused for every LinesManager query instead of being
		/// allocated each time; their contents are only meaningful until the next setPoints or
		/// setCoords on them.
		/// </summary>
		internal com.tormera.modules.impl.nlayout.alg.legacy.geometry.Line myLine = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Line(0, 0, 0, 0, null);
		internal com.tormera.modules.impl.nlayout.alg.legacy.geometry.Rectangle myRectangle = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Rectangle(0, 0, 0, 0, null);
		internal com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point myPoint1 = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(0, 0, null);
		internal com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point myPoint2 = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(0, 0, null);
		/// <summary>
		/// p1 and p2 are the source and destination injection points, p3 and p4 the source-side and
		/// destination-side bends.
		/// </summary>
		internal com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p1, p2, p3, p4;
		
		/// <summary>
		/// 2 when the vertex at that end is on the lower-index level of the two, otherwise 1;
		/// passed to the Geometer to choose which way a bend may be shifted.
		/// </summary>
		internal int srcDirection, dstDirection;
		/// <summary>
		/// topBound and bottomBound limit the Y of p3 and p4 and only tighten during route;
		/// srcMinLength and dstMinLength are the minimum lengths of the p1–p3 and p2–p4 segments.
		/// </summary>
		internal int topBound, bottomBound, srcMinLength, dstMinLength;
		
		public StraightVerticalLinkRouter(Optioner optioner, LinesManager linesManager)
		{
			myOptioner = optioner;
			myLinesManager = linesManager;
			myGeometer = new Geometer(myOptioner);
		}
		
		/// <summary>
		/// The edge must hold 2 to 4 points, otherwise SVLR001 is thrown; with two points the
		/// single segment between them is removed.
		/// </summary>
		public  void  remove(EdgeL e)
		{
			edge = e;
			int pointCount = edge.PointCount;
			com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p1 = null, p2 = null;

			if (pointCount < 2 || pointCount > 4)
			{
				throw new System.SystemException("SVLR001");
			}
			if (pointCount == 2)
			{
				p1 = edge.getPointAt(0);
				p2 = edge.getPointAt(1);
			}
			else
			{
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p = edge.getPointAt(0);
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point q = edge.getPointAt(1);
				com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point r = edge.getPointAt(2);
				// A vertical first segment (same X) means q is a source bend: the segment q–r is
				// removed, q becomes srcFantom and, with four points, r becomes dstFantom.
				// Otherwise only three points are allowed, the first segment is removed and its
				// end q becomes dstFantom; four points here throw SVLR002.
				if (p.X == q.X)
				{
					p1 = q;
					p2 = r;
					edge.srcFantom = p1;
					edge.dstFantom = pointCount == 4?p2:null;
				}
				else
				{
					if (pointCount != 3)
					{
						throw new System.SystemException("SVLR002");
					}
					p1 = p;
					p2 = q;
					edge.srcFantom = null;
					edge.dstFantom = p2;
				}
			}
			// Only the chosen segment is removed; the fantom points stay registered until route
			// removes them.
			myLine.setPoints(p1.X, p1.Y, p2.X, p2.Y, edge);
            
			// point1
			myLinesManager.remove(myLine);
		}

        public void route(EdgeL e)
        {
            edge = e;
            p1 = edge.SrcInjectionPoint;
            p2 = edge.DstInjectionPoint;
            // A fantom left by remove is reused as the bend: its segment to the injection point
            // and the point itself are taken out of the LinesManager before the checks below.
            // Without a fantom the bend starts on the injection point.
            com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point fp1 = edge.srcFantom;
            if (fp1 != null)
            {
                myLine.setPoints(p1.X, p1.Y, fp1.X, fp1.Y, edge);

                // point1 (fantom)
                myLinesManager.remove(myLine);
                myLinesManager.remove(fp1);

                // Cleared so a later route call cannot reuse the same point.
                edge.srcFantom = null;
                p3 = fp1;
            }
            else
            {
                p3 = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(p1.X, p1.Y, edge);
            }
            // Same handling for the destination side.
            com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point fp2 = edge.dstFantom;
            if (fp2 != null)
            {
                myLine.setPoints(p2.X, p2.Y, fp2.X, fp2.Y, edge);

                // point2 (fantom)
                myLinesManager.remove(myLine);
                myLinesManager.remove(fp2);

                edge.dstFantom = null;
                p4 = fp2;
            }
            else
            {
                p4 = new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(p2.X, p2.Y, edge);
            }
            v1 = edge.vertex1;
            v2 = edge.vertex2;
            level1 = v1.level;
            level2 = v2.level;
            srcDirection = level1 < level2?2:1;
            dstDirection = level2 < level1?2:1;


            // The channel runs from below the upper level (smaller index, smaller Y) to above the
            // lower one, each side inset by nRectanglesSpace. Example: bottom of the upper level
            // 200, top of the lower level 300, nRectanglesSpace 10 give topBound 210 and
            // bottomBound 290.
            topBound = myLevelsBottom[System.Math.Min(level1, level2)] + myOptioner.nRectanglesSpace;
            bottomBound = myLevelsTop[System.Math.Max(level1, level2)] - myOptioner.nRectanglesSpace;
            // Each end segment must leave room for the icon drawn at that end plus
            // minFirstSegLength.
            srcMinLength = IconSpacing.calculateSrcIconHeight(edge) + myOptioner.minFirstSegLength;
            dstMinLength = IconSpacing.calculateDstIconHeight(edge) + myOptioner.minFirstSegLength;

            // Runs once before the loop: the source side first, then the destination side, each
            // moving its own bend past same-level neighbours.
            correctForMissingNeighbours(true);
            correctForMissingNeighbours(false);

            
            // Each correction moves a point and restarts with continue, so every check is repeated
            // against the new geometry; the loop ends only on break after all checks pass, or when
            // a correction throws.
            while (true)
            {
                // Stretches a too-short p1–p3 segment toward the other level. Example: p1.Y 100,
                // p3.Y 110, srcMinLength 20, source on the upper level, so p3.Y becomes 120. If
                // that passes bottomBound the channel is too narrow and the exception carries the
                // overflow; otherwise topBound is raised to p3.Y, so the destination bend checked
                // next must lie at or below it.
                if (!p1.Equals(p3))
                {
                    int y1 = p1.Y;
                    int y2 = p3.Y;
                    if (System.Math.Abs(y1 - y2) < srcMinLength)
                        p3.Y = y1 + (level1 < level2?srcMinLength:- srcMinLength);
                    if (level1 < level2)
                    {
                        if (p3.Y > bottomBound)
                            throw new ExpandHorizontalPipeException(p3.Y - bottomBound);
                        topBound = System.Math.Max(topBound, p3.Y);
                    }
                    else
                    {
                        if (p3.Y < topBound)
                            throw new ExpandHorizontalPipeException(topBound - p3.Y);
                        bottomBound = System.Math.Min(bottomBound, p3.Y);
                    }
                }
				
                // Mirror of the source-side rule for p2–p4, with the level roles swapped.
                if (!p2.Equals(p4))
                {
                    int y1 = p2.Y;
                    int y2 = p4.Y;
                    if (System.Math.Abs(y1 - y2) < dstMinLength)
                        p4.Y = y1 + (level2 < level1?dstMinLength:- dstMinLength);
                    if (level2 < level1)
                    {
                        if (p4.Y > bottomBound)
                            throw new ExpandHorizontalPipeException(p4.Y - bottomBound);
                        topBound = System.Math.Max(topBound, p4.Y);
                    }
                    else
                    {
                        if (p4.Y < topBound)
                            throw new ExpandHorizontalPipeException(topBound - p4.Y);
                        bottomBound = System.Math.Min(bottomBound, p4.Y);
                    }
                }
				
                // The middle segment is checked first; a failure here is the only segment failure
                // that can be repaired by moving a bend.
                myLine.setPoints(p3.X, p3.Y, p4.X, p4.Y, edge);
                if (!myLinesManager.isCorrect(myLine))
                {
                    correctLine3_4();
                    continue; // correction has done
                }
				
                // LINE #1-3
                if (!p1.Equals(p3))
                {
                    myLine.setPoints(p1.X, p1.Y, p3.X, p3.Y, edge);
                    if (!myLinesManager.isCorrect(myLine))
                    {
                        correctLine1_3();
                        continue; // correction has done
                    }

                    // point3
                    if (!myLinesManager.isCorrect(p3))
                    {
                        correctPoint3();
                        continue; // correction has done
                    }
                }

                // LINE #2-4
                if (p2.Equals(p4))
                    break;
                myLine.setPoints(p2.X, p2.Y, p4.X, p4.Y, edge);
                if (!myLinesManager.isCorrect(myLine))
                {
                    correctLine2_4();
                    continue; // correction has done
                }
				
                // point4
                if (myLinesManager.isCorrect(p4))
                    break;
                correctPoint4();
            } // Here route has found
			
            // Records the accepted path with the LinesManager in the order p1, p3, p4, p2.
            myLineTracer.start(myLinesManager, edge);
            myLineTracer.addPoint(p1);
            myLineTracer.addPoint(p3);
            myLineTracer.addPoint(p4);
            myLineTracer.addPoint(p2);
            myLineTracer.finish();
        }

        /// <summary>
        /// LinesManager.Reason holds the element that made the last isCorrect call fail; its type
        /// selects the correction.
        /// </summary>
        private void correctLine3_4()
        {
            Element r = myLinesManager.Reason;
            if (r is Rectangle)
            {
                correctIfRectangle((Rectangle) r);
            }
            else if (r is Line)
            {
                correctIfLine((Line) r);
            }
            else if (r is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
            {
                correctIfPoint((com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)r);
            }
            else
            {
                throw new System.SystemException("SVLR003");
            }
        }
        /// <summary>
        /// The rectangle belongs to a vertex, and only a vertex on one of the edge's own two levels
        /// is handled. The bend on that vertex's side moves (p3 for level1, p4 otherwise), with the
        /// opposite bend as the fixed end.
        /// </summary>
        private void correctIfRectangle(Rectangle rect)
        {
            VertexL v = (VertexL) rect.Object;
            int i_vLevel = v.level;
            if (i_vLevel != level1 && i_vLevel != level2)
            {
                throw new System.SystemException("SVLR004");
            }
            try
            {
                if (i_vLevel == level1)
                    myGeometer.shiftOnePointForOK(p3, p4, rect, this.srcDirection);
                else
                    myGeometer.shiftOnePointForOK(p4, p3, rect, this.dstDirection);
            }
            catch (CannotShiftException)
            {
                throw new System.SystemException("SVLR005");
            }
        }
        /// <summary>
        /// The crossed segment belongs to another edge, and whichPointToShift picks the bend. A
        /// bend that ends up beyond the channel on its far side, or a shift the Geometer refuses,
        /// leads to a relayout request naming both segments.
        /// </summary>
        private void correctIfLine(Line line)
        {
            EdgeL e = (EdgeL) line.Object;
            int whichToShift = whichPointToShift(e);
            try
            {
                if (whichToShift == 3)
                {
                    myGeometer.shiftOnePointForNotCross(p3, p4, line, srcDirection);
                    if (p1.Y < p2.Y && p3.Y > bottomBound || p1.Y > p2.Y && p3.Y < topBound)
                    {
                        throw new RelayoutException(line, myLine);
                    }
                }
                else
                {
                    myGeometer.shiftOnePointForNotCross(p4, p3, line, this.dstDirection);
                    if (p2.Y < p1.Y && p4.Y > bottomBound || p2.Y > p1.Y && p4.Y < topBound)
                    {
                        throw new RelayoutException(line, myLine);
                    }
                }
            }
            catch (CannotShiftException)
            {
                throw new RelayoutException(line, myLine);
            }
        }

        /// <summary>
        /// The offending point is a bend of another edge. If crossing that edge is permitted, both
        /// bends are tried on scratch copies and the one needing the smaller vertical move is
        /// applied, p4 winning ties. Example: p3 would move 6 and p4 4, so p4 moves. If neither can
        /// move, a relayout is requested. Otherwise whichPointToShift picks one bend and it is
        /// moved directly.
        /// </summary>
        private void correctIfPoint(com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p)
        {
            object pointOwner = p.Object;
            if (pointOwner is EdgeL && EdgesCrossPermitter.permitCrossing(edge, (EdgeL)pointOwner))
            {
                myPoint1.setCoords(p3.X, p3.Y, edge);
                com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p3x = myPoint1;
                try
                {
                    myGeometer.shiftOnePointForOK(p3x, p4, p, srcDirection);
                }
                catch (CannotShiftException)
                {
                    p3x = null;
                }
                myPoint2.setCoords(p4.X, p4.Y, edge);
                com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point p4x = myPoint2;
                try
                {
                    myGeometer.shiftOnePointForOK(p4x, p3, p, dstDirection);
                }
                catch (CannotShiftException)
                {
                    p4x = null;
                }
                if (p3x == null && p4x == null)
                {
                    if (pointOwner == null)
                        throw new System.SystemException("SVLR006");
                    throw new RelayoutException(p, myLine);
                }

                if (p3x == null)
                {
                    p4.setCoords(p4x.X, p4x.Y);
                    return;
                }

                if (p4x == null)
                {
                    p3.setCoords(p3x.X, p3x.Y);
                    return;
                }

                if (System.Math.Abs(p3.Y - p3x.Y) < System.Math.Abs(p4.Y - p4x.Y))
                    p3.setCoords(p3x.X, p3x.Y);
                else
                    p4.setCoords(p4x.X, p4x.Y);
            }
            else
            {
                int whichToShift = whichPointToShift(pointOwner);
                try
                {
                    if (whichToShift == 3)
                        myGeometer.shiftOnePointForOK(p3, p4, p, srcDirection);
                    else
                        myGeometer.shiftOnePointForOK(p4, p3, p, dstDirection);
                }
                catch (CannotShiftException)
                {
                    throw new RelayoutException(p, myLine);
                }
            }
        }

        /// <summary>
        /// Walks the level of the vertex at this end, from that vertex toward the other bend and on
        /// to the level's end. Neighbours not lying beyond startY in the edge's vertical direction
        /// are skipped, as are those the start–stop segment misses at the neighbour's top. Each
        /// remaining neighbour becomes a rectangle reaching to stopX, the start bend is shifted to
        /// clear it, and its new position is the start for the next neighbour. When p3 and p4 share
        /// an X nothing is done.
        /// </summary>
        private void correctForMissingNeighbours(bool srcFlag)
        {
            if (p3.X == p4.X)
                return;
            int startX, startY, stopX, stopY, direction, t_Direction;
            bool leftFlag;
            VertexL v;
			
			
            if (srcFlag)
            {
                startX = p3.X;
                startY = p3.Y;
                stopX = p4.X;
                stopY = p4.Y;
                v = v1;
                leftFlag = p3.X < p4.X;
                t_Direction = srcDirection;
            }
            else
            {
                startX = p4.X;
                startY = p4.Y;
                stopX = p3.X;
                stopY = p3.Y;
                v = v2;
                leftFlag = p4.X < p3.X;
                t_Direction = dstDirection;
            }


            // +1 walks rightward through the level (start bend left of stop), -1 walks leftward.
            direction = leftFlag?1:- 1;
			
            VertexL[] t_Level = myLevels[v.level];

            for (int i = v.absPos + direction; 0 <= i && i < t_Level.Length; i += direction)
            {
                VertexL vv = t_Level[i];
                if (t_Direction == 2?vv.Top <= startY:vv.Bottom >= startY)
                    continue;

                int nTop = vv.Top;
                int nX = Geometer.calculateIntersectionWithHorizontal(startX, startY, stopX, stopY, nTop);
                if (direction > 0)
                {
                    if (nX < vv.Left)
                        continue;
                    // The rectangle reaches from the neighbour's left edge to stopX, so the shift
                    // must clear the whole stretch up to the other bend.
                    myRectangle.setCoords(vv.Left, vv.Top, stopX - vv.Left, vv.Height, null);
                }
                else
                {
                    if (nX > vv.Right)
                        continue;
                    myRectangle.setCoords(stopX, vv.Top, vv.Right - stopX, vv.Height, null);
                }
                try
                {
                    if (srcFlag)
                    {
                        myGeometer.shiftOnePointForOK(p3, p4, myRectangle, t_Direction);
                        startX = p3.X;
                        startY = p3.Y;
                    }
                    else
                    {
                        myGeometer.shiftOnePointForOK(p4, p3, myRectangle, t_Direction);
                        startX = p4.X;
                        startY = p4.Y;
                    }
                }
                catch (CannotShiftException)
                {
                    throw new System.SystemException("SVLR007");
                }
            }
        }

        /// <summary>
        /// A Line or Point reason asks for a relayout, and any other reason throws.
        /// </summary>
        private void correctLine1_3()
        {
            Element r = myLinesManager.Reason;

            // Line
            if (r is Line || r is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
                throw new RelayoutException(r, myLine);
            throw new System.SystemException("SVLR008");
        }
        /// <summary>
        /// Same rule for the p2–p4 segment.
        /// </summary>
        private void correctLine2_4()
        {
            Element r = myLinesManager.Reason;

            // Line
            if (r is Line || r is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
                throw new RelayoutException(r, myLine);
            throw new System.SystemException("SVLR009");
        }
        /// <summary>
        /// Shifts p3 off the offending line or point. If a line pushes p3 outside the channel and
        /// belongs to a non-horizontal edge, that edge's injection X at its end on level1 is
        /// compared with p3.X. Within nLinesSpace a relayout is requested, and an edge not attached
        /// to level1 throws SVLR010. Otherwise the shift stands and the next loop pass rechecks p3.
        /// </summary>
        private void correctPoint3()
        {
            Element r = myLinesManager.Reason;
			
            if (r is Line)
            {
                myGeometer.shiftPointForOK(p3, (Line) r, this.srcDirection);
                if (p3.Y < topBound || p3.Y > bottomBound)
                {
                    EdgeL s = (EdgeL)((Line) r).Object;
                    int s_Level1 = s.vertex1.level;
                    int s_Level2 = s.vertex2.level;
                    if (s_Level1 != s_Level2)
                    {
                        // s - NOT horizontal
                        if (level1 == s_Level1)
                        {
                            // s starts from level1
                            if (System.Math.Abs(s.SrcInjectionX - p3.X) <= myOptioner.nLinesSpace)
                            {
                                throw new RelayoutException(r, p3);
                            }
                        }
                        else if (level1 == s_Level2)
                        {
                            // s ends at level1
                            if (System.Math.Abs(s.DstInjectionX - p3.X) <= myOptioner.nLinesSpace)
                            {
                                throw new RelayoutException(r, p3);
                            }
                        }
                        else
                        {
                            throw new System.SystemException("SVLR010");
                        }
                    }
                }
            }
            else if (r is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
            {
                myGeometer.shiftPointForOK(p3, (com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point) r, this.srcDirection);
            }
            else
            {
                throw new System.SystemException("SVLR011");
            }
        }
        /// <summary>
        /// Mirror of correctPoint3 for p4, using level2 and dstDirection.
        /// </summary>
        private void correctPoint4()
        {
            Element r = myLinesManager.Reason;

            if (r is Line)
            {
                myGeometer.shiftPointForOK(p4, (Line) r, dstDirection);
                if (p4.Y < topBound || p4.Y > bottomBound)
                {
                    EdgeL s = (EdgeL)((Line) r).Object;
                    int s_Level1 = s.vertex1.level;
                    int s_Level2 = s.vertex2.level;
                    if (s_Level1 != s_Level2)
                    {
                        // s - NOT horizontal
                        if (level2 == s_Level1)
                        {
                            // s starts from level2
                            if (System.Math.Abs(s.SrcInjectionX - p4.X) <= myOptioner.nLinesSpace)
                            {
                                throw new RelayoutException(r, p4);
                            }
                        }
                        else if (level2 == s_Level2)
                        {
                            // s ends at level2
                            if (System.Math.Abs(s.DstInjectionX - p4.X) <= myOptioner.nLinesSpace)
                            {
                                throw new RelayoutException(r, p4);
                            }
                        }
                        else
                        {
                            throw new System.SystemException("SVLR012");
                        }
                    }
                }
            }
            else if (r is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
            {
                myGeometer.shiftPointForOK(p4, (com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point) r, dstDirection);
            }
            else
            {
                throw new System.SystemException("SVLR013");
            }
        }
		

        /// <summary>
        /// Returns 3 to move p3 or 4 to move p4. A vertex on level1 gives 3 and one on any other
        /// level gives 4; a horizontal edge must lie on level1 (3) or level2 (4). For other edges
        /// the injection X is compared with p3.X. Example: injection X 10, p3.X 50, p4.X 30; x is
        /// left of p3 and p3 lies right of p4, so the result is 3.
        /// </summary>
        private int whichPointToShift(object obj)
        {
            if (obj is VertexL)
            {
                VertexL v = (VertexL) obj;
                return v.level == level1?3:4;
            }

            if (obj is EdgeL)
            {
                EdgeL e = (EdgeL) obj;
                VertexL v1 = e.vertex1;
                VertexL v2 = e.vertex2;
                int l1 = v1.level;
                int l2 = v2.level;
                if (l1 == l2)
                {
                    if (l1 == level1)
                        return 3;
                    if (l1 == level2)
                        return 4;
                    throw new System.SystemException("SVLR014");
                }
                int x = e.getInjectionX(l1 == level1);
                if (x < p3.X)
                    return p3.X >= p4.X?3:4;
                else
                    return p3.X >= p4.X?4:3;
            }
            throw new System.SystemException("SVLR015");
        }
    }
}
