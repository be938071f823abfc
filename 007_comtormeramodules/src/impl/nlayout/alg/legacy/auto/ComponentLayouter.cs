/*
 * Runs the layered layout of one connected component by driving a fixed sequence of helper objects
 * over shared vertex and edge arrays. doLayout assigns levels, splits long edges through dummy
 * vertices and orders each level, then enters the shared second stage; doLayoutForIncrement enters
 * that stage with levels already built. The second stage picks injection sides and reserves room
 * around vertices for links and icons. It then repeats Y, X and injection assignment until no
 * extension grows, routes links, removes dummies, tidies bends and places icons. If an icon ends
 * at a negative coordinate, the drawing is shifted or, in paging mode, laid out again from a moved
 * start.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
    /// <summary>
    /// The private steps share the arrays of the current call through fields; currentXShift and
    /// currentYShift track the start offset applied during paging reruns and must be back to 0 when
    /// the call ends.
    /// </summary>
    public sealed class ComponentLayouter : AbstractComponentLayouter
    {
        /// <summary>
        /// Orientation codes compared with Optioner.orientation; only east and west are tested, for
        /// IconsPlacer.
        /// </summary>
        private const int ORIENTATION_EAST = 1;
        private const int ORIENTATION_WEST = 2;

        /// <summary>
        /// Side codes compared with EdgeL.srcInject and dstInject; top and bottom also select edge
        /// groups.
        /// </summary>
        private const int INJ_LEFT = 1;
        private const int INJ_RIGHT = 2;
        private const int INJ_TOP = 3;
        private const int INJ_BOTTOM = 4;

        /// <summary>
        /// Codes read from Icon.HorPos; ICONPOS_HOR_ANY icons get a segment in chooseSegment and
        /// pass every check in calculateAdditionalExtensions.
        /// </summary>
        private const int ICONPOS_HOR_SRC = 1;
        private const int ICONPOS_HOR_DST = 2;
        private const int ICONPOS_HOR_ANY = 3;

        /// <summary>
        /// Codes read from Icon.VertPos that decide which side of an edge end
        /// calculateAdditionalExtensions widens.
        /// </summary>
        private const int ICONPOS_VERT_ABOVEDST = 10;
        private const int ICONPOS_VERT_ABOVESRC = 11;
        private const int ICONPOS_VERT_BELOWDST = 12;
        private const int ICONPOS_VERT_BELOWSRC = 13;
        private const int ICONPOS_VERT_CENTER = 14;

        private Optioner myOptioner;

        private LevelsAssigner myLevelsAssigner;
        private DummyVerticesManager myDummyVerticesManager;
        private AbsPosAssigner myAbsPosAssigner;
        private XCoordsAssigner myXCoordsAssigner;
        private YCoordsAssigner myYCoordsAssigner;
        private InjectionsAssigner myInjectionsAssigner;
        private LinksRouter myLinksRouter;
        private IconsPlacer myIconsPlacer;
        private BendsOptimizer myBendsOptimizer;
        private LinesManager myLinesManager;
        /// <summary>
        /// Created only by the one-argument constructor when incrementAfterAuto is set; doLayout
        /// runs it on the finished result.
        /// </summary>
        private com.tormera.modules.impl.nlayout.alg.legacy.increment.ComponentLayouter myIncrementComponentLayouter;

        private VertexL[] myVertices;
        private EdgeL[] myEdges;
        private VertexL[][] myLevels;
        /// <summary>
        /// myStartX and myStartY are moved for a paging rerun in doThirdPart and restored
        /// afterwards.
        /// </summary>
        private RightBound myStartX;
        private int myStartY;

        private int currentXShift;
        private int currentYShift;

        /// <summary> 
        /// constructor
        /// </summary>
        public ComponentLayouter(Optioner optioner)
        {
            // Owns a fresh DummyVerticesManager.
            myOptioner = optioner;
            myDummyVerticesManager = new DummyVerticesManager();
            if (myOptioner.incrementAfterAuto)
            {
                myIncrementComponentLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.increment.ComponentLayouter(myOptioner);
            }
            init();
        }

        /// <summary>
        /// Shares the caller's DummyVerticesManager and never creates the increment layouter, so
        /// doLayout ends after the second stage.
        /// </summary>
        public ComponentLayouter(Optioner optioner, DummyVerticesManager dummyVerticesManager)
        {
            myOptioner = optioner;
            myDummyVerticesManager = dummyVerticesManager;
            init();
        }

        private void init()
        {
            myLevelsAssigner = new LevelsAssigner(myOptioner);
            myAbsPosAssigner = new AbsPosAssigner(myOptioner);
            myXCoordsAssigner = new XCoordsAssigner(myOptioner);
            myYCoordsAssigner = new YCoordsAssigner(myOptioner);
            myInjectionsAssigner = new InjectionsAssigner(myOptioner);
            // The router gets the same YCoordsAssigner that assigns Y in doThirdPart.
            myLinksRouter = new LinksRouter(myOptioner, myYCoordsAssigner);
            myLinesManager = new LinesManager(myOptioner);
            myLinesManager.ConflictIgnorerBefore = new StandardIgnorer();
            myLinesManager.Flags = 0;
            // The bends optimizer and the icon placer share one LinesManager, which doThirdPart
            // clears and refills before they run.
            if (myOptioner.bOrthogonalMode)
            {
                myBendsOptimizer = new OrthogonalBendsOptimizer(myLinesManager);
            }
            else
            {
                myBendsOptimizer = new StraightBendsOptimizer(myLinesManager);
            }
            // The third argument is true unless the orientation is east or west.
            myIconsPlacer = new IconsPlacer(myOptioner, myLinesManager,
                myOptioner.orientation != ORIENTATION_WEST &&
                !(myOptioner.orientation == ORIENTATION_EAST));
        }

        /// <summary>
        /// Order matters: levels must exist before dummies are made, and positions need the arrays
        /// with dummies, so myVertices and myEdges are replaced by the enlarged arrays before
        /// assignAbsPos. By the end of doThirdPart they hold the arrays without dummies again.
        /// </summary>
        public void doLayout(VertexL[] vertices, EdgeL[] edges, RightBound startX, int startY)
        {
            myVertices = vertices;
            myEdges = edges;
            myStartX = startX;
            myStartY = startY;

            myLevelsAssigner.assignLevels(myVertices, myEdges);
            myDummyVerticesManager.start(myVertices, myEdges);
            myDummyVerticesManager.createDummyVertices();
            myVertices = myDummyVerticesManager.Vertices;
            myEdges = myDummyVerticesManager.Edges;
            myAbsPosAssigner.assignAbsPos(myVertices, myEdges, myLevelsAssigner.LevelCount);
            myLevels = myAbsPosAssigner.Levels;

            doSecondPart();

            // The increment layouter receives the final arrays, without dummies, and the same
            // start point.
            if (myIncrementComponentLayouter != null)
            {
                myIncrementComponentLayouter.doLayout(myVertices, myEdges, myStartX, myStartY);
            }
        }

        /// <summary>
        /// Skips level assignment, dummy creation and ordering; levels must already match each
        /// vertex's level and absPos, and any dummies must come from this instance's
        /// DummyVerticesManager, since doThirdPart removes them through it.
        /// </summary>
        public void doLayoutForIncrement(VertexL[] vertices, EdgeL[] edges, VertexL[][] levels,
            RightBound startX, int startY)
        {
            myVertices = vertices;
            myEdges = edges;
            myLevels = levels;
            myStartX = startX;
            myStartY = startY;

            doSecondPart();
        }

        private void doSecondPart()
        {
            // Injection sides come first because extensions are computed per side.
            myInjectionsAssigner.assignInjectionsSides(myVertices, myEdges, myLevels);

            if (myOptioner.bOrthogonalMode)
            {
                createEdgesGroups();
            }
            // Extensions are computed from scratch once here; doThirdPart only grows them.
            calculateExtensions();
            currentXShift = 0;
            currentYShift = 0;

            doThirdPart();

            // Each paging rerun removes the shift it added, so a nonzero total here throws.
            if (currentXShift != 0 || currentYShift != 0)
            {
                throw new SystemException("CPLY001");
            }
        }

        private void doThirdPart()
        {
            // Coordinates and injections are redone while calculateAdditionalExtensions widens
            // some vertex; the loop stops on the first pass in which nothing grows.
            do
            {
                myYCoordsAssigner.assignYCoords(myVertices, myEdges, myLevels, myStartY);
                myXCoordsAssigner.assignXCoords(myVertices, myEdges, myLevels, myStartX);
                myInjectionsAssigner.assignInjections(myVertices, myEdges, myLevels);
            } while (calculateAdditionalExtensions());

            // Runs once, after the coordinate loop has settled and before routing.
            for (int i = 0; i < myVertices.Length; i++)
            {
                myVertices[i].process();
            }
            for (int i = 0; i < myEdges.Length; i++)
            {
                EdgeL edge = myEdges[i];
                edge.unprocess();
                for (int j = 0; j < edge.IconCount; j++)
                {
                    edge.getIconAt(j).unprocess();
                }
            }

            // Routing runs while dummies are still present, so each split edge is routed piece by
            // piece; chooseIconsSegments indexes segments within those pieces, and
            // removeDummyVertices re-bases the indices when it joins them.
            myLinksRouter.routeLinks(myVertices, myEdges, myLevels, myStartY);
            chooseIconsSegments();

            // From here on the fields hold the original arrays without dummies.
            myDummyVerticesManager.removeDummyVertices();
            myVertices = myDummyVerticesManager.Vertices;
            myEdges = myDummyVerticesManager.Edges;

            myBendsOptimizer.removeUselessPoints(myVertices, myEdges);
            myLinesManager.clear();
            // The lines manager is filled only when bends are optimized or stupidIcons is off.
            if (myOptioner.optimizeBends || !myOptioner.stupidIcons)
            {
                Service.addToLinesManager(myLinesManager, myVertices, myEdges, false);
            }
            if (myOptioner.optimizeBends)
            {
                myBendsOptimizer.optimizeBends(myVertices, myEdges);
            }
            myIconsPlacer.placeIcons(myEdges);

            // Finds the smallest icon left and top; with no icons both stay int.MaxValue and
            // nothing is shifted.
            int xMin = int.MaxValue;
            int yMin = int.MaxValue;
            for (int i = 0; i < myEdges.Length; i++)
            {
                EdgeL edge = myEdges[i];
                for (int iIcon = 0; iIcon < edge.IconCount; iIcon++)
                {
                    Icon icon = edge.getIconAt(iIcon);
                    xMin = Math.Min(xMin, icon.Left);
                    yMin = Math.Min(yMin, icon.Top);
                }
            }
            if (xMin < 0 || yMin < 0)
            {
                // The offset is the original start minus the smallest icon coordinate, per axis;
                // currentXShift and currentYShift are subtracted because the start may already be
                // moved by an outer rerun. Example: start 10, no earlier shift, xMin -5 gives 15.
                int additionalXShift = myStartX.Left - currentXShift - xMin;
                int additionalYShift = myStartY - currentYShift - yMin;
                if (!myOptioner.pagingFlag)
                {
                    Service.shift(myVertices, myEdges, additionalXShift, additionalYShift);
                }
                else
                {
                    // The start and the running totals are moved, the layout stage reruns, and
                    // both are put back so the caller sees the original start.
                    myStartX.shift(additionalXShift);
                    currentXShift += additionalXShift;
                    myStartY += additionalYShift;
                    currentYShift += additionalYShift;
                    doThirdPart();
                    myStartX.shift(-additionalXShift);
                    currentXShift -= additionalXShift;
                    myStartY -= additionalYShift;
                    currentYShift -= additionalYShift;
                }
            }
        }

        /// <summary>
        /// Groups are rebuilt from nothing: every edge's group is cleared, then each vertex groups
        /// its top and bottom edges through Service.
        /// </summary>
        private void createEdgesGroups()
        {
            for (int ie = 0; ie < myEdges.Length; ie++)
            {
                myEdges[ie].myGroup = null;
            }
            for (int iv = 0; iv < myVertices.Length; iv++)
            {
                VertexL v = myVertices[iv];
                Service.createEdgesGroups(v, INJ_TOP);
                Service.createEdgesGroups(v, INJ_BOTTOM);
            }
        }

        /// <summary>
        /// rightMediumExt is zeroed for all vertices before calculateMediumExtensions adds to it,
        /// because several edges can add to the same vertex.
        /// </summary>
        private void calculateExtensions()
        {
            for (int i = 0; i < myVertices.Length; i++)
            {
                VertexL v = myVertices[i];
                v.topExt = calculateExtension(v, INJ_TOP);
                v.bottomExt = calculateExtension(v, INJ_BOTTOM);
                v.leftExt = calculateExtension(v, INJ_LEFT);
                v.rightExt = calculateExtension(v, INJ_RIGHT);
                v.rightMediumExt = 0;
            }
            calculateMediumExtensions();
        }

        /// <summary>
        /// Returns how much room vertex v needs outside the given side. A link counts when v is its
        /// source and the edge leaves at inject, or v is its target and the edge arrives at inject;
        /// iDirected 0 passes either test. A link to another vertex reserves at least noIconsExt,
        /// or more for an icon at v's end, taking the maximum; self-loops add room each time they
        /// match.
        /// </summary>
        private int calculateExtension(VertexL v, int inject)
        {
            bool horizontal = (inject == INJ_TOP || inject == INJ_BOTTOM);
            Link[] links = v.myLinks;
            int ret = 0;
            for (int iLink = 0; iLink < links.Length; iLink++)
            {
                Link link = links[iLink];
                EdgeL edge = link.myEdge;
                if ((link.iDirected >= 0 && edge.srcInject == inject)
                    || (link.iDirected <= 0 && edge.dstInject == inject))
                {
                    VertexL another = link.myVertex;
                    if (v != another)
                    {
                        ret = Math.Max(ret, myOptioner.noIconsExt);
                        for (int iIcon = 0; iIcon < edge.IconCount; iIcon++)
                        {
                            Icon icon = edge.getIconAt(iIcon);
                            int horPos = icon.HorPos;
                            // Only icons at v's end count: source-side icons on outgoing links,
                            // target-side icons on incoming ones. Undirected icons need their
                            // height on top and bottom and their width on left and right; directed
                            // icons need the width in orthogonal mode, otherwise width plus
                            // height.
                            if ((link.iDirected > 0 && horPos == ICONPOS_HOR_SRC)
                                || (link.iDirected < 0 && horPos == ICONPOS_HOR_DST))
                            {
                                int additionalExt;
                                if (!icon.Directed)
                                {
                                    additionalExt = horizontal ? icon.Height : icon.Width;
                                }
                                else
                                {
                                    additionalExt = myOptioner.bOrthogonalMode
                                        ? icon.Width : icon.Width + icon.Height;
                                }
                                ret = Math.Max(ret, additionalExt + myOptioner.nIconsSpace);
                            }
                        }
                    }
                    else
                    {
                        // Self-loops add rather than take the maximum, so they stack. Example: a
                        // 40 by 60 vertex with 25 percent and rectangle space 5 adds 10 + 5 = 15.
                        ret = ret + Math.Min(v.Height, v.Width) * myOptioner.nOutermostSpacePercents / 100 +
                            myOptioner.nRectanglesSpace;
                    }
                }
            }
            // Left and right sides also reserve two line spaces per matching link, self-loops
            // included. Example: three links with nLinesSpace 4 add 24.
            if (!horizontal)
            {
                for (int iLink = 0; iLink < links.Length; iLink++)
                {
                    Link link = links[iLink];
                    EdgeL edge = link.myEdge;
                    if ((link.iDirected >= 0 && edge.srcInject == inject)
                         || (link.iDirected <= 0 && edge.dstInject == inject))
                    {
                        ret += myOptioner.nLinesSpace * 2;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// For each edge between two different vertices on one level whose icons need room between
        /// them, makes the gap between the two vertices, after their facing extensions, reach that
        /// room plus mediumIconAdd.
        /// </summary>
        private void calculateMediumExtensions()
        {
            for (int ie = 0; ie < myEdges.Length; ie++)
            {
                EdgeL edge = myEdges[ie];
                VertexL left = edge.vertex1;
                VertexL right = edge.vertex2;
                if (left.level == right.level && left != right)
                {
                    int minSpace = IconSpacing.calculateMediumIconsSpace(edge);
                    if (minSpace != 0)
                    {
                        minSpace += myOptioner.mediumIconAdd;
                        int leftPos = left.absPos;
                        int rightPos = right.absPos;
                        // Orders the pair by slot so the walk below goes left to right.
                        if (leftPos > rightPos)
                        {
                            int t = leftPos;
                            leftPos = rightPos;
                            rightPos = t;
                            VertexL tv = left;
                            left = right;
                            right = tv;
                        }
                        int diff = rightPos - leftPos;
                        VertexL[] level = myLevels[left.level];
                        // Starting at minus the left vertex's width cancels the width added in the
                        // first step, so space becomes the spacings plus the widths of the
                        // vertices strictly between, minus left.rightExt and right.leftExt. The
                        // walk stops once enough room is found.
                        int space = -left.Width - left.rightExt - right.leftExt;
                        for (int pos = leftPos; pos < rightPos; pos++)
                        {
                            VertexL v = level[pos];
                            space += v.Width + myXCoordsAssigner.getNodesHSpace(v, level[pos + 1]);
                            if (space >= minSpace)
                            {
                                break;
                            }
                        }
                        if (space < minSpace)
                        {
                            // Spreads the shortfall over the diff gaps, rounding up. Example:
                            // minSpace 50, space 20, diff 4 gives (30 + 3) / 4 = 8 per vertex, 32
                            // in total, covering the missing 30.
                            int additionalSpacePerPos = (minSpace - space + diff - 1) / diff;
                            for (int pos = leftPos; pos < rightPos; pos++)
                            {
                                level[pos].rightMediumExt += additionalSpacePerPos;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the icons of edges joining different levels and widens the left or right
        /// extension of either end so the icons fit beside it; returns true if any extension grew,
        /// which makes doThirdPart repeat.
        /// </summary>
        private bool calculateAdditionalExtensions()
        {
            bool exist = false;
            for (int ie = 0; ie < myEdges.Length; ie++)
            {
                EdgeL edge = myEdges[ie];
                if (edge.vertex1.level != edge.vertex2.level)
                {
                    for (int ii = 0; ii < edge.IconCount; ii++)
                    {
                        Icon icon = edge.getIconAt(ii);
                        int horPos = icon.HorPos;
                        int vertPos = icon.VertPos;
                        bool directed = icon.Directed;
                        // Directed icons need width plus height, others width only.
                        int size = directed ? icon.Width + icon.Height : icon.Width;
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_ABOVEDST
                            || vertPos == ICONPOS_VERT_ABOVESRC)
                        {
                            if (setIfAdditionalExtension(edge, true, size, -1))
                            {
                                exist = true;
                            }
                        }
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_BELOWDST
                            || vertPos == ICONPOS_VERT_BELOWSRC)
                        {
                            if (setIfAdditionalExtension(edge, true, size, 1))
                            {
                                exist = true;
                            }
                        }
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_ABOVEDST
                            || vertPos == ICONPOS_VERT_ABOVESRC)
                        {
                            if (setIfAdditionalExtension(edge, false, size, -1))
                            {
                                exist = true;
                            }
                        }
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_BELOWDST
                            || vertPos == ICONPOS_VERT_BELOWSRC)
                        {
                            if (setIfAdditionalExtension(edge, false, size, 1))
                            {
                                exist = true;
                            }
                        }
                        // Center positions pass direction 0, which setIfAdditionalExtension treats
                        // like the left side.
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_CENTER)
                        {
                            if (setIfAdditionalExtension(edge, true, size, 0))
                            {
                                exist = true;
                            }
                        }
                        if (horPos == ICONPOS_HOR_ANY
                            || vertPos == ICONPOS_VERT_CENTER)
                        {
                            if (setIfAdditionalExtension(edge, false, size, 0))
                            {
                                exist = true;
                            }
                        }
                    }
                }
            }
            return exist;
        }

        /// <summary>
        /// The code treats offset as the distance of the edge's end from the vertex's left edge:
        /// the icon sticks out size - offset past the left side and size - (Width - offset) past
        /// the right. Extensions only grow. Example: size 30, offset 10, leftExt 15 gives 20, so
        /// leftExt becomes 20 and true is returned.
        /// </summary>
        private bool setIfAdditionalExtension(EdgeL edge, bool srcFlag, int size, int direction)
        {
            int offset = srcFlag ? edge.srcOffset : edge.dstOffset;
            VertexL v = srcFlag ? edge.vertex1 : edge.vertex2;
            if (direction <= 0)
            {
                size -= offset;
                if (size > v.leftExt)
                {
                    v.leftExt = size;
                    return true;
                }
            }
            else if (direction >= 0)
            {
                size -= v.Width - offset;
                if (size > v.rightExt)
                {
                    v.rightExt = size;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs after routing, when edges have points, and before dummies are removed.
        /// </summary>
        private void chooseIconsSegments()
        {
            for (int ie = 0; ie < myEdges.Length; ie++)
            {
                EdgeL edge = myEdges[ie];
                for (int ii = 0; ii < edge.IconCount; ii++)
                {
                    Icon x = edge.getIconAt(ii);
                    x.Segment = chooseSegment(x);
                }
            }
        }

        /// <summary>
        /// Returns the index of the segment, counted from point 0, on which an ICONPOS_HOR_ANY icon
        /// is drawn, or -1 to leave the choice open. Self-loops and, outside orthogonal mode, edges
        /// between levels get -1; fewer than two points throws, and a two-point edge gets segment
        /// 0.
        /// </summary>
        private int chooseSegment(Icon icon)
        {
            EdgeL edge = icon.Parent;
            int pointCount = edge.PointCount;
            if (icon.HorPos == ICONPOS_HOR_ANY)
            {
                VertexL src = edge.vertex1;
                VertexL dst = edge.vertex2;
                if (src == dst)
                {
                    return -1;
                }
                if (!myOptioner.bOrthogonalMode && src.level != dst.level)
                {
                    return -1;
                }
                if (pointCount < 2)
                {
                    throw new SystemException("CPLY002"); // assert
                }
                if (pointCount == 2)
                {
                    return 0;
                }
                // Between levels in orthogonal mode the first segment whose ends differ in X is
                // chosen; an edge made only of vertical segments throws.
                if (src.level != dst.level)
                {
                    int ip;
                    for (ip = 0; ip < pointCount - 1; ip++)
                    {
                        if (edge.getPointAt(ip).X != edge.getPointAt(ip + 1).X)
                        {
                            break;
                        }
                    }
                    if (ip == pointCount - 1)
                    {
                        throw new SystemException("CPLY003"); // assert
                    }
                    return ip;
                }
                // On one level only certain segments are accepted, and only if horizontal: 0 or 1
                // for three points, 1 for four, 1 or 2 for five, 2 for six; more points throw, and
                // -1 is returned otherwise. Example: points (0,0), (0,5), (20,5) give segment 1.
                if (pointCount == 3)
                {
                    Point p0 = edge.getPointAt(0);
                    Point p1 = edge.getPointAt(1);
                    Point p2 = edge.getPointAt(2);
                    if (p0.Y == p1.Y)
                    {
                        return 0;
                    }
                    if (p1.Y == p2.Y)
                    {
                        return 1;
                    }
                }
                else if (pointCount == 4)
                {
                    if (edge.getPointAt(1).Y == edge.getPointAt(2).Y)
                    {
                        return 1;
                    }
                }
                else if (pointCount == 5)
                {
                    Point p1 = edge.getPointAt(1);
                    Point p2 = edge.getPointAt(2);
                    Point p3 = edge.getPointAt(3);
                    if (p1.Y == p2.Y)
                    {
                        return 1;
                    }
                    if (p2.Y == p3.Y)
                    {
                        return 2;
                    }
                }
                else if (pointCount == 6)
                {
                    if (edge.getPointAt(2).Y == edge.getPointAt(3).Y)
                    {
                        return 2;
                    }
                }
                else
                {
                    throw new SystemException("CPLY004"); // assert
                }
            }
            return -1;
        }
    }
}
