namespace com.tormera.modules.impl.nlayout.alg.orthogonal
{
	
	using Pair = Lattice.Pair;
    /// <summary>
	/// Class for information about edges in terms of lattice layout.
	/// Contains two sides - for start and end of egde,
	/// and a bend (if exists) - it defines the shape of edge in horizontal or
	/// vertical segments.
	/// </summary>
	public class OrthogonalEdgeInfo:Pair
	{
		/// <summary>
		/// True if the edge is straight; the bend is dropped in that case. 
		/// </summary>
		/// <value> The straight.</value>
		/// <returns> true if start and end share a row or a colomn. </returns>
		virtual public bool Straight
		{
			get
			{
				// Reading this property has a side effect: when start and end share a row or a
				// colomn it calls becomeStraight, which clears Row and Colomn of this pair, so any
				// bend set before is lost.
				if (myStartInfo.Row.Equals(myEndInfo.Row) || myStartInfo.Colomn.Equals(myEndInfo.Colomn))
				{
					becomeStraight();
					return true;
				}
				else
					return false;
			}
			
		}
		/// <summary>
		/// True if the edge is vertical; the bend is dropped in that case. 
		/// </summary>
		/// <value> The vertical.</value>
		/// <returns> true if start and end share a colomn. </returns>
		virtual public bool Vertical
		{
			get
			{
				// Like Straight, a true result clears the bend; reading Vertical on a bent edge
				// whose ends later came into one colomn drops its bend.
				if (myStartInfo.Colomn.Equals(myEndInfo.Colomn))
				{
					becomeStraight();
					return true;
				}
				else
					return false;
			}
			
		}
		/// <summary>
		/// True if the edge is horizontal; the bend is dropped in that case. 
		/// </summary>
		/// <value> The horizontal.</value>
		/// <returns> true if start and end share a row. </returns>
		virtual public bool Horizontal
		{
			get
			{
				// A true result clears the bend through becomeStraight, so reading this property
				// is not free of side effects.
				if (myStartInfo.Row.Equals(myEndInfo.Row))
				{
					becomeStraight();
					return true;
				}
				else
					return false;
			}
			
		}
        /// <summary> Sets the start vertex info.
        /// </summary>
        virtual public OrthogonalVertexInfo StartVertex
		{
			set
			{
				myStartInfo = value;
			}
			
		}
        /// <summary> Sets the end vertex info.
        /// </summary>
        virtual public OrthogonalVertexInfo EndVertex
		{
			set
			{
				myEndInfo = value;
			}
			
		}
		
		
		//path properties
		private OrthogonalVertexInfo myStartInfo = null, myEndInfo = null;
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public OrthogonalEdgeInfo()
            : base(null,null)
		{
		}
		
		/// <summary>
		/// Creates the physical segments of an edge from its logical representation - row, colomn, lines.
		/// </summary>
		/// <param name="edge">edge, information about which used.
		/// </param>
		virtual public void  createBody(com.tormera.modules.nlayout.graph.Edge edge)
		{
            // Segments are collected first and handed to Body.reset in one call, so the body is
            // replaced as a whole rather than edited in place.
            System.Collections.ArrayList segments = new System.Collections.ArrayList();
			com.tormera.modules.nlayout.graph.GraphElementFactory factory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            // Reading Straight here may clear Row and Colomn; the bent branch below reads myColomn
            // and myRow, which are only set when the ends differ in both row and colomn.
            if (!Straight)
            {
                // The bend sits at the crossing of the bend colomn's position and the bend row's
                // position, in drawing coordinates rather than lattice numbers.
                int colX = myColomn.Position;
                int rowY = myRow.Position;
                System.Drawing.Point interPoint = new System.Drawing.Point(colX, rowY);
                
                System.Drawing.Rectangle startBox = edge.getStart().getBoundsTo(System.Drawing.Rectangle.Empty);
                System.Drawing.Rectangle endBox = edge.getEnd().getBoundsTo(System.Drawing.Rectangle.Empty);

                // The flag is true when the bend colomn falls inside the box's horizontal span, so
                // the segment leaves the box through its top or bottom; otherwise it leaves
                // through a side.
                System.Drawing.Point attachPointStart = getAttachToBox(startBox, interPoint, com.tormera.modules.nlayout.geometry.LineSegment.segmentContainsPoint(startBox.X, startBox.X + startBox.Width, colX));
                System.Drawing.Point attachPointEnd = getAttachToBox(endBox, interPoint, com.tormera.modules.nlayout.geometry.LineSegment.segmentContainsPoint(endBox.X, endBox.X + endBox.Width, colX));
                segments.Add(factory.createEdgeSegmentLine(attachPointStart, interPoint));
                segments.Add(factory.createEdgeSegmentLine(interPoint, attachPointEnd));
                // Body.reset runs before the empty checks so updateStart and updateEnd act on the
                // new two-segment body.
                edge.Body.reset(segments);
                // An empty attach point means no intersection with the box was found; updateStart
                // then recomputes the start of the edge.
                if (attachPointStart.IsEmpty)
                {
                    edge.updateStart();                     
                }
                if (attachPointEnd.IsEmpty)
                {
                    edge.updateEnd();
                }
            }
            else
            {
                // A straight edge gets the body's default shape with no lattice bend.
                edge.Body.calculateDefaultBody();
            }
		}
        /// <summary>
        /// Gets the points to which an edge segment can be attached to the vertex box
        /// </summary>
        /// <param name="box">start or end box
        /// </param>
        /// <param name="guide">the point which gives the segment direction.
        /// </param>
        private System.Drawing.Point getAttachToBox(System.Drawing.Rectangle box, System.Drawing.Point guide, bool isVertical)
        {
            // The second point keeps the guide's X for a vertical line or its Y for a horizontal
            // one, so the line through the two points is axis-parallel through the guide.
            System.Drawing.Point direction = isVertical ? new System.Drawing.Point(guide.X, 0) : new System.Drawing.Point(0, guide.Y);

            com.tormera.modules.nlayout.geometry.PlaneLine crossLine = new com.tormera.modules.nlayout.geometry.PlaneLine();
            crossLine.setGeneratrixPoints(guide, direction);
            System.Collections.ArrayList intersections = new System.Collections.ArrayList();
            crossLine.getIntersectionsWithRect(box, intersections);
            // Starting from Int32.MaxValue makes the first intersection always win; with no
            // intersections the result stays Point.Empty.
            int minDistance = System.Int32.MaxValue;
            System.Drawing.Point nearestPoint = System.Drawing.Point.Empty;
            for (int i = 0; i < intersections.Count; i++)
            {
                System.Drawing.Point intersection = (System.Drawing.Point)intersections[i];
                // The distance is truncated to int, so two intersections closer than one unit
                // apart compare equal and the first one found is kept.
                int distance = (int)com.tormera.modules.nlayout.geometry.GraphicalUtil.distance(intersection, guide);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestPoint = intersection;
                }
            }
            return nearestPoint;
        }
		
		/// <summary>
		/// Gets the string representation of this object for debug purposes
		/// </summary>
		/// <returns> representation of this object
		/// </returns>
		public override System.String ToString()
		{
			return base.ToString();
		}
		
		/// <summary>
		/// drops the bend of this edge, making it straight
		/// </summary>
		virtual public void  becomeStraight()
		{
			Colomn = null;
			Row = null;
		}
		
		/// <summary>
		/// if a path of this edge deals with the point
		/// </summary>
		/// <param name="rowNo"> row number 
		/// </param>
		/// <param name="colomnNo"> colomn number
		/// </param>
		virtual public bool bodyDealsWithPoint(int rowNo, int colomnNo)
		{
			// This call also clears the bend when the ends share a row or colomn.
			if (Straight)
			{
                // For a straight edge, differing rows mean the edge runs along the end's colomn;
                // otherwise it runs along the shared row.
                if (myStartInfo.Row.No != myEndInfo.Row.No)
                {
                    return segmentDalsWithPoint(myStartInfo.Row.No, myEndInfo.Row.No, rowNo, myEndInfo.Colomn.No, colomnNo);
                }
                else
                {
                    return segmentDalsWithPoint(myStartInfo.Colomn.No, myEndInfo.Colomn.No, colomnNo, myEndInfo.Row.No, rowNo);
                }
			}
            else
            {
                // A bent edge is tested as two segments, one from the start to the bend and one
                // from the bend to the end, each checked along its own axis.
                if (myStartInfo.Row.No != Row.No)
                {
                    return (segmentDalsWithPoint(myStartInfo.Row.No, Row.No, rowNo, Colomn.No, colomnNo)) ||
                        (segmentDalsWithPoint(Colomn.No, myEndInfo.Colomn.No, colomnNo, Row.No, rowNo));
                }
                else
                {
                    return (segmentDalsWithPoint(myStartInfo.Colomn.No, Colomn.No, colomnNo, Row.No, rowNo)) ||
                        (segmentDalsWithPoint(Row.No, myEndInfo.Row.No, rowNo, Colomn.No, colomnNo));
                }
            }
		}
		
		/// <summary>
		/// </summary>
		/// <param name="min"> min of one value diapasone
		/// </param>
		/// <param name="max"> max of one value diapasone
		/// </param>
		/// <param name="toCheck"> value to check occurience in the diapasone
		/// </param>
		/// <param name="balance"> other value
		/// </param>
		/// <param name="balanceToCheck"> other value compared to check
		/// </param>
        private bool segmentDalsWithPoint(int min, int max, int toCheck, int balance, int balanceToCheck)
		{
			// The range is normalised so callers may pass the two ends in either order, e.g. (5,
			// 2) is treated as 2..5.
			if (min > max)
			{
				int tmp = min; min = max; max = tmp;
			}
            return (min <= toCheck) && (toCheck <= max) && (balance == balanceToCheck);
		}
		
		/// <summary>
		/// calculates the lattice bend for this edge
		/// </summary>
		virtual public void  calculateBend()
		{
            if ((myStartInfo != null) && (myEndInfo != null))
            {
                // Ends sharing a row or a colomn need no bend, so both lattice elements are
                // cleared.
                if ((myEndInfo.Row.No == myStartInfo.Row.No) ||
                    (myEndInfo.Colomn.No == myStartInfo.Colomn.No))
                {
                    Row = null;
                    Colomn = null;
                }
                else
                {
                    // The bend takes the end's row and the start's colomn, so the edge first runs
                    // along the start colomn, then along the end row.
                    Row = myEndInfo.Row;
                    Colomn = myStartInfo.Colomn;
                }
            }
		}
		
		/// <summary>
		/// gets a point outside all boxes as bend for this edge
		/// </summary>
		/// <param name="searchFromStart"> if the bend to be specified from the start vertex point
		/// </param>
		/// <param name="condition"> additional condition for the point
		/// </param>
		/// <param name="oprimizer"> optimizor witch specifies if the lattice point is busy
		/// </param>
		/// <returns> the default bend point for the layout space
		/// </returns>
		virtual public System.Drawing.Point getGoodPoint(bool searchFromStart, ClearHead.GridElementCondition condition, ClearHead oprimizer)
		{
			// Swapping the ends lets the same search run outward from either vertex;
			// searchFromStart picks which one.
			Pair VertexStart = searchFromStart?(Pair) myStartInfo:(Pair) myEndInfo;
			Pair VertexEnd = searchFromStart?(Pair) myEndInfo:(Pair) myStartInfo;
			
			if (Straight)
			{
				return getGoodPointOnSegment(VertexStart, VertexEnd, condition, oprimizer);
			}
			
			//try to get a point on the first segment
			System.Drawing.Point result = getGoodPointOnSegment(VertexStart, this, condition, oprimizer);
		    // An empty point means the first segment had no usable lattice point, so the second
		    // segment is tried.
		    if (result.IsEmpty)
			{
				//try to get a point on the second segment
				result = getGoodPointOnSegment(this, VertexEnd, condition, oprimizer);
			}
			return result;
		}
		
		/// <summary>
		/// gets a point outside all boxes as bend for a particular edge segment
		/// </summary>
		/// <param name="start"> start of the segment
		/// </param>
		/// <param name="end"> end of the segment
		/// </param>
		/// <param name="condition"> additional condition for the point
		/// </param>
		/// <param name="oprimizer"> optimizor witch specifies if the lattice point is busy
		/// </param>
		/// <returns> the default bend point for the layout space
		/// </returns>
		virtual public System.Drawing.Point getGoodPointOnSegment(Pair start, Pair end, ClearHead.GridElementCondition condition, ClearHead oprimizer)
		{
            // Sharing a row is taken to mean the segment varies along the other lattice axis;
            // getLatticeElement picks the element by this flag.
            bool isVertical = start.Row.Equals(end.Row);
            int startInt = start.getLatticeElement(!isVertical).No;
            int endInt = end.getLatticeElement(!isVertical).No;
            int constInt = end.getLatticeElement(isVertical).No;

			// If the fixed line of the segment fails the condition, no point on the segment can be
			// used.
			if (!condition.checkGridElement(constInt, isVertical))
				return System.Drawing.Point.Empty;
			
			bool direction = (startInt < endInt);
			// The loop skips the start element and includes the end element, stepping up or down
			// toward it; e.g. start 5 and end 2 checks 4, 3, 2.
			for (int i = startInt + ((direction) ? 1:-1);(direction) ?i <= endInt:i >= endInt; i += (direction) ? 1 : -1)
			{
				if (!condition.checkGridElement(i, !isVertical))
					continue;
				
				int x = isVertical?constInt:i;
				int y = isVertical?i:constInt;
				
				// Points already taken by another element are skipped; the edge itself is passed
				// so its own use is not counted.
				if (oprimizer.latticePointIsBusy(x, y, this))
					continue;
				
				//this point is good
				return new System.Drawing.Point(x, y);
			}
			return System.Drawing.Point.Empty;
		}
		
		/// <summary>
		/// replaces the bend point of this edge with the nearest possible.
		/// </summary>
		/// <param name="incidentVertexInfo"> information about the incident vertex
		/// </param>
		/// <param name="incidentVertex"> the view of the incident vertex
		/// </param>
		/// <param name="edge"> edge to update path for
		/// </param>
		virtual public void  verifyNearestBend(OrthogonalVertexInfo incidentVertexInfo, com.tormera.modules.nlayout.graph.Vertex incidentVertex, com.tormera.modules.nlayout.graph.Edge edge)
		{
            com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine firstSegment = (com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine) edge.Body.getSegmentWithNo(0);
            com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine secondSegment = (com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine) edge.Body.getSegmentWithNo(1);

            // If the bend row equals the incident vertex's row, both bend ends are moved to the
            // vertex's descriptor Y and the core segment is joined at the descriptor point.
            if (myRow.Equals(incidentVertexInfo.Row))
            {
                firstSegment.InPoint = new System.Drawing.Point(firstSegment.InPoint.X, incidentVertex.getDescriptor().Y);
                secondSegment.OutPoint = new System.Drawing.Point(secondSegment.OutPoint.X, incidentVertex.getDescriptor().Y);
                System.Drawing.Point connectionInner = new System.Drawing.Point(incidentVertex.getDescriptor().X, incidentVertex.getDescriptor().Y);
                if (myStartInfo.Equals(incidentVertexInfo))
                {
                    edge.Body.FirstCoreSegment.OutPoint = connectionInner;
                }
                else
                {
                    edge.Body.LastCoreSegment.InPoint = connectionInner;
                }
            }
            else if (myColomn.Equals(incidentVertexInfo.Colomn))
            {
                firstSegment.InPoint = new System.Drawing.Point(incidentVertex.getDescriptor().X, firstSegment.InPoint.Y);
                // Only here is a missing second segment tolerated.
                if ((secondSegment != null))
                {
                    secondSegment.OutPoint = new System.Drawing.Point(incidentVertex.getDescriptor().X, secondSegment.OutPoint.Y);
                }
                System.Drawing.Point connectionInner = new System.Drawing.Point(incidentVertex.getDescriptor().X, incidentVertex.getDescriptor().Y);
                if (myStartInfo.Equals(incidentVertexInfo))
                {
                    edge.Body.FirstCoreSegment.OutPoint = connectionInner;
                }
                else
                {
                    edge.Body.LastCoreSegment.InPoint = connectionInner;
                }
            }
            else
            {
                // The new connection runs horizontally when the segment touching the incident
                // vertex is horizontal; that decides which coordinate comes from the vertex.
                bool isHorizontal = (myStartInfo.Equals(incidentVertexInfo) && firstSegment.Horizontal) || (myEndInfo.Equals(incidentVertexInfo) && secondSegment.Horizontal);
                System.Drawing.Point connectionInner = System.Drawing.Point.Empty;
                if (isHorizontal)
                {
                    System.Drawing.Point bottomCorrection = firstSegment.InPoint;
                    connectionInner = new System.Drawing.Point(bottomCorrection.X, incidentVertex.getDescriptor().Y);
                }
                else
                {
                    connectionInner = new System.Drawing.Point(incidentVertex.getDescriptor().X, firstSegment.InPoint.Y);
                }
                com.tormera.modules.nlayout.graph.GraphElementFactory factory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.GraphElementFactory;
                // For the start vertex the extra segment is inserted at index 0; for the end
                // vertex it is appended, keeping the body ordered from start to end.
                if (myStartInfo.Equals(incidentVertexInfo))
                {
                    firstSegment.OutPoint = connectionInner;
                    com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine verticalSegment = factory.createEdgeSegmentLine(new System.Drawing.Point(incidentVertex.getDescriptor().X, incidentVertex.getDescriptor().Y), connectionInner);
                    edge.Body.addSegment(0, verticalSegment);
                }
                else
                {
                    secondSegment.InPoint = connectionInner;
                    com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine verticalSegment = factory.createEdgeSegmentLine(connectionInner, new System.Drawing.Point(incidentVertex.getDescriptor().X, incidentVertex.getDescriptor().Y));
                    edge.Body.addSegment(verticalSegment);
                }
            }
		}
	}
}
