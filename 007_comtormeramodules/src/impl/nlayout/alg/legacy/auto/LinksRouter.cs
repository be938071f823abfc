/*
 * Routes the links of a layered layout one gap between adjacent levels at a time, and moves lower
 * levels down to make room for those links. routeLinks walks the gaps from the one above level 0
 * to the one below the last level. For each gap, routeBetween places the lower level, gathers the
 * gap's edges and edge groups into three queues, orders them, reserves vertical room and, in
 * orthogonal mode, gives every link a Y before merging the queues into one. The merged queue is
 * fed item by item to the vertical, horizontal or self-connect router, which share the level
 * arrays and, in straight mode, a LinesManager of obstacles. A router exception either reorders
 * and redoes an earlier edge, records a conflict to ignore, or widens the gap and restarts the
 * whole queue.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{

/// <summary>
/// All working state lives in fields: routeLinks sets the level arrays, and routeBetween sets the
/// gap indices and queues. Two routeLinks calls on one instance at the same time would overwrite
/// each other's fields.
/// </summary>
internal class LinksRouter
{
    private Optioner myOptioner;
    private LinesManager myLinesManager;
    /// <summary>
    /// Serves as the LinesManager's after-conflict ignorer. Conflicts carried by RelayoutException
    /// are added to it, and it is cleared at the start of each gap, so ignorings from one gap never
    /// apply to the next.
    /// </summary>
    private readonly HashSetIgnorer myHashSetIgnorer = new HashSetIgnorer();
    /// <summary>
    /// Upper level of the gap being routed. It may be -1 for the gap above level 0, which does not
    /// index myLevels.
    /// </summary>
    private int fromLevel;
    /// <summary>
    /// Always fromLevel + 1. It may equal myLevels.Length for the gap below the last level, which
    /// does not index myLevels.
    /// </summary>
    private int toLevel;
    /// <summary>
    /// Merged queue of the current gap, built by createTotalLayoutingQueue from the three queues
    /// below; it is the one handed to the routers.
    /// </summary>
    private LayoutingQueue myLayoutingQueue;
    /// <summary>
    /// Edges among vertices of fromLevel, collected by way in the order 5, 6, 2. This field and the
    /// next two are null after createTotalLayoutingQueue, so every method that reads them must run
    /// before the merge.
    /// </summary>
    private LayoutingQueue myLayoutingQueue1;
    /// <summary>
    /// Edges among vertices of toLevel, collected by way in the order 3, 4, 1.
    /// </summary>
    private LayoutingQueue myLayoutingQueue2;
    /// <summary>
    /// Edges and edge groups crossing from fromLevel to toLevel; it stays empty for the two outer
    /// gaps.
    /// </summary>
    private LayoutingQueue myLayoutingQueue3;
    /// <summary>
    /// The three routers are chosen once in the constructor by the orthogonal flag. routeBetween
    /// sends each edge to one of them by comparing its endpoints' levels and identity.
    /// </summary>
    private LinkRouter myVerticalLinkRouter;
    private LinkRouter myHorizontalLinkRouter;
    private LinkRouter mySelfConnectLinkRouter;
    private YCoordsAssigner myYCoordsAssigner;
    private EdgeL[] myEdges;
    private VertexL[][] myLevels;
    /// <summary>
    /// Per-level extents that include topExt and bottomExt. The same array objects are given to all
    /// three routers, so values that calculateLevelTopAndBottom writes later reach them without
    /// being set again.
    /// </summary>
    private int[] myLevelsTop;
    private int[] myLevelsBottom;

    /// <summary>
    /// Wires the LinesManager with a crossing permitter and the two conflict ignorers, and copies
    /// the routing flags into it. In orthogonal mode only the self-connect router receives the
    /// LinesManager; in straight mode all three routers share it.
    /// </summary>
    public LinksRouter(Optioner optioner, YCoordsAssigner yCoordsAssigner)
    {
        myOptioner = optioner;
        myYCoordsAssigner = yCoordsAssigner;
        myLinesManager = new LinesManager(myOptioner);
        myLinesManager.CrossPermitter = new EdgesCrossPermitter();
        myLinesManager.ConflictIgnorerBefore = new StandardIgnorer();
        myLinesManager.ConflictIgnorerAfter = myHashSetIgnorer;
        myLinesManager.Flags = myOptioner.routingFlags;
        if (myOptioner.bOrthogonalMode)
        {
            myVerticalLinkRouter = new OrthogonalVerticalLinkRouter(myOptioner);
            myHorizontalLinkRouter = new OrthogonalHorizontalLinkRouter(myOptioner);
            mySelfConnectLinkRouter = new SelfConnectLinkRouter(myOptioner, myLinesManager);
        }
        else
        {
            myVerticalLinkRouter = new StraightVerticalLinkRouter(myOptioner, myLinesManager);
            myHorizontalLinkRouter = new StraightHorizontalLinkRouter(myOptioner, myLinesManager);
            mySelfConnectLinkRouter = new SelfConnectLinkRouter(myOptioner, myLinesManager);
        }
    }

    /// <summary>
    /// Stores the edges and levels, resets the level extents and routes every gap from top to
    /// bottom. Gap i lies between level i and level i + 1, so the loop from -1 to myLevels.Length -
    /// 1 also covers the space above the first level and below the last. The gaps must go in order,
    /// because each gap places its lower level relative to the already settled upper level.
    /// </summary>
    public void routeLinks(VertexL[] vertices, EdgeL[] edges, VertexL[][] levels, int startY)
    {
        myEdges = edges;
        myLevels = levels;
        myVerticalLinkRouter.Levels = myLevels;
        myHorizontalLinkRouter.Levels = myLevels;
        mySelfConnectLinkRouter.Levels = myLevels;
        myLevelsTop = new int[myLevels.Length];
        myLevelsBottom = new int[myLevels.Length];
        // Placeholder extents for levels not yet reached. A level's real top and bottom are
        // written by calculateLevelTopAndBottom in the gap where it is the lower level, before any
        // router in that gap or the next one reads them.
        for (int i = 0; i < myLevels.Length; i++)
        {
            myLevelsTop[i] = 1000;
            myLevelsBottom[i] = -1000;
        }
        myVerticalLinkRouter.LevelsTop = myLevelsTop;
        myHorizontalLinkRouter.LevelsTop = myLevelsTop;
        mySelfConnectLinkRouter.LevelsTop = myLevelsTop;
        myVerticalLinkRouter.LevelsBottom = myLevelsBottom;
        myHorizontalLinkRouter.LevelsBottom = myLevelsBottom;
        mySelfConnectLinkRouter.LevelsBottom = myLevelsBottom;
        for (int i = -1; i < myLevels.Length; i++)
        {
            routeBetween(i);
        }
    }

    /// <summary>
    /// Routes every link of one gap. The preparation order matters: the lower level is first placed
    /// and measured, then the queues are built. Icon spaces are assigned and the gap is pre-widened
    /// while the three queues are still separate, and only then are they merged. The main loop
    /// processes the merged queue and restarts from scratch whenever a router asks for a wider gap.
    /// </summary>
    private void routeBetween(int level)
    {
        fromLevel = level;
        toLevel = fromLevel + 1;
        // Places the lower level below the upper level's measured bottom plus nSpaceV. This is
        // skipped for the gap above level 0, so level 0 keeps its Y here. It is also skipped for
        // the gap below the last level, where there is no lower level.
        if (fromLevel != -1 && toLevel != myLevels.Length)
        {
            myYCoordsAssigner.assignYCoords(toLevel, myLevelsBottom[fromLevel] + myOptioner.nSpaceV);
        }
        // The extents are recomputed after assignYCoords because they come from the vertices' new
        // Top and Bottom.
        if (toLevel != myLevels.Length)
        {
            calculateLevelTopAndBottom(toLevel);
        }
        createLayoutingQueues();
        assignIconsSpaces();
        // Pre-widening reads the aboveSpace and underSpace values assigned just before.
        initialPipeExpanding();
        if (myOptioner.bOrthogonalMode)
        {
            // arrangeLinksY reads the three separate queue fields, so it must run before
            // createTotalLayoutingQueue sets them to null.
            arrangeLinksY();
        }
        createTotalLayoutingQueue();
        // A gap without links needs no routing; the level positions set above are kept.
        if (myLayoutingQueue.size() == 0)
        {
            return;
        }
        myVerticalLinkRouter.LayoutingQueue = myLayoutingQueue;
        myHorizontalLinkRouter.LayoutingQueue = myLayoutingQueue;
        mySelfConnectLinkRouter.LayoutingQueue = myLayoutingQueue;
        // Conflicts ignored in an earlier gap must not suppress checks in this one.
        myHashSetIgnorer.clear();
        if (!myOptioner.bOrthogonalMode)
        {
            addInitialIgnorings();
        }
        // Each pass of this loop routes the whole queue. A pass ends either with the queue
        // drained, which returns, or with a pipe expansion, which unprocesses everything and
        // starts a new pass.
        while (true)
        {
            // Straight mode rebuilds its obstacle set on every pass, because an expansion moves
            // the lower level. Phantoms from the previous pass are dropped, then the LinesManager
            // is cleared and refilled from both levels of the gap.
            if (!myOptioner.bOrthogonalMode)
            {
                IEnumerator obIter = myLayoutingQueue.begin();
                while (obIter.MoveNext())
                {
                    Object ob = obIter.Current;
                    if (ob is EdgeL)
                    {
                        EdgeL edge = (EdgeL) ob;
                        edge.srcFantom = null;
                        edge.dstFantom = null;
                    }
                }
                myLinesManager.clear();
                for (int i = fromLevel; i <= toLevel; i++)
                {
                    // Skips the virtual levels -1 and myLevels.Length of the outer gaps.
                    if (i == -1 || i == myLevels.Length)
                    {
                        continue;
                    }
                    VertexL[] levelVertices = myLevels[i];
                    foreach (var levelVertex in levelVertices)
                    {
                        VertexL vertex = levelVertex;
                        // A real vertex is an obstacle by its rectangle. A dummy vertex
                        // contributes only a Point at the middle of its top edge, built with the
                        // vertex itself as its third argument.
                        if (!vertex.isDummy)
                        {
                            myLinesManager.add((Rectangle) vertex);
                        }
                        else
                        {
                            Point fantom =
                                new Point(vertex.Left + vertex.Width / 2, vertex.Top, vertex);
                            myLinesManager.add(fantom);
                        }
                    }
                }
            }
            bool pipeExpanded = false;
            Processible item;
            // current() yields the next item to route, and the loop ends when it returns null. An
            // item is only marked done by the process() call at the bottom. Both catch branches
            // that continue skip that call, so the current item is not marked processed.
            while ((item = myLayoutingQueue.current()) != null)
            {
                try
                {
                    if (item is EdgeL)
                    {
                        EdgeL edge = (EdgeL) item;
                        VertexL vertex1 = edge.vertex1;
                        VertexL vertex2 = edge.vertex2;
                        int vertex1Level = vertex1.level;
                        int vertex2Level = vertex2.level;
                        // Edges are dispatched by geometry. Endpoints on different levels go to
                        // the vertical router, two distinct vertices on one level go to the
                        // horizontal router, and an edge from a vertex to itself goes to the
                        // self-connect router.
                        if (vertex1Level != vertex2Level)
                        {
                            myVerticalLinkRouter.route(edge);
                        }
                        else if (vertex1 != vertex2)
                        {
                            myHorizontalLinkRouter.route(edge);
                        }
                        else
                        {
                            mySelfConnectLinkRouter.route(edge);
                        }
                    }
                    else if (item is EdgesGroup)
                    {
                        // Each member of a group is routed vertically at the group's shared Y and
                        // marked processed on its own. The group item itself is marked by the
                        // process() call below.
                        EdgesGroup group = (EdgesGroup) item;
                        EdgeL[] edges = group.myEdges;
                        foreach (var edge in edges)
                        {
                            edge.Y = group.Y;
                            myVerticalLinkRouter.route(edge);
                            edge.process();
                        }
                    }
                    else
                    {
                        throw new SystemException();
                    }
                }
                catch (RelayoutException e)
                {
                    EdgeL edge = (EdgeL) e.obj;
                    if (edge.Processed && myLayoutingQueue.getOrder(edge, item) <= 0)
                    {
                        myLayoutingQueue.setOrder(item, edge);
                        myLayoutingQueue.unprocess(edge);
                        VertexL vertex1 = edge.vertex1;
                        VertexL vertex2 = edge.vertex2;
                        int vertex1Level = vertex1.level;
                        int vertex2Level = vertex2.level;
                        if (vertex1Level != vertex2Level)
                        {
                            myVerticalLinkRouter.remove(edge);
                        }
                        else if (vertex1 != vertex2)
                        {
                            myHorizontalLinkRouter.remove(edge);
                        }
                        else
                        {
                            mySelfConnectLinkRouter.remove(edge);
                        }
                        continue;
                    }
                    myHashSetIgnorer.addConflict(e.myConflict);
                    continue;
                }
                catch (ExpandHorizontalPipeException e)
                {
                    int direction = System.Math.Max(e.howMuch, myOptioner.minExpandPipe);
                    expandPipe(fromLevel, direction);
                    myLayoutingQueue.unprocessAll();
                    pipeExpanded = true;
                    break;
                }
                myLayoutingQueue.process();
            }
            // Reached when the inner loop drained the queue with no expansion, so the gap is
            // finished.
            if (!pipeExpanded)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Builds the three queues of the gap, computes the X span of each edge group in the crossing
    /// queue, and adds ordering constraints to each queue. The group spans must exist before
    /// addOrders, which compares items by them.
    /// </summary>
    private void createLayoutingQueues()
    {
        // In orthogonal mode the groups' tempFlag is reset here, because addEdges uses it to add
        // each group only once.
        if (myOptioner.bOrthogonalMode)
        {
            for (int i = 0; i < myEdges.Length; i++)
            {
                EdgeL edge = myEdges[i];
                if (edge.myGroup != null)
                {
                    edge.myGroup.tempFlag = false;
                }
            }
        }
        myLayoutingQueue1 = new LayoutingQueue();
        if (fromLevel != -1)
        {
            addEdges(myLayoutingQueue1, fromLevel, fromLevel, 5);
            addEdges(myLayoutingQueue1, fromLevel, fromLevel, 6);
            addEdges(myLayoutingQueue1, fromLevel, fromLevel, 2);
        }
        myLayoutingQueue2 = new LayoutingQueue();
        // Skipped for the last gap, where fromLevel + 1 is not a real level.
        if (fromLevel != myLevels.Length - 1)
        {
            addEdges(myLayoutingQueue2, fromLevel + 1, fromLevel + 1, 3);
            addEdges(myLayoutingQueue2, fromLevel + 1, fromLevel + 1, 4);
            addEdges(myLayoutingQueue2, fromLevel + 1, fromLevel + 1, 1);
        }
        myLayoutingQueue3 = new LayoutingQueue();
        // Crossing edges exist only between two real levels. The way argument -1 has no effect
        // here, because addEdges filters by way only for same-level edges.
        if (fromLevel != -1 && fromLevel != myLevels.Length - 1)
        {
            addEdges(myLayoutingQueue3, fromLevel, fromLevel + 1, -1);
        }
        IEnumerator iter = myLayoutingQueue3.begin();
        while (iter.MoveNext())
        {
            var item = iter.Current;
            if (item is EdgesGroup)
            {
                EdgesGroup group = (EdgesGroup) item;
                EdgeL[] edges = group.myEdges;
                // A group's span starts at its shared destination injection (vertex2.Left +
                // dstOffset) and widens to each member's source injection X. For example,
                // destination 100 with sources 80 and 130 gives mostLeft 80 and mostRight 130.
                int most_left = group.vertex2.Left + group.dstOffset;
                int most_right = most_left;
                for (int i = 0; i < edges.Length; i++)
                {
                    EdgeL edge = edges[i];
                    int x = edge.SrcInjectionX;
                    most_left = System.Math.Min(most_left, x);
                    most_right = System.Math.Max(most_right, x);
                }
                group.mostLeft = most_left;
                group.mostRight = most_right;
            }
        }
        addOrders(myLayoutingQueue1);
        addOrders(myLayoutingQueue2);
        addOrders(myLayoutingQueue3);
    }

    /// <summary>
    /// Appends the lower-level queue and the crossing queue to the upper-level queue, then drops
    /// the three separate references, so only myLayoutingQueue is valid afterwards.
    /// </summary>
    private void createTotalLayoutingQueue()
    {
        myLayoutingQueue1.add(myLayoutingQueue2);
        myLayoutingQueue1.add(myLayoutingQueue3);
        myLayoutingQueue = myLayoutingQueue1;
        myLayoutingQueue1 = null;
        myLayoutingQueue2 = null;
        myLayoutingQueue3 = null;
    }

    /// <summary>
    /// Adds to the queue every edge running from a vertex of level1 to a vertex of level2. For
    /// same-level edges, only links with non-negative iDirected and the requested way are taken;
    /// crossing edges are taken regardless of way. An edge that belongs to a group is replaced by
    /// its group, which is added the first time any member is met, with tempFlag marking it as
    /// added.
    /// </summary>
    private void addEdges(LayoutingQueue queue, int level1, int level2, int way)
    {
        VertexL[] level1Vertices = myLevels[level1];
        foreach (var level1Vertex in level1Vertices)
        {
            VertexL vertex1 = level1Vertex;
            Link[] links = vertex1.myLinks;
            foreach (var link in links)
            {
                VertexL vertex2 = link.myVertex;
                if (vertex2.level != level2)
                {
                    continue;
                }
                EdgeL edge = link.myEdge;
                if (level1 == level2)
                {
                    if (link.iDirected < 0 || edge.way != way)
                    {
                        continue;
                    }
                }
                EdgesGroup group = edge.myGroup;
                if (group == null)
                {
                    queue.add(edge);
                }
                else if (!group.tempFlag)
                {
                    queue.add(group);
                    group.tempFlag = true;
                }
            }
        }
    }

    /// <summary>
    /// Adds precedence constraints to one queue in up to three passes, each run between freeze()
    /// and melt(): strong orders from calculateStrongOrder, near-injection orders for the crossing
    /// queue in orthogonal mode, and a plain order for each pair that needToOrder flags. In
    /// straight mode the crossing queue skips the first and last passes. The queue is identified by
    /// comparing it with myLayoutingQueue3, so this must run before the merge.
    /// </summary>
    private void addOrders(LayoutingQueue queue)
    {
        if (myOptioner.addStrongOrders)
        {
            if (myOptioner.bOrthogonalMode || queue != myLayoutingQueue3)
            {
                queue.freeze();
                // Pairs are visited by their distance in the list, with i as that distance. With 4
                // items the order is (0,1), (1,2), (2,3), (0,2), (1,3), (0,3), which covers every
                // pair once, with first always earlier in the list.
                for (int i = 1; i < queue.NotProcessedList.Count; i++)
                {
                    int j = 0;
                    for (int k = i; k < queue.NotProcessedList.Count; k++)
                    {
                        Processible first = (Processible) queue.NotProcessedList[j];
                        Processible second = (Processible) queue.NotProcessedList[k];
                        int order = calculateStrongOrder(first, second);
                        // A positive result puts first before second, and a negative one puts
                        // second before first. The bool returned by setOrder is not checked in
                        // this pass.
                        if (order > 0)
                        {
                            queue.setOrder(first, second);
                        }
                        else if (order < 0)
                        {
                            queue.setOrder(second, first);
                        }
                        j++;
                    }
                }
                queue.melt();
            }
        }
        // Near-injection orders apply only to crossing items in orthogonal mode. A group paired
        // with an edge is passed with the edge first, so every comparison ends in
        // processForNearInjections(EdgeL, EdgeL).
        if (myOptioner.addNearInjectionsOrders && myOptioner.bOrthogonalMode && queue == myLayoutingQueue3)
        {
            queue.freeze();
            for (int i = 0; i < queue.NotProcessedList.Count; i++)
            {
                object item1 = queue.NotProcessedList[i];
                for (int j = i + 1; j < queue.NotProcessedList.Count; j++)
                {
                    object item2 = queue.NotProcessedList[j];
                    if (item1 is EdgeL && item2 is EdgeL)
                    {
                        processForNearInjections((EdgeL) item1, (EdgeL) item2);
                        continue;
                    }
                    if (item1 is EdgeL && item2 is EdgesGroup)
                    {
                        processForNearInjections((EdgeL) item1, (EdgesGroup) item2);
                        continue;
                    }
                    if (item1 is EdgesGroup && item2 is EdgeL)
                    {
                        processForNearInjections((EdgeL) item2, (EdgesGroup) item1);
                        continue;
                    }
                    if (item1 is EdgesGroup && item2 is EdgesGroup)
                    {
                        processForNearInjections((EdgesGroup) item1, (EdgesGroup) item2);
                        continue;
                    }
                    throw new SystemException();
                }
            }
            queue.melt();
        }
        // Each pair that needToOrder flags is ordered by list position, first before second. Here
        // a false from setOrder throws instead of being ignored.
        if (myOptioner.bOrthogonalMode || queue != myLayoutingQueue3)
        {
            queue.freeze();
            for (int i = 1; i < queue.NotProcessedList.Count; i++)
            {
                int j = 0;
                for (int k = i; k < queue.NotProcessedList.Count; k++)
                {
                    Processible first = (Processible) queue.NotProcessedList[j];
                    Processible second = (Processible) queue.NotProcessedList[k];
                    if (needToOrder(first, second) && !queue.setOrder(first, second))
                    {
                        throw new SystemException();
                    }
                    j++;
                }
            }
            queue.melt();
        }
    }

    /// <summary>
    /// Dispatches on the runtime types of two queue items; any type other than EdgeL or EdgesGroup
    /// throws. A positive result means first should precede second, a negative one the reverse, and
    /// zero means no preference.
    /// </summary>
    private int calculateStrongOrder(Object first, Object second)
    {
        if (first is EdgeL && second is EdgeL)
        {
            return calculateStrongOrder((EdgeL) first, (EdgeL) second);
        }
        else if (first is EdgeL && second is EdgesGroup)
        {
            return calculateStrongOrder((EdgeL) first, (EdgesGroup) second);
        }
        else if (first is EdgesGroup && second is EdgeL)
        {
            // The mixed case is computed from the edge's side and negated, so the result still
            // means "first before second".
            return -calculateStrongOrder((EdgeL) second, (EdgesGroup) first);
        }
        else if (first is EdgesGroup && second is EdgesGroup)
        {
            return calculateStrongOrder((EdgesGroup) first, (EdgesGroup) second);
        }
        else
        {
            throw new SystemException();
        }
    }

    /// <summary>
    /// Strong order of two single edges; self-loops give no preference. The branch is chosen by
    /// edge1 alone. If edge1 lies within one level and EdgesCrossPermitter forbids the crossing,
    /// edges that share an injection X are ordered by the Y at that X; otherwise a strictly nested
    /// span goes first. If edge1 spans levels, the edges are compared only in orthogonal mode.
    /// </summary>
    private int calculateStrongOrder(EdgeL edge1, EdgeL edge2)
    {
        VertexL vertex11 = edge1.vertex1;
        VertexL vertex12 = edge1.vertex2;
        VertexL vertex21 = edge2.vertex1;
        VertexL vertex22 = edge2.vertex2;
        if (vertex11 == vertex12 || vertex21 == vertex22)
        {
            return 0;
        }
        int vertex11level = vertex11.level;
        int vertex12level = vertex12.level;
        if (vertex11level == vertex12level)
        {
            if (!EdgesCrossPermitter.permitCrossing(edge1, edge2))
            {
                int injectionX11 = edge1.SrcInjectionX;
                int injectionX12 = edge1.DstInjectionX;
                int injectionX21 = edge2.SrcInjectionX;
                int injectionX22 = edge2.DstInjectionX;
                // The four tests look for an injection X the two edges share, take the first match
                // in this order, and order by the Ys at that X using edge1's way.
                if (injectionX11 == injectionX21)
                {
                    return calculateOrderByY(edge1.SrcInjectionY, edge2.SrcInjectionY, edge1.way);
                }
                else if (injectionX11 == injectionX22)
                {
                    return calculateOrderByY(edge1.SrcInjectionY, edge2.DstInjectionY, edge1.way);
                }
                else if (injectionX12 == injectionX21)
                {
                    return calculateOrderByY(edge1.DstInjectionY, edge2.SrcInjectionY, edge1.way);
                }
                else if (injectionX12 == injectionX22)
                {
                    return calculateOrderByY(edge1.DstInjectionY, edge2.DstInjectionY, edge1.way);
                }
                else
                {
                    int minEdge1X = System.Math.Min(injectionX11, injectionX12);
                    int maxEdge1X = System.Math.Max(injectionX11, injectionX12);
                    int minEdge2X = System.Math.Min(injectionX21, injectionX22);
                    int maxEdge2X = System.Math.Max(injectionX21, injectionX22);
                    // If edge2 lies strictly inside edge1, the result is -1, so edge2 goes first;
                    // for example, edge1 over 10..100 and edge2 over 20..50. The reverse nesting
                    // gives 1. Partly overlapping spans, or spans sharing an end, fall through to
                    // 0.
                    if (minEdge1X < minEdge2X && maxEdge2X < maxEdge1X)
                    {
                        return -1;
                    }
                    else if (minEdge2X < minEdge1X && maxEdge1X < maxEdge2X)
                    {
                        return 1;
                    }
                }
            }
        }
        else if (myOptioner.bOrthogonalMode)
        {
            // Each edge's x is read with the flag set when its vertex1 is on the higher level
            // number, and its external_x with the opposite flag. The edges are then swapped so
            // that x1 <= x2, and direct records the swap so the sign can be turned back to the
            // original first and second.
            bool down = vertex11level > vertex12level;
            int vertex21level = vertex21.level;
            int vertex22level = vertex22.level;
            bool reverse2 = vertex21level > vertex22level;
            int x1 = edge1.getInjectionX(down);
            int external_x1 = edge1.getInjectionX(!down);
            int x2 = edge2.getInjectionX(reverse2);
            int external_x2 = edge2.getInjectionX(!reverse2);
            bool direct = false;
            if (x1 > x2)
            {
                int temp = x1;
                x1 = x2;
                x2 = temp;
                temp = external_x1;
                external_x1 = external_x2;
                external_x2 = temp;
                direct = true;
            }
            // If the external ends are not in the same left-to-right order as the x ends, or sit
            // at the same X, there is no preference.
            if (external_x1 >= external_x2)
            {
                return 0;
            }
            else if (x1 < external_x1 && x2 < external_x2)
            {
                if (x2 - external_x1 < myOptioner.nLinesSpace)
                {
                    if (direct)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            else if (x1 > external_x1 && x2 > external_x2)
            {
                if (external_x2 - x1 < myOptioner.nLinesSpace)
                {
                    if (direct)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Turns two Ys into an order. For way 1 the result is -1 when y1 &lt;= y2, so edge2, with the
    /// larger or equal Y, goes first. For any other way the edge with the smaller Y goes first.
    /// Equal Ys give -1 in both cases.
    /// </summary>
    private int calculateOrderByY(int y1, int y2, int way)
    {
        if (way == 1)
        {
            return y1 <= y2 ? -1 : 1;
        }
        else
        {
            return y1 >= y2 ? -1 : 1;
        }
    }

    /// <summary>
    /// Strong order of an edge against a group. It returns 0 when their X spans do not overlap; for
    /// example, an edge over 10..40 and a group over 50..90 give maxMax - minMin = -10. Otherwise
    /// edgeCrossCounter and groupCrossCounter count how the edge's ends and the group's destination
    /// and source injections fall into each other's spans. The larger count decides the sign, which
    /// is flipped by whether the group's destination level is the edge's upper level.
    /// </summary>
    private int calculateStrongOrder(EdgeL edge, EdgesGroup group)
    {
        int edgeX1 = edge.SrcInjectionX;
        int edgeX2 = edge.DstInjectionX;
        int minEdgeX = System.Math.Min(edgeX1, edgeX2);
        int maxEdgeX = System.Math.Max(edgeX1, edgeX2);
        int minGroupX = group.mostLeft;
        int maxGroupX = group.mostRight;
        int minMin = System.Math.Max(minEdgeX, minGroupX);
        int maxMax = System.Math.Min(maxEdgeX, maxGroupX);
        if (maxMax - minMin < 0)
        {
            return 0;
        }
        int edgeLevel1 = edge.vertex1.level;
        int edgeLevel2 = edge.vertex2.level;
        int groupLevel = group.vertex2.level;
        // If the group's destination is not on the edge's vertex2 level, the two edge ends swap
        // roles. edgeX1 then becomes the vertex2 end and edgeX2 the vertex1 end in the counts
        // below.
        if (groupLevel != edgeLevel2)
        {
            int temp = edgeX1;
            edgeX1 = edgeX2;
            edgeX2 = temp;
        }
        int groupX = group.vertex2.Left + group.dstOffset;
        int edgeCrossCounter = 0;
        if (minEdgeX <= groupX && groupX <= maxEdgeX)
        {
            edgeCrossCounter++;
        }
        if (minGroupX <= edgeX1 && edgeX1 <= maxGroupX)
        {
            edgeCrossCounter++;
        }
        int groupCrossCounter = 0;
        if (minGroupX <= edgeX2 && edgeX2 <= maxGroupX)
        {
            groupCrossCounter++;
        }
        // Group sources are counted only while groupCrossCounter has not passed edgeCrossCounter,
        // and the loop stops as soon as it does, because below only which counter is larger
        // matters.
        if (groupCrossCounter <= edgeCrossCounter)
        {
            EdgeL[] edges = group.myEdges;
            foreach (var edge2 in edges)
            {
                int groupEdgeSrcX = edge2.SrcInjectionX;
                if (minEdgeX <= groupEdgeSrcX && groupEdgeSrcX <= maxEdgeX)
                {
                    groupCrossCounter++;
                    if (groupCrossCounter > edgeCrossCounter)
                    {
                        break;
                    }
                }
            }
        }
        // Equal counts give no preference, so the >= tests below act as strict comparisons.
        if (edgeCrossCounter == groupCrossCounter)
        {
            return 0;
        }
        else if (groupLevel == System.Math.Min(edgeLevel1, edgeLevel2))
        {
            return edgeCrossCounter >= groupCrossCounter ? -1 : 1;
        }
        else
        {
            return edgeCrossCounter >= groupCrossCounter ? 1 : -1;
        }
    }

    /// <summary>
    /// Strong order of two groups, which is 0 when their spans are disjoint. Otherwise group1Total
    /// adds group1's count with above false and group2's count with above true, and group2Total
    /// uses the flags the other way round. Equal totals give 0. A larger group1Total returns -1,
    /// putting group2 first.
    /// </summary>
    private int calculateStrongOrder(EdgesGroup group1, EdgesGroup group2)
    {
        int group1MinX = group1.mostLeft;
        int group1MaxX = group1.mostRight;
        int group2MinX = group2.mostLeft;
        int group2MaxX = group2.mostRight;
        int minMin = System.Math.Max(group1MinX, group2MinX);
        int maxMax = System.Math.Min(group1MaxX, group2MaxX);
        if (maxMax - minMin < 0)
        {
            return 0;
        }
        int group1Down = calculateCrossingsWith(group1, group2MinX, group2MaxX, false);
        int group2Down = calculateCrossingsWith(group2, group1MinX, group1MaxX, true);
        int group1Up = calculateCrossingsWith(group1, group2MinX, group2MaxX, true);
        int group2Up = calculateCrossingsWith(group2, group1MinX, group1MaxX, false);
        int group1Total = group1Down + group2Down;
        int group2Total = group1Up + group2Up;
        if (group1Total == group2Total)
        {
            return 0;
        }
        else
        {
            return group1Total >= group2Total ? -1 : 1;
        }
    }

    /// <summary>
    /// Counts the group's injections that fall within [left, right]. The group must have at least
    /// one edge, since its first edge's direction, together with the above flag, picks the side. If
    /// that edge runs toward the lower level number and above is true, or the reverse and above is
    /// false, only the single shared destination injection is tested, giving 0 or 1. Otherwise each
    /// member's source injection in range adds 1.
    /// </summary>
    private int calculateCrossingsWith(EdgesGroup group, int left, int right, bool above)
    {
        EdgeL testEdge = group.myEdges[0];
        bool down = testEdge.vertex1.level > testEdge.vertex2.level;
        if (down && above != false || !down && !above)
        {
            int group_left = group.vertex2.Left + group.dstOffset;
            if (left > group_left || group_left > right)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            int counter = 0;
            EdgeL[] edges = group.myEdges;
            foreach (var edge in edges)
            {
                testEdge = edge;
                int injectionX = testEdge.SrcInjectionX;
                if (left <= injectionX && injectionX <= right)
                {
                    counter++;
                }
            }
            return counter;
        }
    }

    /// <summary>
    /// Decides whether two queue items need a plain order. Two edges go to the edge overload. In
    /// any other pairing, each item becomes an X span, an edge from its two injections and a group
    /// from mostLeft and mostRight. An order is needed when the spans overlap or their gap is below
    /// nLinesSpace. With nLinesSpace 10, spans 0..20 and 25..40 give -5 &gt; -10, which is true,
    /// while 0..20 and 35..40 give -15, which is false.
    /// </summary>
    private bool needToOrder(Object first, Object second)
    {
        if (first is EdgeL && second is EdgeL)
        {
            return needToOrder((EdgeL) first, (EdgeL) second);
        }
        else
        {
            int min1, max1, min2, max2;
            if (first is EdgeL)
            {
                EdgeL edge1 = (EdgeL) first;
                int srcX1 = edge1.SrcInjectionX;
                int dstX1 = edge1.DstInjectionX;
                min1 = System.Math.Min(srcX1, dstX1);
                max1 = System.Math.Max(srcX1, dstX1);
            }
            else
            {
                EdgesGroup group1 = (EdgesGroup) first;
                min1 = group1.mostLeft;
                max1 = group1.mostRight;
            }
            if (second is EdgeL)
            {
                EdgeL edge2 = (EdgeL) second;
                int srcX2 = edge2.SrcInjectionX;
                int dstX2 = edge2.DstInjectionX;
                min2 = System.Math.Min(srcX2, dstX2);
                max2 = System.Math.Max(srcX2, dstX2);
            }
            else
            {
                EdgesGroup group2 = (EdgesGroup) second;
                min2 = group2.mostLeft;
                max2 = group2.mostRight;
            }
            int minMin = System.Math.Max(min1, min2);
            int maxMax = System.Math.Min(max1, max2);
            return maxMax - minMin > -myOptioner.nLinesSpace;
        }
    }

    /// <summary>
    /// Edge-pair version. Self-loops never need an order, and the branch again depends on edge1
    /// alone. Across levels, straight mode never orders, and orthogonal mode uses the same
    /// near-overlap test on X spans as above. Within a level, the spans are compared by absPos
    /// positions instead of coordinates.
    /// </summary>
    private bool needToOrder(EdgeL edge1, EdgeL edge2)
    {
        VertexL vertex11 = edge1.vertex1;
        VertexL vertex12 = edge1.vertex2;
        VertexL vertex21 = edge2.vertex1;
        VertexL vertex22 = edge2.vertex2;
        if (vertex11 == vertex12 || vertex21 == vertex22)
        {
            return false;
        }
        int vertex11level = vertex11.level;
        int vertex12level = vertex12.level;
        if (vertex11level != vertex12level)
        {
            if (!myOptioner.bOrthogonalMode)
            {
                return false;
            }
            int srcX1 = edge1.SrcInjectionX;
            int dstX1 = edge1.DstInjectionX;
            int srcX2 = edge2.SrcInjectionX;
            int dstX2 = edge2.DstInjectionX;
            int min1 = System.Math.Min(srcX1, dstX1);
            int max1 = System.Math.Max(srcX1, dstX1);
            int min2 = System.Math.Min(srcX2, dstX2);
            int max2 = System.Math.Max(srcX2, dstX2);
            int min = System.Math.Max(min1, min2);
            int max = System.Math.Min(max1, max2);
            return max - min > -myOptioner.nLinesSpace;
        }
        else
        {
            int edge1Src = vertex11.absPos;
            int edge1Dst = vertex12.absPos;
            int edge2Src = vertex21.absPos;
            int edge2Dst = vertex22.absPos;
            int amin1 = System.Math.Min(edge1Src, edge1Dst);
            int amin2 = System.Math.Min(edge2Src, edge2Dst);
            int amax1 = System.Math.Max(edge1Src, edge1Dst);
            int amax2 = System.Math.Max(edge2Src, edge2Dst);
            int amin = System.Math.Max(amin1, amin2);
            int amax = System.Math.Min(amax1, amax2);
            // The position ranges must share more than 0 in orthogonal mode and more than 1 in
            // straight mode. For example, positions 2..5 and 4..8 give 5 - 4 = 1, which needs an
            // order only in orthogonal mode.
            return amax - amin > (myOptioner.bOrthogonalMode ? 0 : 1);
        }
    }

    /// <summary>
    /// Checks every member of group1 against every member of group2.
    /// </summary>
    private void processForNearInjections(EdgesGroup group1, EdgesGroup group2)
    {
        EdgeL[] edges1 = group1.myEdges;
        EdgeL[] edges2 = group2.myEdges;
        for (int j = 0; j < edges1.Length; j++)
        {
            for (int k = 0; k < edges2.Length; k++)
            {
                processForNearInjections(edges1[j], edges2[k]);
            }
        }
    }

    /// <summary>
    /// Checks the edge against each member of the group.
    /// </summary>
    private void processForNearInjections(EdgeL edge, EdgesGroup group)
    {
        EdgeL[] edges = group.myEdges;
        for (int j = 0; j < edges.Length; j++)
        {
            processForNearInjections(edge, edges[j]);
        }
    }

    /// <summary>
    /// Orders two crossing edges whose injections at one level lie closer than nLinesSpace. The
    /// order is set between their queue items, where a group stands in for its members.
    /// differentLevels compares the two vertex1 levels, and edge2's flag follows it. The first
    /// check pairs edge1's srcFlag-true end with the corresponding end of edge2, and the second
    /// check pairs the remaining two ends.
    /// </summary>
    private void processForNearInjections(EdgeL edge1, EdgeL edge2)
    {
        Processible item1 = edge1.myGroup != null ? (Processible) edge1.myGroup : edge1;
        Processible item2 = edge2.myGroup != null ? (Processible) edge2.myGroup : edge2;
        bool differentLevels = edge1.vertex1.level != edge2.vertex1.level;
        int no1srcNO2src = calculateNearInjectionsOrder(edge1, true, edge2, !differentLevels);
        if (no1srcNO2src != 0)
        {
            bool orderSet;
            if (no1srcNO2src > 0)
            {
                orderSet = myLayoutingQueue3.setOrder(item1, item2);
            }
            else
            {
                orderSet = myLayoutingQueue3.setOrder(item2, item1);
            }
            // If the queue refuses the order and separateNearInjections is set, the two injections
            // are moved apart instead.
            if (!orderSet && myOptioner.separateNearInjections)
            {
                separateInjections(edge1, true, edge2, !differentLevels);
            }
        }
        int no1dstNO2dst = calculateNearInjectionsOrder(edge1, false, edge2, differentLevels);
        if (no1dstNO2dst != 0)
        {
            bool orderSet;
            if (no1dstNO2dst > 0)
            {
                orderSet = myLayoutingQueue3.setOrder(item1, item2);
            }
            else
            {
                orderSet = myLayoutingQueue3.setOrder(item2, item1);
            }
            if (!orderSet && myOptioner.separateNearInjections)
            {
                separateInjections(edge1, false, edge2, differentLevels);
            }
        }
    }

    /// <summary>
    /// Returns 0 when the chosen injections are at least nLinesSpace apart in X. Otherwise it
    /// returns 1, putting edge1's item first, when edge1's injection Y is smaller or equal, else
    /// -1. For example, with nLinesSpace 10, X values 100 and 106 with Y values 50 and 70 return 1.
    /// </summary>
    private int calculateNearInjectionsOrder(EdgeL edge1, bool srcFlag1, EdgeL edge2,
        bool srcFlag2)
    {
        if (
            System.Math.Abs(edge1.getInjectionX(srcFlag1) - edge2.getInjectionX(srcFlag2)) <
            myOptioner.nLinesSpace)
        {
            return edge1.getInjectionY(srcFlag1) <= edge2.getInjectionY(srcFlag2) ? 1 : -1;
        }
        return 0;
    }

    /// <summary>
    /// Tries to move edge1's end away from edge2's X first, and moves edge2's end away from edge1's
    /// X only if that reports failure. A failed first attempt may already have changed edge1's
    /// offset.
    /// </summary>
    private void separateInjections(EdgeL edge1, bool srcFlag1, EdgeL edge2, bool srcFlag2)
    {
        if (!shiftInjection(edge1, srcFlag1, edge2.getInjectionX(srcFlag2)))
        {
            shiftInjection(edge2, srcFlag2, edge1.getInjectionX(srcFlag1));
        }
    }

    /// <summary>
    /// Moves one injection of the edge away from fromX, which must lie closer than nLinesSpace to
    /// it, or the method throws. On a real vertex the injection's offset along the vertex changes;
    /// a dummy vertex is moved as a whole. Returns false when the injection cannot move or ends up
    /// closer than nLinesSpace to a neighbouring injection.
    /// </summary>
    private bool shiftInjection(EdgeL edge, bool srcFlag, int fromX)
    {
        EdgesGroup group = edge.myGroup;
        VertexL vertex1 = edge.vertex1;
        VertexL vertex2 = edge.vertex2;
        VertexL vertex = srcFlag ? vertex1 : vertex2;
        int oldX = edge.getInjectionX(srcFlag);
        int externalOldX = edge.getInjectionX(!srcFlag);
        if (System.Math.Abs(fromX - oldX) >= myOptioner.nLinesSpace)
        {
            throw new SystemException();
        }
        if (!vertex.isDummy)
        {
            // The bounds for the new local offset start nLinesSpace outside the vertex. They
            // narrow to the nearest other injections with the same inject value below and above
            // localFromX. An offset exactly at localFromX leaves the bounds unchanged.
            int localFromX = fromX - vertex.Left;
            int inject = srcFlag ? edge.srcInject : edge.dstInject;
            Link[] links = vertex.myLinks;
            int min = -myOptioner.nLinesSpace;
            int max = vertex.Width + myOptioner.nLinesSpace;
            for (int i = 0; i < links.Length; i++)
            {
                EdgeL edge2 = links[i].myEdge;
                if (edge2 != edge)
                {
                    // At a destination end, edges of the same group share one offset and move
                    // together, so they do not count as neighbours.
                    if (!srcFlag)
                    {
                        if (group != null && edge2.myGroup == group)
                        {
                            continue;
                        }
                    }
                    int offset;
                    if (vertex == edge2.vertex1 && edge2.srcInject == inject)
                    {
                        offset = edge2.srcOffset;
                    }
                    else if (vertex == edge2.vertex2 && edge2.dstInject == inject)
                    {
                        offset = edge2.dstOffset;
                    }
                    else
                    {
                        continue;
                    }
                    if (min < offset && offset < localFromX)
                    {
                        min = offset;
                    }
                    else if (localFromX < offset && offset < max)
                    {
                        max = offset;
                    }
                }
            }
            int localOldX = oldX - vertex.Left;
            // If the current position lies outside the bounds, another injection sits between it
            // and fromX, so nothing is changed.
            if (localOldX < min || localOldX > max)
            {
                return false;
            }
            int freeSpace;
            // The injection moves to the side of fromX where its other end lies. It goes one
            // nLinesSpace away when the gap to the neighbour is at least twice nLinesSpace, and to
            // the middle of that gap otherwise. With nLinesSpace 10, localFromX 40 and min 25, the
            // gap is 15, so the offset becomes 40 - 7 = 33.
            if (externalOldX < fromX)
            {
                int freeLeftSpace = localFromX - min;
                if (freeLeftSpace >= 2 * myOptioner.nLinesSpace)
                {
                    freeSpace = localFromX - myOptioner.nLinesSpace;
                }
                else
                {
                    freeSpace = localFromX - (freeLeftSpace / 2);
                }
            }
            else
            {
                int freeRightSpace = max - localFromX;
                if (freeRightSpace >= 2 * myOptioner.nLinesSpace)
                {
                    freeSpace = localFromX + myOptioner.nLinesSpace;
                }
                else
                {
                    freeSpace = localFromX + (freeRightSpace / 2);
                }
            }
            // Keeps the offset within the vertex's width.
            freeSpace = System.Math.Max(0, freeSpace);
            freeSpace = System.Math.Min(vertex.Width, freeSpace);
            if (srcFlag)
            {
                edge.srcOffset = freeSpace;
            }
            else
            {
                edge.dstOffset = freeSpace;
                // A group shares one destination offset, so the group and all its members take the
                // new value.
                if (group != null)
                {
                    group.dstOffset = freeSpace;
                    EdgeL[] groupEdges = group.myEdges;
                    foreach (var edge2 in groupEdges)
                    {
                        edge2.dstOffset = freeSpace;
                    }
                }
            }
            // The group's span depends on its injections, so it is recomputed the same way as in
            // createLayoutingQueues for later comparisons.
            if (group != null)
            {
                EdgeL[] edges = group.myEdges;
                int most_left = group.vertex2.Left + group.dstOffset;
                int most_right = most_left;
                for (int i = 0; i < edges.Length; i++)
                {
                    EdgeL edge2 = edges[i];
                    int x2 = edge2.SrcInjectionX;
                    most_left = System.Math.Min(most_left, x2);
                    most_right = System.Math.Max(most_right, x2);
                }
                group.mostLeft = most_left;
                group.mostRight = most_right;
            }
            // The new offset is kept even when failure is reported. With the numbers above, 33 -
            // 25 = 8 < 10, so separateInjections goes on to move the other edge as well.
            if (freeSpace - min < myOptioner.nLinesSpace || max - freeSpace < myOptioner.nLinesSpace)
            {
                return false;
            }
        }
        else
        {
            // A dummy vertex is moved one nLinesSpace toward the side of its other end, but not
            // past half of nSpaceH from its neighbours on the level. The first and last vertices
            // are unbounded on their outer side. This branch always returns true.
            VertexL[] vertexLevel = myLevels[vertex.level];
            int absPos = vertex.absPos;
            int min = absPos > 0
                ? vertexLevel[absPos - 1].Right + myOptioner.nSpaceH / 2
                : int.MinValue;
            int max = absPos < vertexLevel.Length - 1
                ? vertexLevel[absPos + 1].Left - myOptioner.nSpaceH / 2
                : int.MaxValue;
            int newX;
            if (externalOldX < fromX)
            {
                newX = fromX - myOptioner.nLinesSpace;
                if (newX < min)
                {
                    newX = min;
                }
            }
            else
            {
                newX = fromX + myOptioner.nLinesSpace;
                if (newX > max)
                {
                    newX = max;
                }
            }
            vertex.X = newX;
        }
        return true;
    }

    private void addInitialIgnorings()
    {
    }

    /// <summary>
    /// Records a level's extent, including topExt and bottomExt. An empty level leaves int.MaxValue
    /// as top and int.MinValue as bottom.
    /// </summary>
    private void calculateLevelTopAndBottom(int level)
    {
        VertexL[] vertices = myLevels[level];
        int top = int.MaxValue;
        int bottom = int.MinValue;
        for (int i = 0; i < vertices.Length; i++)
        {
            VertexL vertex = vertices[i];
            top = Math.Min(top, vertex.Top - vertex.topExt);
            bottom = Math.Max(bottom, vertex.Bottom + vertex.bottomExt);
        }
        myLevelsTop[level] = top;
        myLevelsBottom[level] = bottom;
    }

    /// <summary>
    /// Must run while the three queues are still separate.
    /// </summary>
    private void assignIconsSpaces()
    {
        assignIconsSpaces(myLayoutingQueue1);
        assignIconsSpaces(myLayoutingQueue2);
        assignIconsSpaces(myLayoutingQueue3);
    }

    /// <summary>
    /// Sets each item's aboveSpace and underSpace from IconSpacing with 1 and -1. A group's values
    /// are copied to all its members, so members routed one by one keep the same spacing.
    /// </summary>
    private void assignIconsSpaces(LayoutingQueue layoutingQueue)
    {
        IEnumerator iter = layoutingQueue.begin();
        while (iter.MoveNext())
        {
            EdgeBase edgeBase = (EdgeBase) (iter.Current);
            edgeBase.aboveSpace = IconSpacing.calculateMediumIconsHeight(edgeBase, 1);
            edgeBase.underSpace = IconSpacing.calculateMediumIconsHeight(edgeBase, -1);
            if (edgeBase is EdgesGroup)
            {
                EdgesGroup group = (EdgesGroup) edgeBase;
                EdgeL[] edges = group.myEdges;
                foreach (var edge in edges)
                {
                    edge.aboveSpace = edgeBase.aboveSpace;
                    edge.underSpace = edgeBase.underSpace;
                }
            }
        }
    }

    /// <summary>
    /// Widens the gap before routing by the stacked heights of its queues. The upper level's own
    /// links and, in orthogonal mode, the crossing links count only when there is an upper level;
    /// the lower level's own links always count. For example, heights 30, 40 and 20 push the lower
    /// level by 90. The last gap has no lower level to move.
    /// </summary>
    private void initialPipeExpanding()
    {
        if (toLevel == myLevels.Length)
        {
            return;
        }
        int upQueueHeight = calculateQueueHeight(myLayoutingQueue1);
        int downQueueHeight = calculateQueueHeight(myLayoutingQueue2);
        int verticalQueueHeight = myOptioner.bOrthogonalMode ? calculateQueueHeight(myLayoutingQueue3) : 0;
        int extension = 0;
        if (fromLevel >= 0)
        {
            extension += upQueueHeight;
            extension += verticalQueueHeight;
        }
        extension += downQueueHeight;
        expandPipe(fromLevel, extension);
    }

    /// <summary>
    /// Estimates the height a queue needs by stacking its items along their orders. Each item needs
    /// its own icon height plus nRectanglesSpace, or more when an earlier-ordered item's tempInt,
    /// plus the spacing between them, plus its own height is larger. The maximum over the queue is
    /// returned, and tempInt keeps each item's value.
    /// </summary>
    private int calculateQueueHeight(LayoutingQueue layoutingQueue)
    {
        int maxHeight = 0;
        IEnumerator iter = layoutingQueue.begin();
        while (iter.MoveNext())
        {
            EdgeBase edgeBase = (EdgeBase) (iter.Current);
            int way = edgeBase is EdgeL ? ((EdgeL) edgeBase).way : -1;
            int height = edgeBase.aboveSpace + edgeBase.underSpace;
            int edgeBaseHeight = height + myOptioner.nRectanglesSpace;
            ArrayList before = layoutingQueue.beforeObjects(edgeBase);
            if (before != null)
            {
                // The facing icon sides depend on way: for way 1 the item's underSpace meets the
                // earlier item's aboveSpace, and for other ways and for groups the opposite.
                int sameIconsSpace = way == 1
                    ? edgeBase.underSpace
                    : edgeBase.aboveSpace;
                IEnumerator beforeIter = before.GetEnumerator();
                while (beforeIter.MoveNext())
                {
                    EdgeBase beforeEdgeBase = (EdgeBase) (beforeIter.Current);
                    int otherIconsSpace = way == 1
                        ? beforeEdgeBase.aboveSpace
                        : beforeEdgeBase.underSpace;
                    int space;
                    // Without icons on the facing sides the spacing is nLinesSpace; with icons it
                    // is nLinesSpace minus both icon spaces, but at least nIconsSpace. With
                    // nLinesSpace 10, nRectanglesSpace 5 and no icons, a first item gets 5 and one
                    // ordered after it gets max(5, 5 + 10 + 0) = 15.
                    if (sameIconsSpace <= 0 && otherIconsSpace <= 0)
                    {
                        space = myOptioner.nLinesSpace;
                    }
                    else
                    {
                        space = System.Math.Max(myOptioner.nIconsSpace,
                            myOptioner.nLinesSpace - sameIconsSpace - otherIconsSpace);
                    }
                    edgeBaseHeight = System.Math.Max(edgeBaseHeight,
                        beforeEdgeBase.tempInt + space + height);
                }
            }
            edgeBase.tempInt = edgeBaseHeight;
            maxHeight = System.Math.Max(maxHeight, edgeBaseHeight);
        }
        return maxHeight;
    }

    /// <summary>
    /// The order matters. The same-level queues get their bounds and Ys first, because
    /// calculateLinkBounds, when it bounds a crossing edge, reads the Y of the same-level edges in
    /// myLayoutingQueue1 and myLayoutingQueue2.
    /// </summary>
    private void arrangeLinksY()
    {
        calculateLinksBounds(myLayoutingQueue1);
        calculateLinksBounds(myLayoutingQueue2);
        assignLinksY(myLayoutingQueue1);
        assignLinksY(myLayoutingQueue2);
        calculateLinksBounds(myLayoutingQueue3);
        arrangeQueue3();
    }

    /// <summary>
    /// Gives each item its allowed Y range [minY, maxY]. A group's range is the intersection of its
    /// members' ranges, starting from the whole int range. Other item types throw.
    /// </summary>
    private void calculateLinksBounds(LayoutingQueue layoutingQueue)
    {
        IEnumerator iter = layoutingQueue.begin();
        while (iter.MoveNext())
        {
            EdgeBase edgeBase = (EdgeBase) (iter.Current);
            if (edgeBase is EdgeL)
            {
                calculateLinkBounds((EdgeL) edgeBase);
            }
            else if (edgeBase is EdgesGroup)
            {
                EdgesGroup group = (EdgesGroup) edgeBase;
                EdgeL[] edges = group.myEdges;
                group.minY = int.MinValue;
                group.maxY = int.MaxValue;
                for (int i = 0; i < edges.Length; i++)
                {
                    EdgeL edge = edges[i];
                    calculateLinkBounds(edge);
                    group.minY = System.Math.Max(group.minY, edge.minY);
                    group.maxY = System.Math.Min(group.maxY, edge.maxY);
                }
            }
            else
            {
                throw new SystemException();
            }
        }
    }

    /// <summary>
    /// Computes the allowed Y range of one edge. A same-level edge is bounded on one side only. A
    /// crossing edge is bounded by the upper and the lower level, and narrowed by nearby vertices
    /// and by same-level links near its X range.
    /// </summary>
    private void calculateLinkBounds(EdgeL e)
    {
        VertexL left = e.vertex1;
        VertexL right = e.vertex2;
        if (left.level == right.level)
        {
            VertexL[] vertices = myLevels[left.level];
            int way = e.way;
            int leftAbsPos = left.absPos;
            int rightAbsPos = right.absPos;
            int lmin = System.Math.Min(leftAbsPos, rightAbsPos);
            int lmax = System.Math.Max(leftAbsPos, rightAbsPos);
            // A self-loop has a single position. Widening by one on each side makes the loops
            // below visit exactly that vertex; for example, position 3 gives lmin 2 and lmax 4.
            if (lmin == lmax)
            {
                lmin--;
                lmax++;
            }
            // For way 1, maxY starts at the smaller injection Y. It is lowered to clear the top of
            // each real vertex strictly between the ends by nRectanglesSpace plus the edge's
            // underSpace, and dummy vertices are passed over. Other ways mirror this below the
            // vertices through minY.
            if (way == 1)
            {
                int eMax = System.Math.Min(e.SrcInjectionY, e.DstInjectionY);
                for (int i = lmin + 1; i < lmax; i++)
                {
                    VertexL vv = vertices[i];
                    if (!vv.isDummy)
                    {
                        eMax = System.Math.Min(eMax,
                            vv.Top - vv.topExt - myOptioner.nRectanglesSpace - e.underSpace);
                    }
                }
                e.minY = int.MinValue;
                e.maxY = eMax;
            }
            else
            {
                int eMin = System.Math.Max(e.SrcInjectionY, e.DstInjectionY);
                for (int i = lmin + 1; i < lmax; i++)
                {
                    VertexL vv = vertices[i];
                    if (!vv.isDummy)
                    {
                        eMin = System.Math.Max(eMin,
                            vv.Bottom + vv.bottomExt + myOptioner.nRectanglesSpace + e.aboveSpace);
                    }
                }
                e.minY = eMin;
                e.maxY = int.MaxValue;
            }
        }
        else
        {
            int injectionX1;
            int injectionX2;
            // The ends are normalised so that left is the vertex on the lower level number and
            // injectionX1 is its injection. limit1 and limit2 start at the two vertices' facing
            // extents. The scans below use fromLevel and toLevel, so they take the edge to span
            // the current gap.
            if (left.level > right.level)
            {
                VertexL temp = left;
                left = right;
                right = temp;
                injectionX1 = e.DstInjectionX;
                injectionX2 = e.SrcInjectionX;
            }
            else
            {
                injectionX1 = e.SrcInjectionX;
                injectionX2 = e.DstInjectionX;
            }
            int min = System.Math.Min(injectionX1, injectionX2);
            int max = System.Math.Max(injectionX1, injectionX2);
            int limit1 = left.Bottom + left.bottomExt;
            int limit2 = right.Top - right.topExt;
            // For a link going right, real vertices to the right of the upper vertex and to the
            // left of the lower vertex are scanned while they come within nRectanglesSpace of the
            // link's X range. Their extents tighten limit1 and limit2, and each scan stops at the
            // first real vertex farther away. A link with equal X at both ends scans nothing.
            if (injectionX1 < injectionX2)
            {
                VertexL[] lineBefore = myLevels[fromLevel];
                for (int i = left.absPos + 1; i < lineBefore.Length; i++)
                {
                    VertexL anotherVertex = lineBefore[i];
                    if (!anotherVertex.isDummy)
                    {
                        if (anotherVertex.Left - myOptioner.nRectanglesSpace > max)
                        {
                            break;
                        }
                        else
                        {
                            limit1 = System.Math.Max(limit1, anotherVertex.Bottom + anotherVertex.bottomExt);
                        }
                    }
                }
                VertexL[] lineAfter = myLevels[toLevel];
                for (int i = right.absPos - 1; i >= 0; i--)
                {
                    VertexL anotherVertex = lineAfter[i];
                    if (!anotherVertex.isDummy)
                    {
                        if (anotherVertex.Right + myOptioner.nRectanglesSpace < min)
                        {
                            break;
                        }
                        else
                        {
                            limit2 = System.Math.Min(limit2, anotherVertex.Top - anotherVertex.topExt);
                        }
                    }
                }
            }
            else if (injectionX1 > injectionX2)
            {
                VertexL[] lineBefore = myLevels[fromLevel];
                for (int i = left.absPos - 1; i >= 0; i--)
                {
                    VertexL anotherVertex = lineBefore[i];
                    if (!anotherVertex.isDummy)
                    {
                        if (anotherVertex.Right + myOptioner.nRectanglesSpace < min)
                        {
                            break;
                        }
                        else
                        {
                            limit1 = System.Math.Max(limit1, anotherVertex.Bottom + anotherVertex.bottomExt);
                        }
                    }
                }
                lineBefore = myLevels[toLevel];
                for (int i = right.absPos + 1; i < lineBefore.Length; i++)
                {
                    VertexL anotherVertex = lineBefore[i];
                    if (!anotherVertex.isDummy)
                    {
                        if (anotherVertex.Left - myOptioner.nRectanglesSpace > max)
                        {
                            break;
                        }
                        else
                        {
                            limit2 = System.Math.Min(limit2, anotherVertex.Top - anotherVertex.topExt);
                        }
                    }
                }
            }
            // Same-level links also limit the edge when their X range reaches into its range
            // widened by nLinesSpace on each side. Upper-level links raise limit1 to their Y, and
            // lower-level links lower limit2 to theirs, so both queues must already have their Ys.
            min -= myOptioner.nLinesSpace;
            max += myOptioner.nLinesSpace;
            IEnumerator iter = myLayoutingQueue1.begin();
            while (iter.MoveNext())
            {
                EdgeL edge = (EdgeL) (iter.Current);
                int srcX = edge.SrcInjectionX;
                int dstX = edge.DstInjectionX;
                if (srcX <= min && dstX <= min || srcX >= max && dstX >= max)
                {
                    continue;
                }
                limit1 = System.Math.Max(limit1, edge.Y);
            }
            iter = myLayoutingQueue2.begin();
            while (iter.MoveNext())
            {
                EdgeL edge = (EdgeL) (iter.Current);
                int srcX = edge.SrcInjectionX;
                int dstX = edge.DstInjectionX;
                if (srcX <= min && dstX <= min || srcX >= max && dstX >= max)
                {
                    continue;
                }
                limit2 = System.Math.Min(limit2, edge.Y);
            }
            // For example, limit1 100, limit2 200, nRectanglesSpace 5, aboveSpace 3 and underSpace
            // 4 give the range 108..191.
            e.minY = limit1 + myOptioner.nRectanglesSpace + e.aboveSpace;
            e.maxY = limit2 - myOptioner.nRectanglesSpace - e.underSpace;
        }
    }

    /// <summary>
    /// Assigns Ys to a same-level queue. Way 1 starts at maxY and moves up so it stays at least a
    /// spacing above every item ordered before it. Other ways and groups start at minY and move
    /// down. The spacing is nLinesSpace, or, if either facing side has icons, both icon spaces plus
    /// nIconsSpace when that is larger. For example, way 1 with maxY 150 and an earlier item at 145
    /// without icons gives 135.
    /// </summary>
    private void assignLinksY(LayoutingQueue layoutingQueue)
    {
        IEnumerator iter = layoutingQueue.begin();
        while (iter.MoveNext())
        {
            EdgeBase edgeBase = (EdgeBase) (iter.Current);
            int way = edgeBase is EdgeL ? ((EdgeL) edgeBase).way : -1;
            int y = way == 1 ? edgeBase.maxY : edgeBase.minY;
            ArrayList before = layoutingQueue.beforeObjects(edgeBase);
            if (before != null)
            {
                int sameIconsSpace = way == 1
                    ? edgeBase.underSpace
                    : edgeBase.aboveSpace;
                IEnumerator beforeIter = before.GetEnumerator();
                while (beforeIter.MoveNext())
                {
                    EdgeBase beforeEdgeBase = (EdgeBase) (beforeIter.Current);
                    int otherIconsSpace = way == 1
                        ? beforeEdgeBase.aboveSpace
                        : beforeEdgeBase.underSpace;
                    int space = myOptioner.nLinesSpace;
                    if (sameIconsSpace > 0 || otherIconsSpace > 0)
                    {
                        space = System.Math.Max(space, sameIconsSpace + otherIconsSpace + myOptioner.nIconsSpace);
                    }
                    if (way == 1)
                    {
                        y = System.Math.Min(y, beforeEdgeBase.Y - space);
                    }
                    else
                    {
                        y = System.Math.Max(y, beforeEdgeBase.Y + space);
                    }
                }
            }
            edgeBase.Y = y;
        }
    }

    /// <summary>
    /// Places the crossing items within their minY and maxY, each at least the required spacing
    /// after the items ordered before it, spread out rather than packed. Each round picks the
    /// unplaced item with the least slack, follows the chain of items packed tightly before it up
    /// to a fixed top, and spreads that chain evenly down to a fixed bottom. tempFlag marks placed
    /// items, and tempInt caches an item's slack, with -1 meaning it must be recomputed.
    /// </summary>
    private void arrangeQueue3()
    {
        IEnumerator iter = myLayoutingQueue3.begin();
        while (iter.MoveNext())
        {
            EdgeBase edgeBase = (EdgeBase) (iter.Current);
            // Every item starts unplaced at its minY.
            edgeBase.tempFlag = false;
            edgeBase.tempInt = -1;
            edgeBase.Y = edgeBase.minY;
        }
        int allProcessed = 0;
        ArrayList needToBePlacedItems = ArrayList.Synchronized(new ArrayList(10));
        int[] inequalities = new int[myLayoutingQueue3.size() + 1];
        while (allProcessed < myLayoutingQueue3.size())
        {
            int freeSpace = int.MaxValue;
            EdgeBase choosedEdgeBase = null;
            iter = myLayoutingQueue3.begin();
            while (iter.MoveNext())
            {
                // Slack is recomputed only for items marked -1. It starts as the distance to maxY
                // and shrinks for each placed successor to that successor's Y minus the spacing.
                // Unplaced successors are pushed down to keep their spacing and marked stale.
                // Negative slack means the constraints cannot be met and throws.
                EdgeBase edgeBase = (EdgeBase) (iter.Current);
                if (edgeBase.tempInt < 0)
                {
                    int space = edgeBase.maxY - edgeBase.Y;
                    ArrayList before = myLayoutingQueue3.afterObjects(edgeBase);
                    if (before != null)
                    {
                        for (int i = 0; i < before.Count; i++)
                        {
                            EdgeBase beforeEdgeBase = (EdgeBase) (before[i]);
                            int height = System.Math.Max(
                                edgeBase.underSpace + beforeEdgeBase.aboveSpace + myOptioner.nIconsSpace,
                                myOptioner.nLinesSpace);
                            if (!beforeEdgeBase.tempFlag)
                            {
                                int y = edgeBase.Y + height;
                                if (beforeEdgeBase.Y < y)
                                {
                                    beforeEdgeBase.Y = y;
                                    beforeEdgeBase.tempInt = -1;
                                }
                            }
                            else
                            {
                                space = System.Math.Min(space, beforeEdgeBase.Y - edgeBase.Y - height);
                            }
                        }
                    }
                    if (space < 0)
                    {
                        throw new SystemException();
                    }
                    edgeBase.tempInt = space;
                    // A placed item also caps the slack of every unplaced item anywhere before it
                    // by the room it leaves above itself, and the smallest capped value becomes
                    // the candidate.
                    if (edgeBase.tempFlag)
                    {
                        IEnumerator allBeforeIter = myLayoutingQueue3.allBeforeObjects(edgeBase);
                        if (allBeforeIter != null)
                        {
                            while (allBeforeIter.MoveNext())
                            {
                                EdgeBase edgeBase1 = (EdgeBase) (allBeforeIter.Current);
                                if (!edgeBase1.tempFlag)
                                {
                                    int height = System.Math.Max(
                                        edgeBase.aboveSpace + edgeBase1.underSpace + myOptioner.nIconsSpace,
                                        myOptioner.nLinesSpace);
                                    space = edgeBase.Y - edgeBase1.Y - height;
                                    if (space < 0)
                                    {
                                        throw new SystemException();
                                    }
                                    if (edgeBase1.tempInt > space)
                                    {
                                        edgeBase1.tempInt = space;
                                        if (freeSpace > space)
                                        {
                                            freeSpace = space;
                                            choosedEdgeBase = edgeBase1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The unplaced item with the smallest slack is chosen, because its chain is the
                // tightest and is spread first.
                if (!edgeBase.tempFlag && freeSpace > edgeBase.tempInt)
                {
                    freeSpace = edgeBase.tempInt;
                    choosedEdgeBase = edgeBase;
                }
            }
            needToBePlacedItems.Clear();
            int allSpace = freeSpace;
            int rectangleHeight = 0;
            int topBound = 0;
            EdgeBase currentEdgeBase = choosedEdgeBase;
            int heightIfTop = 0;
            // The gap below the chain's lowest item is underSpace plus nRectanglesSpace when its
            // slack ends at maxY. Otherwise it is the spacing to the placed successor that limits
            // the slack.
            if (currentEdgeBase.maxY == currentEdgeBase.Y + freeSpace)
            {
                heightIfTop = currentEdgeBase.underSpace + myOptioner.nRectanglesSpace;
            }
            else
            {
                ArrayList before = myLayoutingQueue3.afterObjects(currentEdgeBase);
                int i = 0;
                for (i = 0; i < before.Count; i++)
                {
                    EdgeBase beforeEdgeBase = (EdgeBase) (before[i]);
                    if (!beforeEdgeBase.tempFlag)
                    {
                        continue;
                    }
                    heightIfTop = System.Math.Max(
                        currentEdgeBase.underSpace + beforeEdgeBase.aboveSpace + myOptioner.nIconsSpace,
                        myOptioner.nLinesSpace);
                    if (beforeEdgeBase.Y - currentEdgeBase.Y - heightIfTop == freeSpace)
                    {
                        break;
                    }
                }
            }
            // inequalities[0] holds the minimum gap below the chain, inequalities[k] the minimum
            // gap above the chain's k-th item, and allSpace grows into the whole distance from the
            // top bound to the bottom bound. rectangleHeight tracks the largest of these minimums.
            inequalities[0] = heightIfTop;
            allSpace += heightIfTop;
            rectangleHeight = System.Math.Max(rectangleHeight, heightIfTop);
            ArrayList beforeEdgeBases;
            // Walks upward from the chosen item through predecessors that sit exactly one spacing
            // before it. It stops at an item still at minY, whose gap to the top is aboveSpace
            // plus nRectanglesSpace, or at a placed predecessor, whose Y becomes the top.
            while (true)
            {
                needToBePlacedItems.Add(currentEdgeBase);
                if (currentEdgeBase.Y == currentEdgeBase.minY)
                {
                    heightIfTop = currentEdgeBase.aboveSpace + myOptioner.nRectanglesSpace;
                    inequalities[needToBePlacedItems.Count] = heightIfTop;
                    allSpace += heightIfTop;
                    rectangleHeight = System.Math.Max(rectangleHeight, heightIfTop);
                    topBound = currentEdgeBase.minY - heightIfTop;
                    break;
                }
                beforeEdgeBases = myLayoutingQueue3.beforeObjects(currentEdgeBase);
                EdgeBase nextEdgeBase = null;
                bool chainFound = false;
                for (int i = 0; i < beforeEdgeBases.Count; i++)
                {
                    EdgeBase beforeEdgeBase = (EdgeBase) (beforeEdgeBases[i]);
                    heightIfTop = System.Math.Max(
                        currentEdgeBase.aboveSpace + beforeEdgeBase.underSpace + myOptioner.nIconsSpace,
                        myOptioner.nLinesSpace);
                    if (currentEdgeBase.Y - beforeEdgeBase.Y == heightIfTop)
                    {
                        inequalities[needToBePlacedItems.Count] = heightIfTop;
                        allSpace += heightIfTop;
                        rectangleHeight = System.Math.Max(rectangleHeight, heightIfTop);
                        if (beforeEdgeBase.tempFlag)
                        {
                            topBound = beforeEdgeBase.Y;
                        }
                        else
                        {
                            nextEdgeBase = beforeEdgeBase;
                        }
                        chainFound = true;
                        break;
                    }
                }
                // An unplaced item away from minY was pushed there by a predecessor, so a tight
                // predecessor is expected; if none is found the method throws.
                if (!chainFound)
                {
                    throw new SystemException();
                }
                if (nextEdgeBase == null)
                {
                    break;
                }
                currentEdgeBase = nextEdgeBase;
            }
            int numberOfItems = needToBePlacedItems.Count;
            // If an even split of allSpace into numberOfItems + 1 gaps would leave a gap below its
            // minimum, the gaps with the largest minimum are fixed at that minimum and taken out
            // of allSpace. This repeats with the remaining gaps until an even split of what is
            // left satisfies every remaining minimum.
            if (rectangleHeight * (numberOfItems + 1) > allSpace)
            {
                int[] spaces = new int[numberOfItems + 1];
                for (int i = 0; i < spaces.Length; i++)
                {
                    spaces[i] = -1;
                }
                int iterationsLeft = numberOfItems;
                while (true)
                {
                    int i = 0;
                    for (i = 0; i < spaces.Length; i++)
                    {
                        if (spaces[i] < 0 && inequalities[i] == rectangleHeight)
                        {
                            spaces[i] = rectangleHeight;
                            iterationsLeft--;
                            allSpace -= rectangleHeight;
                        }
                    }
                    if (iterationsLeft == 0)
                    {
                        break;
                    }
                    rectangleHeight = int.MinValue;
                    for (i = 0; i < spaces.Length; i++)
                    {
                        if (spaces[i] < 0)
                        {
                            rectangleHeight = Math.Max(rectangleHeight, inequalities[i]);
                        }
                    }
                    if (rectangleHeight * (iterationsLeft + 1) <= allSpace)
                    {
                        break;
                    }
                }
                // Items are placed from the top down. The list holds the chain bottom-first, so
                // items are taken from its end. A fixed gap adds its minimum, and free gaps share
                // the remaining allSpace equally. The share is computed from the running count of
                // free gaps, so rounding does not add up.
                int currentIteration = 0;
                int currentY = topBound;
                for (int i = 0; i < numberOfItems; i++)
                {
                    int space = spaces[numberOfItems - i];
                    if (space >= 0)
                    {
                        currentY += space;
                    }
                    else
                    {
                        currentIteration++;
                    }
                    int currentItemIndex = needToBePlacedItems.Count - 1;
                    currentEdgeBase = (EdgeBase) (needToBePlacedItems[currentItemIndex]);
                    needToBePlacedItems.RemoveAt(currentItemIndex);
                    currentEdgeBase.Y = currentY + (currentIteration * allSpace) / (iterationsLeft + 1);
                    currentEdgeBase.tempFlag = true;
                    currentEdgeBase.tempInt = -1;
                }
            }
            else
            {
                // Even split: the i-th item from the top goes to topBound + i * allSpace /
                // (numberOfItems + 1). For example, topBound 100, allSpace 90 and two items give
                // 130 and 160. Placed items get tempInt -1, so the next round recomputes slack
                // around them.
                for (int i = 1; i <= numberOfItems; i++)
                {
                    int allAdds = (i * allSpace) / (numberOfItems + 1);
                    int currentItemIndex = needToBePlacedItems.Count - 1;
                    currentEdgeBase = (EdgeBase) (needToBePlacedItems[currentItemIndex]);
                    needToBePlacedItems.RemoveAt(currentItemIndex);
                    currentEdgeBase.Y = topBound + allAdds;
                    currentEdgeBase.tempFlag = true;
                    currentEdgeBase.tempInt = -1;
                }
            }
            allProcessed += numberOfItems;
        }
    }

    /// <summary>
    /// Moves level i_Level + 1 down by howMuch: it calls assignYCoords with that level's current
    /// top plus howMuch, then measures the level again. Only that level moves; deeper levels are
    /// placed relative to it when their own gaps are routed. Throws when there is no level below
    /// i_Level.
    /// </summary>
    private void expandPipe(int i_Level, int howMuch)
    {
        if (i_Level >= myLevels.Length - 1)
        {
            throw new SystemException();
        }
        if (howMuch == 0)
        {
            return;
        }
        myYCoordsAssigner.assignYCoords(i_Level + 1, myLevelsTop[i_Level + 1] + howMuch);
        calculateLevelTopAndBottom(i_Level + 1);
    }
}
}
