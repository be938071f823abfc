using System;
using System.Collections;
using com.tormera.modules.nlayout.geometry;
using System.Drawing;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.util;
using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
  /// <summary> Contains the realization of orthogonal edge representation.
  /// </summary>
  public class OrthogonalEdgeRepresentationUtil:EdgeRepresentation
  {
    /// <summary>Default amount of core segments of edge. </summary>
    private const int DEFAULT_CORE_SEGMENTS_AMOUNT = 1;
    
    /// <summary>
    /// One vertex and one edge are shared by bend and fillSegmentsForHierarchicalEdge. Each use
    /// ends with deleteStar and clearDummies, so the next caller gets them detached from any graph
    /// and with default descriptors.
    /// </summary>
    private static Vertex ourDummyVertex;
    /// <summary>
    /// Created lazily by DummyEdge. Constraint 64 is set to false here and again in clearDummies,
    /// so both places must stay in step.
    /// </summary>
    private static EdgeImpl ourDummyEdge;
    
    /// <summary>Default points delta. </summary>
    public static int POINTS_DELTA = 2;
    
    /// <summary>The amount of core segments by default.</summary>
    /// <returns> Always returns 1.
    /// </returns>
    public virtual int DefaultCoreSegmentsAmount
    {
      get
      {
        return DEFAULT_CORE_SEGMENTS_AMOUNT;
      }
      
    }
    private static Vertex DummyVertex
    {
      get
      {
        if (ourDummyVertex == null)
        {
          ourDummyVertex = new VertexImpl();
          // Zero size makes the dummy vertex act as a bare point that the dummy edge is routed to.
          ourDummyVertex.getDescriptor().setSize(0, 0);
        }
        
        return ourDummyVertex;
      }
      
    }
    private static EdgeImpl DummyEdge
    {
      get
      {
        if (ourDummyEdge == null)
        {
          ourDummyEdge = new EdgeImpl();
          // clearDummies repeats this after resetDefault, because the reset would otherwise drop
          // it.
          ourDummyEdge.getDescriptor().Constraints.setConstraint(64, false);
        }
        
        return ourDummyEdge;
      }
      
    }
    /// <summary> Form default body for specified edge.
    /// 
    /// The body includes one core segment.
    /// 
    /// </summary>
    /// <param name="edge">The edge, for which a body should be built.
    /// </param>
    public virtual void  calculateDefaultBody(Edge edge)
    {
      if (edge == null)
      {
        return;
      }
      bool hasSpecialRepresentationCalcAlgorythm = false;
      if (!hasSpecialRepresentationCalcAlgorythm)
      {
        EdgesUtil.getEdgeAttacher(false).attach(edge);
      }
    }
    
    /// <summary> Form new core segment as the result of movement of core segment.
    /// 
    /// </summary>
    /// <param name="edge">The edge.
    /// </param>
    /// <param name="bendPoint">The bend point.
    /// </param>
    /// <param name="segmentNo">The number of moved segment.
    /// </param>
    /// <returns> <code>true</code> if body was created successful.
    /// </returns>
    public virtual bool  bend(Edge edge, Point bendPoint, int segmentNo)
    {
      // Point.IsEmpty is true for (0,0), so a bend dropped exactly at the origin is rejected.
      if (edge == null || bendPoint.IsEmpty || segmentNo < 0)
      {
        return false;
      }
      SimpleEdgeBody edgeBody = edge.Body;
      if (edgeBody == null || edgeBody.Empty)
      {
        return false;
      }
      EdgeSegmentLine movedSegment = (EdgeSegmentLine) edgeBody.getSegmentWithNo(segmentNo);
      if (movedSegment == null || !movedSegment.Valid)
      {
        return false;
      }
      Graph graph = edge.ParentGraph;
      if (graph == null)
      {
        return false;
      }
      
      // A segment that is neither vertical nor horizontal cannot be shifted orthogonally, so the
      // whole body is rebuilt instead and the move is reported as done.
      if (!movedSegment.Vertical && !movedSegment.Horizontal)
      {
        edge.Body.calculateDefaultBody();
        return true;
      }
      EdgeSegmentLine firstCoreSegment = edgeBody.FirstCoreSegment;
      
      // breaking link and recalc new body
      if (movedSegment.Equals(firstCoreSegment))
      {
        // calc new out point for old edge
        Point newOutPoint = movedSegment.Vertical
                              ? new Point(movedSegment.OutPoint.X, bendPoint.Y)
                              : new Point(bendPoint.X, movedSegment.OutPoint.Y);
        // The out point is cleared while the dummy edge is routed, and is set to newOutPoint again
        // once the dummy body exists.
        movedSegment.OutPoint = Point.Empty;
        Vertex dummyVertex = DummyVertex;
        dummyVertex.getDescriptor().setPosition(bendPoint.X, bendPoint.Y);
        graph.addDummyVertex(dummyVertex);
        EdgeImpl dummyEdge = DummyEdge;
        // The start of the dummy edge is set on the next lines.
        new EdgeImpl(null, edge.getStart(), dummyVertex, edge.getDescriptor().Constraints.Copy, null);
        dummyEdge.setStart(edge.getStart());
        dummyEdge.setEnd(dummyVertex);
        dummyEdge.getDescriptor().Constraints.readFrom(edge.getDescriptor().Constraints);
        graph.addEdge(dummyEdge);
        dummyEdge.Body.calculateDefaultBody();
        movedSegment.OutPoint = newOutPoint;
        // Inserting at segmentNo puts the new bend-to-newOutPoint segment in front of the moved
        // segment.
        edgeBody.addSegment(segmentNo, new EdgeSegmentLineImpl(bendPoint, newOutPoint));
        // move other segments from old edge
        IEnumerator moveIterator = dummyEdge.Body.segments().GetEnumerator();
        // The dummy body's segments are inserted one after another from segmentNo, so they end up
        // before the segment added above and keep their own order.
        int i = segmentNo;
        while (moveIterator.MoveNext())
        {
          edgeBody.addSegment(i++, (EdgeSegment) moveIterator.Current);
        }
        // The dummy vertex and its edge must leave the graph before clearDummies resets them for
        // reuse.
        graph.deleteStar(dummyVertex.Id, null);
        clearDummies();
      }
      else
      {
        // move segment
        Point outPoint = movedSegment.OutPoint;
        Point intermediate1;
        Point intermediate2;
        // Example, vertical segment with out point (10,0) and bend (30,50): intermediate1 is
        // (30,0) and intermediate2 is (10,50). The route then goes (30,0) to (30,50) to (10,50),
        // and the moved segment continues from (10,50).
        if (movedSegment.Vertical)
        {
          intermediate1 = new Point(bendPoint.X, outPoint.Y);
          intermediate2 = new Point(outPoint.X, bendPoint.Y);
        }
        else // horizontal
        {
          intermediate1 = new Point(outPoint.X, bendPoint.Y);
          intermediate2 = new Point(bendPoint.X, outPoint.Y);
        }
        EdgeSegmentLine newSegment1 = new EdgeSegmentLineImpl(intermediate1, bendPoint);
        EdgeSegmentLine newSegment2 = new EdgeSegmentLineImpl(bendPoint, intermediate2);
        // The moved segment now starts where newSegment2 ends.
        movedSegment.OutPoint = intermediate2;
        
        // create new body
        edgeBody.addSegment(segmentNo, newSegment2);
        // Both inserts use the same index, so newSegment1 ends up before newSegment2.
        edgeBody.addSegment(segmentNo, newSegment1);
        
        // set New in point for previous core segment
        if (segmentNo > 0)
        {
          // Walks back to the nearest segment of type 5, skipping other types, and joins its in
          // point to the new route.
          for (int i = segmentNo - 1; i >= 0; i--)
          {
            EdgeSegment segment = edgeBody.getSegmentWithNo(i);
            if (segment.Type == 5)
            {
              ((EdgeSegmentLine) segment).InPoint = intermediate1;
              break;
            }
          }
        }
      }
      // false makes reduceBodyQuietly capture the template and separate the skeleton itself.
      reduceBodyQuietly(edge, false);
      return true;
    }
    
    internal static bool segmentIsVertical(EdgeSegmentLine lineSegment)
    {
      return lineSegment != null && lineSegment.Vertical;
    }
    internal static bool segmentIsHorizontal(EdgeSegmentLine lineSegment)
    {
      return lineSegment != null && lineSegment.Horizontal;
    }
    
    /// <summary> Movement the point of edge.
    /// 
    /// </summary>
    /// <param name="edge">The edge.
    /// </param>
    /// <param name="actionPoint">New location of point.
    /// </param>
    /// <param name="movedElementNo">The number of moved core segment.
    /// </param>
    /// <returns> <code>true</code> if body was created successful.
    /// </returns>
    public virtual bool  movePoint(Edge edge, Point actionPoint, int movedElementNo)
    {
      if (edge == null || edge.Body.Empty || actionPoint.IsEmpty || movedElementNo < 0)
      {
        return false;
      }
      
      SimpleEdgeBody edgeBody = edge.Body;
      
      // Neighbours at offsets -2 to +1 may not exist at either end of the body, so prevSegment and
      // nextSegment are checked for null before use.
      EdgeSegmentLine prevSegment = (EdgeSegmentLine) edgeBody.getSegmentWithNo(movedElementNo - 2);
      EdgeSegmentLine fromMoved = (EdgeSegmentLine) edgeBody.getSegmentWithNo(movedElementNo - 1);
      EdgeSegmentLine toMoved = (EdgeSegmentLine) edgeBody.getSegmentWithNo(movedElementNo);
      EdgeSegmentLine nextSegment = (EdgeSegmentLine) edgeBody.getSegmentWithNo(movedElementNo + 1);
      EdgeSegmentLine firstSegment = edgeBody.FirstCoreSegment;
      EdgeSegmentLine lastSegment = edgeBody.LastCoreSegment;
      // A null or invalid segment on one side means the moved point is an end of the body.
      bool fromSegmentIsEmpty = fromMoved == null || !fromMoved.Valid;
      bool toSegmentIsEmpty = toMoved == null || !toMoved.Valid;
      
      // check segments
      if (fromSegmentIsEmpty)
      {
        if (toSegmentIsEmpty)
        {
          return false;
        }
      }
      if (!fromSegmentIsEmpty)
      {
        if (toSegmentIsEmpty)
        {
          // Only the segment before the point exists, so just its in point moves and no reduction
          // runs.
          fromMoved.InPoint = actionPoint;
          return true;
        }
      }
      if (fromSegmentIsEmpty && !toSegmentIsEmpty)
      {
        // Only the segment after the point exists, so just its out point moves.
        toMoved.OutPoint = actionPoint;
        return true;
      }

      // move from point after move
      Point fromPoint = fromMoved.OutPoint;
      // The far end slides along the segment's own axis, so the segment stays vertical or
      // horizontal after the move.
      if (fromMoved.Vertical)
      {
        fromPoint.X = actionPoint.X;
      }
      else if (fromMoved.Horizontal)
      {
        fromPoint.Y = actionPoint.Y;
      }
      fromMoved.OutPoint = fromPoint;
      // move primary point of selected segment
      fromMoved.InPoint = actionPoint;
      
      // move to point after move
      Point toPoint = toMoved.InPoint;
      if (toMoved.Vertical)
      {
        toPoint.X = actionPoint.X;
      }
      else if (toMoved.Horizontal)
      {
        toPoint.Y = actionPoint.Y;
      }
      toMoved.InPoint = toPoint;
      // move primary point of selected segment
      toMoved.OutPoint = actionPoint;

      // calculate out pont for prev. segment
      if (prevSegment == null || prevSegment.Equals(firstSegment))
      {
        // When the previous segment is missing or is the first core segment, the start may no
        // longer reach the vertex. In that case a default piece is prepended instead of adjusting
        // prevSegment.
        if (!edge.Body.startSegmentIsAttached(edgeBody))
        // section of line is absent
        {
          incrementBody(edge, true);
        }
        else if (prevSegment != null)
        {
          prevSegment.InPoint = fromMoved.OutPoint;
        }
      }
      else
      {
        prevSegment.InPoint = fromMoved.OutPoint;
      }
      // calculate in point for next segment
      if (nextSegment == null || nextSegment.Equals(lastSegment))
      {
        // Same rule for the end: an unattached end is extended by a default piece.
        if (!edge.Body.endSegmentIsAttached(edgeBody))
        {
          incrementBody(edge, false);
        }
        else if (nextSegment != null)
        {
          nextSegment.OutPoint = toMoved.InPoint;
        }
      }
      else
      {
        nextSegment.OutPoint = toMoved.InPoint;
      }
      // true means the skeleton is not separated again and no template is captured.
      reduceBodyQuietly(edge, true);
      return true;
    }
    
    /// <summary> Extends the body of the edge at its start or end by a default body
    /// leading from the vertex to the bound point of the edge.
    /// </summary>
    /// <param name="edge">The edge.
    /// </param>
    /// <param name="startIncrementIsRequired">If <code>true</code> the body is extended at its start, otherwise at its end.
    /// </param>
    private void  incrementBody(Edge edge, bool startIncrementIsRequired)
    {
      SimpleEdgeBody edgeBody = edge.Body;
      EdgeSegmentLine boundSegment = startIncrementIsRequired ? edgeBody.FirstCoreSegment : edgeBody.LastCoreSegment;
      Point boundPoint = startIncrementIsRequired ? boundSegment.InPoint : boundSegment.OutPoint;
      Graph graph = edge.ParentGraph;
      // A zero-size vertex at the bound point gives a default route between the real end vertex
      // and that point.
      Vertex auxVertex = new VertexImpl(null, boundPoint, Size.Empty);
      graph.addDummyVertex(auxVertex);
      Edge auxEdge = new EdgeImpl(null, startIncrementIsRequired ? edge.getStart() : auxVertex, startIncrementIsRequired ? auxVertex : edge.getEnd(), edge.getDescriptor().Constraints.Copy, null);
      graph.addDummyEdge(auxEdge);
      auxEdge.Body.calculateDefaultBody();
      if (startIncrementIsRequired)
      {
        // Index 0 prepends the route at the start. The overload without an index appends it at the
        // end.
        edge.Body.replenish(0, auxEdge.Body);
      }
      else
      {
        edge.Body.replenish(auxEdge.Body);
      }
      // Removes the auxiliary vertex together with its incident auxiliary edge.
      graph.deleteStar(auxVertex.Id, null);
    }
    
    /// <summary> Recalculation of segments, such as: reducing of deleting duplicate segment,
    /// recalculation of attach points, the attempt for optimization.
    /// Here may be free dummy vertices, so, it is necessary to check graph before this recalculation.
    /// 
    /// </summary>
    /// <param name="edge">The edge.
    /// </param>
    /// <param name="sceletonIsSeparated">If <code>true</code> a skelleton was separate before this method call, and is need recover it.
    /// </param>
    /// <returns> <code>true</code> if body was reduced.
    /// 
    /// </returns>
    /// <seealso cref="SimpleEdgeBody.separateSceleton()">
    /// </seealso>
    public virtual bool  reduceBodyQuietly(Edge edge, bool sceletonIsSeparated)
    {
      if (edge == null || edge.Body.Empty)
      {
        return false;
      }
      
      // Orthogonalizing first means the merge and intersection steps below see only axis-aligned,
      // chained segments.
      orthogonalize(edge);
      
      CompoundLinearEdgeAttacher attacher = CompoundLinearEdgeAttacher.Instance;
      bool coveredByStartVertex = attacher.isCoveredCompletely(edge, true);
      // A loop starts and ends at the same vertex, so the start result is reused.
      bool coveredByEndVertex = edge.Loop?coveredByStartVertex:attacher.isCoveredCompletely(edge, false);
      SimpleEdgeBody edgeBody = edge.Body;
      
      IList template = null;
      
      // The template is taken only when the skeleton is separated here. completeBody uses it at
      // the end to restore the attach parts.
      if (!sceletonIsSeparated)
      {
        template = edgeBody.getTemplateTo(new ArrayList());
        edgeBody.separateSceleton();
      }
      
      mergeOneLineSegments(edgeBody);
      
      bool leastOneSegmentWasChanged = false;
      Shape startBox = EdgeRepresentationAuxiliaryUtils.getVertexBox(edge.getStart(), edge.startIsVertex());
      Shape endBox = EdgeRepresentationAuxiliaryUtils.getVertexBox(edge.getEnd(), edge.endIsVertex());
      
      LineSegment segmendsForRemove = new LineSegment();
      
      // retry until there are any segments for merge
      bool hasReplacements = true;
      
      // Every removal shifts the indices, so each change breaks out and the scan restarts from
      // index 0 until a pass changes nothing.
      while (hasReplacements)
      {
        hasReplacements = false;
        for (int i = 0; i < edgeBody.SegmentsAmount; i++)
        {
          EdgeSegment treatmentSegment = edgeBody.getSegmentWithNo(i);
          if (treatmentSegment != null && treatmentSegment.Valid && treatmentSegment.Type == 5)
          {
            // remove empty segment
            EdgeSegmentLine edgeSegment = (EdgeSegmentLine) treatmentSegment;
            // The last remaining segment is never removed, even if it is empty.
            if (LinearEdgeRepresentationUtil.segmentIsEmpty(edgeSegment) && edgeBody.SegmentsAmount != 1)
            {
              segmendsForRemove.setBounds(i, i);
              edgeBody.removeSegments(segmendsForRemove, 5);
              hasReplacements = true;
              break;
            }
            
            // check intersection with end box
            Point newPoint = coveredByEndVertex
                               ? Point.Empty
                               : attacher.getIntersection(endBox, edgeSegment, true);
            if (!newPoint.IsEmpty)
            {
              edgeSegment.InPoint = newPoint;
              // The segment reaches the end box, so it is clipped there and every later segment is
              // dropped.
              segmendsForRemove.setBounds(i + 1, edgeBody.SegmentsAmount - 1);
              edgeBody.removeSegments(segmendsForRemove, 5);
              hasReplacements = true;
              break;
            }
            // check intersection with start box
            newPoint = coveredByStartVertex
                         ? Point.Empty
                         : attacher.getIntersection(startBox, edgeSegment, false);
            if (!newPoint.IsEmpty)
            {
              edgeSegment.OutPoint = newPoint;
              // The segment reaches the start box, so it is clipped there and every earlier
              // segment is dropped.
              segmendsForRemove.setBounds(i - 1, 0);
              edgeBody.removeSegments(segmendsForRemove, 5);
              hasReplacements = true;
              break;
            }

            // check intersections with line segments
            for (int j = edgeBody.SegmentsAmount - 1; j > i; j--)
            {
              treatmentSegment = edgeBody.getSegmentWithNo(j);
              if (treatmentSegment != null && treatmentSegment.Valid && treatmentSegment.Type == 5)
              {
                // do not merge equals segments
                EdgeSegmentLine otherSegment = (EdgeSegmentLine) treatmentSegment;
                newPoint = EdgeRepresentationAuxiliaryUtils.getEdgeSegmentIntersectionUtil(edgeSegment, otherSegment, i, j);

                if (!newPoint.IsEmpty)
                {
                  edgeSegment.InPoint = newPoint;
                  otherSegment.OutPoint = newPoint;
                  // removing empty line segments
                  segmendsForRemove.setBounds(j - 1, i + 1);
                  edgeBody.removeSegments(segmendsForRemove, 5);
                  hasReplacements = true;
                  break;
                }
              }
            }
            
            if (hasReplacements)
            {
              leastOneSegmentWasChanged = true;
              break;
            }
          }
        }
      }
      
      // all is completed
      // recalculation of attach points
      edgeBody = edge.Body;
      // edge.Body is read again because the loop may have replaced the body.
      if (template != null)
      {
        edgeBody.completeBody(template);
      }
      
      return leastOneSegmentWasChanged;
    }
    
    
    /// <summary>
    /// Chains each line segment's out point to the previous line's in point. A segment that is
    /// still diagonal is snapped along its shorter delta. Example: out (0,0), in (10,3): deltaY is
    /// smaller, so the in point becomes (10,0).
    /// </summary>
    private void  orthogonalize(Edge edge)
    {
      IEnumerator iterator = edge.Body.segments().GetEnumerator();
      EdgeSegmentLine prefIsLine = null;
      while (iterator.MoveNext())
      {
        EdgeSegment nextSegment = (EdgeSegment) iterator.Current;
        if (nextSegment.Type == 5 && nextSegment.Valid)
        {
          EdgeSegmentLine currentSegment = (EdgeSegmentLine) nextSegment;
          if (prefIsLine != null)
          {
            currentSegment.OutPoint = prefIsLine.InPoint;
          }
          
          int deltaX = System.Math.Abs(currentSegment.OutPoint.X - currentSegment.InPoint.X);
          int deltaY = System.Math.Abs(currentSegment.OutPoint.Y - currentSegment.InPoint.Y);
          if (deltaX != 0 && deltaY != 0)
          {
            Point processedPoint = currentSegment.InPoint;
            if (deltaX < deltaY)
            {
              processedPoint.X = currentSegment.OutPoint.X;
            }
            else
            {
              processedPoint.Y = currentSegment.OutPoint.Y;
            }
            currentSegment.InPoint = processedPoint;
          }
          prefIsLine = currentSegment;
        }
      }
    }
    
    /// <summary>
    /// Repeats until stable. It removes line segments of length POINTS_DELTA or less and folds each
    /// segment into a preceding one that has the same direction.
    /// </summary>
    private void  mergeOneLineSegments(SimpleEdgeBody edgeBody)
    {
      ArrayList segmentsSequence = new ArrayList();
      bool hasReplacements = true;
      while (hasReplacements)
      {
        hasReplacements = false;
        EdgeSegmentLine previousLinearSegment = null;
        bool prevWasVertical = false;
        
        segmentsSequence.Clear();
        segmentsSequence.AddRange(edgeBody.segments());
        
        for (int index = 0; index < segmentsSequence.Count; index++)
        {
          EdgeSegment nextSegment = (EdgeSegment) segmentsSequence[index];
          if (nextSegment.Type == 5)
          {
            EdgeSegmentLine currentSegment = (EdgeSegmentLine) nextSegment;
            bool isSegmentVertical = segmentIsVertical(currentSegment);
            bool isSegmentHorizontal = segmentIsHorizontal(currentSegment);
            
            // process only valid segments
            if (isSegmentVertical != isSegmentHorizontal)
            {
              int delta = isSegmentVertical
                            ? System.Math.Abs(currentSegment.OutPoint.Y - currentSegment.InPoint.Y)
                            : System.Math.Abs(currentSegment.OutPoint.X - currentSegment.InPoint.X);
              
              // delete small segments
              if (delta <= POINTS_DELTA)
              {
                edgeBody.removeSegment(index);
                hasReplacements = true;
                break;
              }
              
              bool vertical = isSegmentVertical;
              if (previousLinearSegment != null && prevWasVertical == vertical)
              {
                // Two consecutive segments in the same direction are merged: the previous one is
                // stretched to the current in point and the current one is removed.
                previousLinearSegment.InPoint = currentSegment.InPoint;
                edgeBody.removeSegment(index);
                hasReplacements = true;
                break;
              }
              else
              {
                previousLinearSegment = currentSegment;
                prevWasVertical = vertical;
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Call this only after deleteStar has detached the dummies. It clears ids, constraints, body
    /// and parent so the next use starts clean.
    /// </summary>
    private void  clearDummies()
    {
      ourDummyVertex.getDescriptor().Id = null;
      ourDummyVertex.getDescriptor().Constraints.resetDefault();
      ourDummyVertex.setParent(null);
      
      ourDummyEdge.getDescriptor().Id = null;
      ConstraintSet constraintSet = ourDummyEdge.getDescriptor().Constraints;
      constraintSet.resetDefault();
      constraintSet.setConstraint(64, false);
      ourDummyEdge.Body.reset(null);
      ourDummyEdge.setParent(null);
    }
    
    /// <summary> Generate body for edge, that points to some edge end. </summary>
    /// <param name="edge">The calculated edge.
    /// </param>
    /// <returns> <code>true</code> if body was calculated.
    /// </returns>
    private bool  calculateOrthogonalBodyForHierarchicalEdge(Edge edge)
    {
      Vertex vertex = (Vertex) edge.getEnd();
      Graph parentGraph = vertex.ParentGraph;
      if (parentGraph == null)
      {
        return false;
      }
      
      // get incident hierarchical edges to edge target vertex
      IList edges = parentGraph.getIncidentEdges(vertex.Id);
      // The edge itself is among the incident edges, so at least two are needed.
      if (edges.Count <= 1)
      {
        return false;
      }
      
      // find the edge and calculation segment, which intersect with guide line
      // if edge's in point is situated at vertical line
      EdgeSegmentLine intersectSegment = null;
      int coreSegmentsCount = 0;
      
      // the edge with vertical segment includes 3 core segments
      
      // 1. First core segment.
      // 2. Second core segment. This segment includes all horizontal lines.
      // 3. End core segment.
      
      // the edge with horizontal segment includes 2 core segments
      // 1. First core segment.
      // 2. End core segment.
      for (int i = 0; i < edges.Count; i++)
      {
        Edge currentEdge = (Edge) edges[i];
        //  skip the necessary edge
        if (!currentEdge.Id.Equals(edge.Id))
        {
          SimpleEdgeBody currentEdgeBody = currentEdge.Body;
          if (currentEdge.getDescriptor().Constraints.getBoolConstraint(1) && vertex.Id.Equals(currentEdge.getEnd().Id))
          {
            intersectSegment = currentEdgeBody.LastCoreSegment;
            if (intersectSegment == null || !intersectSegment.Valid)
            {
              intersectSegment = null;
            }
            else if (!currentEdgeBody.endSegmentIsAttached(null))
            {
              intersectSegment = null;
            }
            else
            {
              coreSegmentsCount = currentEdgeBody.CoreSegmentsAmount;
              break;
            }
          }
        }
      }
      if (intersectSegment == null)
      {
        return false;
      }
      
      // quard line
      Point alignmentPoint = Point.Empty;
      // More than two core segments means the target line is vertical and its out point is the
      // guide. Otherwise the guide is the midpoint, for example (0,10) to (20,10) gives (10,10).
      if (coreSegmentsCount > 2)
      {
        // vertical segment
        alignmentPoint = intersectSegment.OutPoint;
      }
      else
      {
        // horizontal segment
        alignmentPoint = GraphicalUtil.centerTo(intersectSegment.OutPoint, intersectSegment.InPoint);
      }
      
      LineSegment mainStartSegment = new LineSegment();
      LineSegment auxStartSegment = new LineSegment();

      VertexDescriptor descriptor = ((Vertex) edge.getStart()).getDescriptor();
      mainStartSegment.setBounds(descriptor.X, descriptor.X + descriptor.Width);
      auxStartSegment.setBounds(descriptor.Y, descriptor.Y + descriptor.Height);
      
      LineSegment mainEndSegment = new LineSegment();
      LineSegment auxEndSegment = new LineSegment();
      
      VertexDescriptor endDescriptor = vertex.getDescriptor();
      mainEndSegment.setBounds(endDescriptor.X, endDescriptor.X + endDescriptor.Width);
      auxEndSegment.setBounds(endDescriptor.Y, endDescriptor.Y + endDescriptor.Height);
      
      // generate core segments
      IList points;
      // vertical or horizontal
      if (intersectSegment.Vertical)
      {
        points = fillSegmentsForHierarchicalEdge(alignmentPoint, true, mainStartSegment, auxStartSegment, mainEndSegment, auxEndSegment, edge);
      }
      else
      {
        points = fillSegmentsForHierarchicalEdge(alignmentPoint, false, auxStartSegment, mainStartSegment, auxEndSegment, mainEndSegment, edge);
      }
      
      points.Add(alignmentPoint);
      SimpleEdgeBody edgeBody = edge.Body;
      IEnumerator iterator = edgeBody.coreSegments().GetEnumerator();
      IList er = new ArrayList();
      // Existing core segment objects are reused in order and new ones are created only when they
      // run out. The last segment ends at the other edge's in point, so the two edges join there.
      for (int i = 0; i < points.Count; i++)
      {
        Point inPoint = (Point) points[i];
        Point outPoint = i < points.Count - 1
                              ? (Point) points[i + 1]
                              // last intersection it`s intersection with parent edge
                              : intersectSegment.InPoint;
        
        EdgeSegmentLine edgeSegment = null;
        if (iterator.MoveNext())
        {
          edgeSegment = (EdgeSegmentLine) iterator.Current;
        }
        else
        {
          edgeSegment = new EdgeSegmentLineImpl();
        }
        edgeSegment.OutPoint = inPoint;
        edgeSegment.InPoint = outPoint;
        er.Add(edgeSegment);
      }
      
      edgeBody.reset(er);
      return true;
    }
    
    /// <summary>Generate core segments into points. </summary>
    /// <param name="guidePoint">The intersection point of edge and main segment.
    /// </param>
    /// <param name="mainCoordinate">The point coordinate(default value is <code>true</code> matches x), which doesn`t equals to <code>guidePoint</code> point coordinate.
    /// </param>
    /// <param name="mainStartSegment">The segment along main coordinate to box on start point of edge.
    /// </param>
    /// <param name="auxStartSegment">The segment along additional coordinate to box on start point of edge.
    /// </param>
    /// <param name="mainEndSegment">The segment along main coordinate to box on end point of edge.
    /// </param>
    /// <param name="auxEndSegment">The segment along additional coordinate to box on end point of edge.
    /// </param>
    /// <param name="edge">The edge, for which a core segments are generated.
    /// </param>
    /// <returns> List of <code>Point</code> objects.
    /// </returns>
    private IList fillSegmentsForHierarchicalEdge(Point guidePoint, bool mainCoordinate, LineSegment mainStartSegment, LineSegment auxStartSegment, LineSegment mainEndSegment, LineSegment auxEndSegment, Edge edge)
    {
      Graph parentGraph = edge.ParentGraph;
      // intersection auxiliary coordinate of guide
      int auxGuideCoordinate = BoxInfo.getPointCoordinate(guidePoint, !mainCoordinate);
      // points, to which are generated by core segments
      IList points = new ArrayList();
      
      Vertex startVertex = (Vertex) edge.getStart();
      VertexDescriptor startDescriptor = startVertex.getDescriptor();
      
      Vertex dummyVertex = DummyVertex;
      EdgeImpl dummyEdge = DummyEdge;
      VertexDescriptor dummyDescriptor = dummyVertex.getDescriptor();
      
      // The guide lies within the start box's auxiliary range, so one default route to a point
      // dummy at the guide is enough.
      if (auxStartSegment.segmentContainsPoint(auxGuideCoordinate))
      {
        // 1 case edge doesn`t shift along auxiliary coordinate
        //--------------------
        //---*####+**---------
        //
        // '+' - guide point
        // '*' - original segment
        // '#' - result
        
        // the simples rout - one segment
        dummyDescriptor.setPosition(guidePoint);
        dummyDescriptor.setSize(0, 0);
        parentGraph.addDummyVertex(dummyVertex);
        // set dummy edge for generate segments
        appendEdge(dummyEdge, startVertex, dummyVertex, parentGraph, points, false);
      }
      else if (GraphicalUtil.sign(auxEndSegment.getDistance(auxGuideCoordinate)) * GraphicalUtil.sign(auxStartSegment.getDistance(auxGuideCoordinate)) > 0 && mainStartSegment.intersects(mainEndSegment))
      {
        // 2 case requires shift along auxiliary coordinate
        // ---------|______________
        // -------+-|***|__________
        // ------|--|***|__________
        // ______|__|***|----------
        // _____|___|***|----------
        // '+' - guide point
        // '*' - original segment
        // '#' - result

        LineSegment intersectSegment = LineSegment.getIntersectionTo(mainStartSegment, mainEndSegment, new LineSegment());
        double maxBoundsPoint = System.Math.Max(mainStartSegment.Max, mainEndSegment.Max);
        double minBoundsPoint = System.Math.Min(mainStartSegment.Min, mainEndSegment.Min);
        bool upDir = (intersectSegment.Min - minBoundsPoint) < (maxBoundsPoint - intersectSegment.Max);
        // Example: start [0,100], end [50,200]. The overlap is [50,100], length 50, capped to 42.
        // 50-0 < 200-100 gives upDir, so newPoint is 0-84 = -84 and the dummy box begins at -84-18
        // = -102.
        double newLength = System.Math.Min(intersectSegment.Length, 42);
        intersectSegment = null;
        
        // The detour is placed twice the capped overlap length beyond the outer bound.
        int newPoint = (int) (upDir ? minBoundsPoint - (newLength * 2) : maxBoundsPoint + (newLength * 2));
        
        // length of core segment along auxiliary coordinate
        int auxAdditionalLength = 18;
        
        // size of new box
        int auxSize = BoxInfo.getPointCoordinate(startDescriptor.Width, startDescriptor.Height, !mainCoordinate);
        // the left (high) coordinate of the vertexa auxiliary box
        int auxOriginalCoordinate = BoxInfo.getPointCoordinate(startDescriptor.X, startDescriptor.Y, !mainCoordinate);
        
        // the point of new core segment along main coordinate
        int mainSegCoordinate = newPoint - (upDir ? auxAdditionalLength : 0);
        dummyDescriptor.setPosition(BoxInfo.getPointCoordinate(mainSegCoordinate, auxOriginalCoordinate, mainCoordinate), BoxInfo.getPointCoordinate(mainSegCoordinate, auxOriginalCoordinate, !mainCoordinate));
        dummyDescriptor.setSize(BoxInfo.getPointCoordinate(auxAdditionalLength, auxSize, mainCoordinate), BoxInfo.getPointCoordinate(auxAdditionalLength, auxSize, !mainCoordinate));
        
        // variant with two core segments
        // the first segment
        // --------*
        // ---*--###
        // ---#
        // ---*
        parentGraph.addDummyVertex(dummyVertex);
        
        appendEdge(dummyEdge, startVertex, dummyVertex, parentGraph, points, true);
        
        Point coreSegmentPoint = Point.Empty;
        BoxInfo.setPointCoordinate(ref coreSegmentPoint, newPoint, mainCoordinate);
        BoxInfo.setPointCoordinate(ref coreSegmentPoint, auxGuideCoordinate, !mainCoordinate);
        points.Add(coreSegmentPoint);
      }
      else
      {
        // 3 case edge doesn`t intersects with target edge, but requires shift along aux.coordinate
        // length of core segment along auxiliary coordinate
        int auxAdditionalLength = 18;
        
        // size of new box
        int auxSize = BoxInfo.getPointCoordinate(startDescriptor.Width, startDescriptor.Height, mainCoordinate);
        // the left (high) coordinate of the vertexa auxiliary box
        int auxOriginalCoordinate = BoxInfo.getPointCoordinate(startDescriptor.X, startDescriptor.Y, mainCoordinate);
        
        // the point of new core segment along main coordinate
        int auxSegCoordinate = auxGuideCoordinate - (BoxInfo.getPointCoordinate(startDescriptor.X, startDescriptor.Y, !mainCoordinate) > auxGuideCoordinate?auxAdditionalLength:0);
        dummyDescriptor.setPosition(BoxInfo.getPointCoordinate(auxOriginalCoordinate, auxSegCoordinate, mainCoordinate), BoxInfo.getPointCoordinate(auxOriginalCoordinate, auxSegCoordinate, !mainCoordinate));
        dummyDescriptor.setSize(BoxInfo.getPointCoordinate(auxSize, auxAdditionalLength, mainCoordinate), BoxInfo.getPointCoordinate(auxSize, auxAdditionalLength, !mainCoordinate));
        // variant with two core segments
        // --------|
        // ---*----*
        parentGraph.addDummyVertex(dummyVertex);
        
        appendEdge(dummyEdge, startVertex, dummyVertex, parentGraph, points, true);
      }
      
      // Both dummies are detached and reset before the points are returned, so later callers can
      // reuse them.
      parentGraph.deleteStar(dummyVertex.Id, null);

      clearDummies();
      
      return points;
    }
    
    /// <summary>
    /// Collects the out point of every core segment of the dummy's default body. includeLast also
    /// adds the final in point, which closes the path at the dummy box.
    /// </summary>
    private void  appendEdge(EdgeImpl dummyEdge, Vertex start, Vertex dummyVertex, Graph parentGraph, IList points, bool includeLast)
    {
      dummyEdge.setStart(start);
      dummyEdge.setEnd(dummyVertex);
      parentGraph.addDummyEdge(dummyEdge);

      dummyEdge.calculateDefaultBody();
      
      IEnumerator iterator = dummyEdge.Body.coreSegments().GetEnumerator();
      EdgeSegmentLine segment = null;
      while (iterator.MoveNext())
      {
        segment = (EdgeSegmentLine) iterator.Current;
        points.Add(segment.OutPoint);
      }
      if (includeLast && segment != null)
      {
        points.Add(segment.InPoint);
      }
    }
    
    /// <summary> Shift the attach point at side of vertex.
    /// 
    /// </summary>
    /// <param name="vertex">The vertex.
    /// </param>
    /// <param name="vertexBounds">Target rectangle bounds.
    /// </param>
    /// <param name="guideCoordinate">The coordinate, near from which an attach point should be situated.
    /// </param>
    /// <param name="sideNo">The vertex side, through which, an edge is connected to the vertex.
    /// </param>
    /// <param name="requiredDistance">The distance to necessary attach point.
    /// </param>
    /// <param name="direction">offset positive direction
    /// </param>
    /// <returns> <code>new attach point</code>.
    /// </returns>
    public static Point getNextFreeAttachPoint(Vertex vertex, Rectangle vertexBounds, int guideCoordinate, sbyte sideNo, int requiredDistance, bool direction)
    {
      // An empty rectangle means the vertex's own bounds are used.
      Rectangle targetBounds = !vertexBounds.IsEmpty?vertexBounds:vertex.getBoundsTo(Rectangle.Empty);
      LineSegment sideSegment = BoxInfo.getSideLineTo(targetBounds, sideNo, new LineSegment());
      // getAllSideAttaches leaves the first slot and the last two slots free. They are filled here
      // with the side ends and the guide so the search is bounded by the side.
      int[] sideAttaches = getAllSideAttaches(vertex, targetBounds, sideNo);
      sideAttaches[0] = (int) sideSegment.Min;
      sideAttaches[sideAttaches.Length - 1] = (int) sideSegment.Max;
      sideAttaches[sideAttaches.Length - 2] = guideCoordinate;
      LayoutAccess.UtilManager.Sorter.sort(sideAttaches);
      
      // Integer division: a required distance of 5 gives an offset of 2. The offset is never below
      // 1.
      double avgDistance = System.Math.Max(1, requiredDistance / 2);
      if (direction)
      {
        int prevCoord = guideCoordinate;
        // Example: sorted coordinates [0,20,30,40,100], guide 30, required distance 10. 0 and 20
        // are below the guide and only become prevCoord. At 30 the gap 30-20 is not below 10, so
        // the result is the point at 25.
        for (int i = 0; i < sideAttaches.Length; i++)
        {
          int sideAttachCoord = sideAttaches[i];
          if (sideAttachCoord < guideCoordinate)
          {
            prevCoord = sideAttachCoord;
            continue;
          }
          if (sideAttachCoord - prevCoord < requiredDistance)
          {
            prevCoord = sideAttachCoord;
            continue;
          }
          return BoxInfo.getPointOnSide(targetBounds, sideNo, (int) (prevCoord + avgDistance));
        }
        // No large enough gap was found. The result is placed past the last coordinate but clamped
        // to the side's end.
        return BoxInfo.getPointOnSide(targetBounds, sideNo, (int) System.Math.Min(prevCoord + avgDistance, sideSegment.Max));
      }
      else
      {
        int prevCoord = guideCoordinate;
        for (int i = sideAttaches.Length - 1; i >= 0; i--)
        {
          int sideAttachCoord = sideAttaches[i];
          if (sideAttachCoord >= guideCoordinate)
          {
            prevCoord = sideAttachCoord;
            continue;
          }
          if (prevCoord - sideAttachCoord < requiredDistance)
          {
            prevCoord = sideAttachCoord;
            continue;
          }
          return BoxInfo.getPointOnSide(targetBounds, sideNo, (int) (prevCoord - avgDistance));
        }
        // Mirror of the forward search, clamped to the side's start.
        return BoxInfo.getPointOnSide(targetBounds, sideNo, (int) System.Math.Max(prevCoord - avgDistance, sideSegment.Min));
      }
    }

    /// <summary> Retrieves all coordinates of edge attaches.
    /// 
    /// </summary>
    /// <param name="vertex">The box.
    /// </param>
    /// <param name="bounds">The bounds.
    /// </param>
    /// <param name="sideNo">Number of side.
    /// </param>
    /// <returns> The array contains attach coordinates.
    /// </returns>
    private static int[] getAllSideAttaches(Vertex vertex, Rectangle bounds, sbyte sideNo)
    {
      GraphElementId uid = vertex.Id;
      IList incidentEdges = vertex.ParentGraph.getIncidentEdges(uid);
      System.Collections.ArrayList sideAttaches = new System.Collections.ArrayList();
      
      int DELTA = 2;
      ArrayList attaches = new ArrayList();
      for (int i = 0; i < incidentEdges.Count; i++)
      {
        Edge edge = (Edge) incidentEdges[i];
        attaches.Clear();
        SimpleEdgeBody eb = edge.Body;
        if (eb != null)
        {
          // A loop edge both starts and ends at the vertex, so both of its attaches are checked.
          if (edge.startsWith(uid))
          {
            attaches.Add(eb.StartAttach);
          }
          if (edge.endsWith(uid))
          {
            attaches.Add(eb.EndAttach);
          }
        }
        
        if (attaches.Count != 0)
        {
          for (int j = 0; j < attaches.Count; j++)
          {
            Point attach = (Point) attaches[j];
            if (!attach.IsEmpty)
            {
              if (BoxInfo.pointBelongToSide(bounds, sideNo, attach, DELTA))
              {
                sideAttaches.Add(attach);
              }
              else
              {
                int dist = calculateDistance(bounds, sideNo, attach);
                // An attach that is not on the side still counts if it lies closer than 10 to that
                // side's line.
                if (dist < DELTA * 5)
                {
                  sideAttaches.Add(attach);
                }
              }
            }
          }
        }
      }

      bool isVertical = BoxInfo.getSideVariableCoordinate(sideNo);
      int[] sideAttachesCoords = new int[sideAttaches.Count + 3];
      for (int k = 0; k < sideAttaches.Count; k++)
      {
        Point pt = (Point)sideAttaches[k];
        // The coordinate taken is the one that varies along the side, as reported by
        // getSideVariableCoordinate.
        sideAttachesCoords[k + 1] = isVertical ? pt.X : pt.Y;
      }
      return sideAttachesCoords;
    }
    
    /// <summary> Calculates the distance between specified point and rect side.
    /// 
    /// </summary>
    /// <param name="rect">The rect.
    /// </param>
    /// <param name="side">The side of rectangle.
    /// </param>
    /// <param name="point">The point.
    /// </param>
    /// <returns> the distance.
    /// </returns>
    private static int calculateDistance(Rectangle rect, sbyte side, Point point)
    {
      switch (side)
      {
        case BoxInfo.LEFT_SIDE: 
          return System.Math.Abs(rect.X - point.X);
        
        case BoxInfo.TOP_SIDE: 
          return System.Math.Abs(rect.Y - point.Y);
        
        case BoxInfo.RIGHT_SIDE: 
          return System.Math.Abs((rect.X + rect.Width) - point.X);
        
        case BoxInfo.BOTTOM_SIDE: 
          return System.Math.Abs((rect.Y + rect.Height) - point.Y);
        
        // For any other side number the distance is 0, so the attach counts as near.
        default: 
          return 0;
        
      }
    }
    
    /// <summary>Returns the information about edge representation. </summary>
    /// <returns> the string with edge representation name.
    /// </returns>
    public override System.String ToString()
    {
      return "Orthogonal";
    }
  }
}
