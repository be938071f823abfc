/*
 * Positions child vertices relative to their parent vertex: vertex labels, ordinary children and
 * side-affixed children, which sit on one of the parent's four sides. For a side-affixed vertex,
 * positionSideAffixedVertex reads its constraints (side number, side alignment, predefined flag).
 * It collects the shapes of attached side-affixed siblings as obstacles. It then steps a guide
 * point along the parent's sides until the vertex, placed by placeRect, overlaps none of them.
 * repositionSideAffixedVerticesAccordingToIncEdges and stretchSideAffixedVertices reuse the same
 * placement and attachment tests after edges change or the parent is resized. The only shared
 * state is the lazily created singleton instance.
 */
namespace com.tormera.modules.impl.nlayout.graph
{
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using GraphUtil = com.tormera.modules.nlayout.graph.GraphUtil;
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	using ConstraintSetConstants = com.tormera.modules.nlayout.util.ConstraintSetConstants;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using VertexDescriptor = com.tormera.modules.nlayout.graph.VertexDescriptor;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	using PlaneSegment = com.tormera.modules.nlayout.geometry.PlaneSegment;
	using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
	using EdgesUtil = com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil;
	using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
	using ObjectPrinter = com.tormera.modules.impl.nlayout.util.ObjectPrinter;
	using PlaneSegmentStepper = com.tormera.modules.impl.nlayout.util.PlaneSegmentStepper;
	
	/// <summary>
	/// Stateless helper reached through getVertexUtil, so every caller shares one instance.
	/// </summary>
	public class VertexUtil
	{
		/// <summary>
		/// Created on the first getVertexUtil call and kept for the rest of the run.
		/// </summary>
		private static VertexUtil ourVertexUtil;
		
		private VertexUtil()
		{
		}
		
		/// <summary>
		/// Creates the instance on first use and returns the same one on every later call.
		/// </summary>
		public static VertexUtil getVertexUtil()
		{
			if (ourVertexUtil == null)
			{
				ourVertexUtil = new VertexUtil();
			}
			return ourVertexUtil;
		}
		
		/// <summary>
		/// A null descriptor counts as not side-affixed; otherwise the SIDEAFFIXED boolean
		/// constraint decides.
		/// </summary>
		public virtual bool isSideAffixed(VertexDescriptor vertexDescriptor)
		{
			if (vertexDescriptor == null)
			{
				return false;
			}
			
			return vertexDescriptor.Constraints.getBoolConstraint(ConstraintSetConstants.SIDEAFFIXED);
		}
		
		/// <summary>
		/// Predefined applies only to side-affixed vertices: both SIDEAFFIXED and PREDEFINED must
		/// be set, so a PREDEFINED flag alone yields false.
		/// </summary>
		public virtual bool isPredefined(VertexDescriptor vertexDescriptor)
		{
			if (vertexDescriptor == null)
			{
				return false;
			}
			
			
			ConstraintSet constraintSet = vertexDescriptor.Constraints;
			return constraintSet.getBoolConstraint(ConstraintSetConstants.SIDEAFFIXED) && constraintSet.getBoolConstraint(ConstraintSetConstants.PREDEFINED);
		}
		
		/// <summary>
		/// A vertex label is a vertex with the VERTEX_LABEL flag that is not side-affixed; a
		/// side-affixed vertex is never treated as a label here.
		/// </summary>
		public virtual bool isVertexLabel(VertexDescriptor vertexDescriptor)
		{
			if (vertexDescriptor == null)
			{
				return false;
			}
			
			ConstraintSet constraintSet = vertexDescriptor.Constraints;
			return !constraintSet.getBoolConstraint(ConstraintSetConstants.SIDEAFFIXED) && constraintSet.getBoolConstraint(ConstraintSetConstants.VERTEX_LABEL);
		}
		
		/// <summary>
		/// Centres the label horizontally under its parent with a 10-unit gap below the parent's
		/// bottom edge; a null label or a label with no parent is left where it is.
		/// </summary>
		public virtual void  positionVertexLabel(Vertex vertexLabel)
		{
			if (vertexLabel == null)
				return ;
			Vertex parent = vertexLabel.getParent();
			if (parent == null)
				return ;
			
			VertexDescriptor parentDescriptor = parent.getDescriptor();
			VertexDescriptor childDescriptor = vertexLabel.getDescriptor();
			// Example: parent X 100 and Width 80, label Width 40, gives x1 = 100 + 40 - 20 = 120,
			// so the label's centre lines up with the parent's centre at 140.
			int x1 = parentDescriptor.X + parentDescriptor.Width / 2 - childDescriptor.Width / 2;
			int y1 = parentDescriptor.Y + parentDescriptor.Height + 10;
			// The vertex is moved by the delta between target and current position, not assigned a
			// position directly.
			vertexLabel.applyParallelTranslation(x1 - childDescriptor.X, y1 - childDescriptor.Y);
		}
		
		/// <summary>
		/// Labels and side-affixed children are sent to their own placement; any other child is put
		/// at a fixed 10,10 offset from its parent's top-left corner.
		/// </summary>
		public virtual void  positionChild(Vertex child, GraphSubset update)
		{
			if (isVertexLabel(child.getDescriptor()))
			{
				positionVertexLabel(child);
				return ;
			}
			if (isSideAffixed(child.getDescriptor()))
			{
				// A null graph makes positionSideAffixedVertex fall back to the child's own
				// ParentGraph, and false means only the vertex's own shape is tested for overlap,
				// not its subtree.
				positionSideAffixedVertex(child, null, false, update);
				return ;
			}
			Vertex parent = child.getParent();
			int h = 10;
			int v = 10;
			int x0 = 0, y0 = 0;
			// A parent that is the graph itself gives origin 0,0, so a top-level child goes to
			// 10,10.
			if (!(parent is Graph))
			{
				x0 = parent.getDescriptor().X;
				y0 = parent.getDescriptor().Y;
			}
			int x1 = x0 + h;
			int y1 = y0 + v;
			child.applyParallelTranslation(x1 - child.getDescriptor().X, y1 - child.getDescriptor().Y);
		}


		/// <summary>
		/// Resolves which graph to use: a null vertex gives null, which callers treat as a signal
		/// to stop, and a null graph falls back to the vertex's own ParentGraph.
		/// </summary>
		private Graph validateInData(Vertex vertex, Graph parentGraph)
		{
			if (vertex == null)
			{
				return null;
			}
			
			if (parentGraph == null)
				parentGraph = vertex.ParentGraph;
			return parentGraph;
		}
		
		/// <summary>
		/// Does nothing for vertices that are not side-affixed, that have no parent, or whose
		/// parent is the graph itself. Predefined vertices are placed straight from their
		/// constraints. Any other vertex is searched for a free spot along the parent's outline,
		/// and the vertex is moved together with its successors.
		/// </summary>
		public virtual void  positionSideAffixedVertex(Vertex saVertex, Graph parentGraph, bool includeInterior, GraphSubset update)
		{
			if (!isSideAffixed(saVertex.getDescriptor()))
				return ;
			
			parentGraph = validateInData(saVertex, parentGraph);
			if (parentGraph == null)
				return ;
			Vertex parent = saVertex.getParent();
			// A parent whose Id equals the graph's Id is the graph root, which has no sides to
			// attach to.
			if (parent == null || parent.Id.Equals(parentGraph.Id))
				return ;
			
			if (isPredefined(saVertex.getDescriptor()))
			{
				positionPredefinedSideAffixedVertex(saVertex, parent);
				return ;
			}
			
			// The buffer collects trace lines throughout; the finally block flushes it even on the
			// early return below.
			System.Text.StringBuilder methodCallBuffer = LoggingCenter.createBuffer(LoggingCenter.ConstraintedVertexPositioningLogger, 0);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "position side-affixed vertex", methodCallBuffer);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, methodCallBuffer);
			LoggingCenter.appendToBuffer("[in]--> sa-vertex = ", saVertex, methodCallBuffer);
			LoggingCenter.appendToBuffer("[in]--> parent vertex = ", parent, methodCallBuffer);
			LoggingCenter.appendToBuffer("[in]--> includeInterior = " + includeInterior, methodCallBuffer);
			
			GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
			try
			{
				ConstraintSet saConstraints = saVertex.getDescriptor().Constraints;
				// SIDEALIGN says how far the vertex crosses the side line: 0.5 puts the side line
				// through the vertex's middle, as traced in placeRect.
				double rSidealign = saConstraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN);
				
				System.Drawing.Rectangle parentShape = parent.getBoundsTo(System.Drawing.Rectangle.Empty);
				System.Drawing.Rectangle oldShape = saVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
				
				// Interior is considered only when the vertex actually has children, so that
				// cumulative then covers the vertex plus all of them.
				includeInterior = includeInterior && parentGraph.getChildren(saVertex.Id).Count != 0;
				System.Drawing.Rectangle cumulative = new System.Drawing.Rectangle(System.Drawing.Point.Empty, System.Drawing.Size.Empty);
				if (includeInterior)
				{
					cumulative = graphUtil.calculateCumulativeBounds(parentGraph.getChildren(saVertex.Id), cumulative);
					SupportClass.RectangleSupport.AddRectangleToRectangle(ref cumulative, oldShape);
				}
				
				// prepare shapesToAvoid
				System.Collections.IList shapes = new System.Collections.ArrayList();
				// Obstacles are the parent's other side-affixed children that are currently
				// attached, each widened by its own children's bounds; unattached siblings are not
				// counted.
				System.Collections.IList brothers = parentGraph.getChildren(parent.Id);
				bool intersectingWithBrothers = false;
				
				System.Drawing.Rectangle childSubtreeShape = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(0, 0));
				for (int i = 0; i < brothers.Count; i++)
				{
					Vertex curSibling = (Vertex) brothers[i];
					// Skips the vertex itself, non-side-affixed siblings and siblings not sitting
					// exactly on a side.
					if (!isSideAffixed(curSibling.getDescriptor()) || curSibling.Id.Equals(saVertex.Id) || !(isAttached(curSibling)))
					{
						continue;
					}
					
					System.Drawing.Rectangle siblingShape = curSibling.getBoundsTo(System.Drawing.Rectangle.Empty);
					System.Collections.IList curSiblingChildren = parentGraph.getChildren(curSibling.Id);
					
					//:: calculate childSubtreeShape; if such doesn't exits, it'll remain empty
					if (curSiblingChildren.Count != 0)
					{
						// childSubtreeShape is declared outside the loop and passed back into
						// calculateCumulativeBounds for each sibling that has children.
						childSubtreeShape = graphUtil.calculateCumulativeBounds(curSiblingChildren, childSubtreeShape);
						SupportClass.RectangleSupport.AddRectangleToRectangle(ref siblingShape, childSubtreeShape);
					}
					
					shapes.Add(siblingShape);
					// Overlap is tested with the whole subtree bounds when interior is included,
					// otherwise with the vertex's bare shape.
					intersectingWithBrothers = intersectingWithBrothers || (includeInterior ? cumulative : oldShape).IntersectsWith(siblingShape);
				}
				LoggingCenter.appendToBuffer("vertex is alreay intersects with brothers =  " + intersectingWithBrothers, methodCallBuffer);
				
				// Attachment uses the exact side test with zero tolerance, so a vertex even one
				// unit off the aligned line counts as detached.
				bool isAlreadyAttached = isAttached(oldShape, parentShape, rSidealign);
				LoggingCenter.appendToBuffer("vertex is alreay attached =  " + isAlreadyAttached, methodCallBuffer);
				// A vertex already attached and clear of all siblings is left untouched; only the
				// finally block's logging runs.
				if (isAlreadyAttached && !intersectingWithBrothers)
				{
					return ;
				}
				
				// find attach side
				sbyte saSide = (sbyte) saConstraints.getFloatConstraint(ConstraintSetConstants.SIDENUMBER);
				// CLOSEST means no fixed side was requested, so the side closest to the current
				// shape is chosen; DEFAULT_SIDE is a last fallback if that still yields CLOSEST.
				if (saSide == ConstraintSetConstants.CLOSEST)
				{
					saSide = getNearestSide(oldShape, parentShape, rSidealign);
				}
				if (saSide == ConstraintSetConstants.CLOSEST)
				{
					saSide = BoxInfo.DEFAULT_SIDE; //	default side
				}
				
				LoggingCenter.appendToBuffer("attach side = ", BoxInfo.getSideName(saSide), methodCallBuffer);
				
				//:: possible position of sa-vertex
				
				// create stepper
				LineSegment oldAttachSide = BoxInfo.getSideLineTo(oldShape, saSide, new LineSegment());
				// The parent's side segment bounds where guides may go, and alongCoordinate is the
				// side's fixed coordinate, an x for vertical sides and a y for horizontal ones.
				PlaneSegment parentAttachSide = BoxInfo.getSideTo(parentShape, saSide, new PlaneSegment());
				int alongCoordinate = BoxInfo.getSideConstantCoordinateValue(parentShape, saSide);
				
				// a new guide to which save vertex will be attached
				int guidedCorrdinate = (int) oldAttachSide.Center;
				// The guide starts at the centre of the vertex's current side line, clamped so the
				// vertex stays within the parent's side. Example: side spans 0..100, vertex height
				// 20, centre 5 gives max(5, 10) = 10, min(10, 90) = 10.
				System.Drawing.Point guide = System.Drawing.Point.Empty;
				if (BoxInfo.sideIsVertical(saSide))
				{
					int halfHeight = oldShape.Height / 2;
					guide = new System.Drawing.Point(alongCoordinate, System.Math.Min(System.Math.Max(guidedCorrdinate, parentAttachSide.StartPoint.Y + halfHeight), parentAttachSide.EndPoint.Y - halfHeight));
				}
				else
				{
					int halfWidth = oldShape.Width / 2;
					guide = new System.Drawing.Point(System.Math.Min(System.Math.Max(guidedCorrdinate, parentAttachSide.StartPoint.X + halfWidth), parentAttachSide.EndPoint.X - halfWidth), alongCoordinate);
				}
				
				// Guides advance 6 units per stepper step, so free spots narrower than a step can
				// be skipped over.
				int step = 6;
				
				// shift guide along (at first) the initial side, when it is empty we should start along different side
				// one of the side will be resulted from this series of moves
				System.Drawing.Rectangle tempShape = oldShape;
				// Empty means no interior, and positionSAVtryUtil then tests only tempShape.
				System.Drawing.Rectangle tempShapeWithInterior = includeInterior ? cumulative : System.Drawing.Rectangle.Empty;
				PlaneSegmentStepper stepper = new PlaneSegmentStepper();
				
				sbyte curSide = saSide;
				sbyte backSide = saSide;
				System.Drawing.Point guideStart = System.Drawing.Point.Empty;
				System.Drawing.Point backEnd = System.Drawing.Point.Empty;
				// First attempt: from the guide toward one end of the chosen side; getEnd picks
				// EndPoint for right and bottom and StartPoint for the others.
				System.Drawing.Point guideEnd = getEnd(parentAttachSide, curSide, true);
				stepper.reset(guide, guideEnd, step);
				System.Drawing.Point guideVertex = positionSAVtryUtil(stepper, curSide, shapes, ref tempShape, ref tempShapeWithInterior, rSidealign);
				// Point.Empty returned by the search means no free spot was found on that run.
				if (guideVertex.IsEmpty)
				{
					// try the opposite direction along the initial side
					backEnd = getEnd(parentAttachSide, backSide, false);
					// Second attempt walks the same side from the guide toward its other end.
					stepper.reset(guide, backEnd, step);
					guideVertex = positionSAVtryUtil(stepper, backSide, shapes, ref tempShape, ref tempShapeWithInterior, rSidealign);
				}
				// Third attempt continues onto the neighbouring side, starting at the corner where
				// the first run ended.
				if (guideVertex.IsEmpty)
				{
					// try the next side
					guideStart = guideEnd;
					// getNextSide with true turns right to top, top to left, left to bottom and
					// bottom to right.
					curSide = getNextSide(curSide, true);
					guideEnd = getEnd(BoxInfo.getSideTo(parentShape, curSide, parentAttachSide), curSide, true);
					
					stepper.reset(guideStart, guideEnd, step);
					guideVertex = positionSAVtryUtil(stepper, curSide, shapes, ref tempShape, ref tempShapeWithInterior, rSidealign);
				}
				// Fourth attempt goes onto the neighbour at the other end, starting from backEnd
				// where the second run stopped.
				if (guideVertex.IsEmpty)
				{
					// try the previous side
					guideStart = backEnd;
					backSide = getNextSide(backSide, false);
					backEnd = getEnd(BoxInfo.getSideTo(parentShape, backSide, parentAttachSide), backSide, false);
					stepper.reset(guideStart, backEnd, step);
					guideVertex = positionSAVtryUtil(stepper, backSide, shapes, ref tempShape, ref tempShapeWithInterior, rSidealign);
				}
				// Fifth attempt takes the side after the third run's side; with the four-side
				// cycle in getNextSide this is the side opposite the starting one. Example: start
				// right, runs cover right, top, bottom, then left.
				if (guideVertex.IsEmpty)
				{
					// try last remaining side
					guideStart = guideEnd;
					curSide = getNextSide(curSide, true);
					guideEnd = getEnd(BoxInfo.getSideTo(parentShape, curSide, parentAttachSide), curSide, true);
					stepper.reset(guideStart, guideEnd, step);
					guideVertex = positionSAVtryUtil(stepper, curSide, shapes, ref tempShape, ref tempShapeWithInterior, rSidealign);
				}
				
				LoggingCenter.appendToBuffer("tempStorage = " + tempShape, methodCallBuffer);
				
				//:: at this point tempShape contains its future shape; all we have to do is especify desired translation and apply it
				
				int shiftX = tempShape.X - saVertex.getDescriptor().X;
				// tempShape holds the last placement placeRect made, which is the free spot when a
				// search succeeded. If every run failed, it is the final position tried, or the
				// old shape if no step was taken, and the vertex is still moved there. Example:
				// tempShape.X 130 against descriptor X 100 gives shiftX 30.
				int shiftY = tempShape.Y - saVertex.getDescriptor().Y;
				
				LoggingCenter.appendToBuffer("shiftX = " + shiftX, methodCallBuffer);
				LoggingCenter.appendToBuffer("shiftY = " + shiftY, methodCallBuffer);
				
				// The vertex is moved through GraphUtil.moveWithSuccessors with the graph and
				// update subset, not by applyParallelTranslation alone.
				graphUtil.moveWithSuccessors(saVertex.Id, parentGraph, shiftX, shiftY, update);
			}
			finally
			{
				// Runs on every exit from the try, including the early return for an already
				// placed vertex and any exception, so each call leaves one trace entry.
				LoggingCenter.appendToBuffer("result = ", saVertex.getDescriptor(), methodCallBuffer);
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, methodCallBuffer);
				LoggingCenter.ConstraintedVertexPositioningLogger.log(0, LoggingCenter.clearBuffer(methodCallBuffer));
			}
		}
		
		/// <summary>
		/// Places the vertex from its constraints with no collision search. DISTANCEALONG gives the
		/// relative spot along the side, SIDENUMBER gives the side and SIDEALIGN gives the
		/// crossing. Only this vertex is translated, not its children.
		/// </summary>
		private void  positionPredefinedSideAffixedVertex(Vertex sideAffixedVertex, Vertex parentVertex)
		{
			if (parentVertex == null)
				return ;
			
			System.Drawing.Rectangle tempShape = System.Drawing.Rectangle.Empty;
			System.Drawing.Rectangle tempParentShape = System.Drawing.Rectangle.Empty;
			System.Drawing.Point tempPoint = System.Drawing.Point.Empty;
			
			tempShape = sideAffixedVertex.getBoundsTo(tempShape);
			tempParentShape = parentVertex.getBoundsTo(tempParentShape);
			
			ConstraintSet constSet = sideAffixedVertex.getDescriptor().Constraints;
			double rDistAlongSide = constSet.getFloatConstraint(ConstraintSetConstants.DISTANCEALONG);
			double rSidealign = constSet.getFloatConstraint(ConstraintSetConstants.SIDEALIGN);
			sbyte saSide = (sbyte) constSet.getFloatConstraint(ConstraintSetConstants.SIDENUMBER);
			
			// find desired guide coordinates
			bool saAlongVertical = BoxInfo.getSideVariableCoordinate(saSide);
			int alongStart = BoxInfo.getPointCoordinate(tempParentShape.X, tempParentShape.Y, saAlongVertical);
			int alongLength = BoxInfo.getPointCoordinate(tempParentShape.Width, tempParentShape.Height, saAlongVertical);
			// Example: parent X 0, Width 100, DISTANCEALONG 0.3 gives 30 on a near side; on a far
			// side the full length is added, giving 130.
			int alongCoordinate = (int) (alongLength * rDistAlongSide + alongStart + (BoxInfo.sideIsFar(saSide) ? alongLength:0));
			
			
			// set desired guide coordinates
			BoxInfo.setPointCoordinate(ref tempPoint, alongCoordinate, saAlongVertical);
			// The other guide coordinate is the side line itself, so the guide lies on the
			// parent's outline.
			BoxInfo.setPointCoordinate(ref tempPoint, BoxInfo.getSideConstantCoordinateValue(tempParentShape, saSide), !saAlongVertical);
			
			// placeRect turns the guide into the vertex rectangle, centring the vertex on the
			// guide along the side.
			placeRect(ref tempShape, saSide, tempPoint, rSidealign);
			
			sideAffixedVertex.applyParallelTranslation(tempShape.X - sideAffixedVertex.getDescriptor().X, tempShape.Y - sideAffixedVertex.getDescriptor().Y);
		}
		
		/// <summary>
		/// Walks the stepper's points and returns the first guide at which the placed vertex, or
		/// its moved interior box, overlaps none of shapesToAvoid; tempShape and
		/// tempShapeWithInterior are left at the last placement tried.
		/// </summary>
		private System.Drawing.Point positionSAVtryUtil(PlaneSegmentStepper stepper, sbyte side, System.Collections.IList shapesToAvoid, ref System.Drawing.Rectangle tempShape, ref System.Drawing.Rectangle tempShapeWithInterior, double sideRelativeAlign)
		{
			while (stepper.MoveNext())
			{
				System.Drawing.Point curGuide = (System.Drawing.Point) stepper.Current;
				int tempShapeX0 = tempShape.X;
				int tempShapeY0 = tempShape.Y;
				
				// tempShape is changed in place so the caller can read the final placement after a
				// successful return.
				placeRect(ref tempShape, side, curGuide, sideRelativeAlign);
				// The interior box is moved by the same delta as the vertex, keeping the vertex's
				// children at the same relative offset.
				if (!tempShapeWithInterior.IsEmpty)
				{
					//:: aligning 'tempShapeWithInterior' with shape of sa vertex after each move
					tempShapeWithInterior.X += tempShape.X - tempShapeX0;
					tempShapeWithInterior.Y += tempShape.Y - tempShapeY0;
				}
				
				bool intersects = false;
				for (int i = 0; i < shapesToAvoid.Count; i++)
				{
					System.Drawing.Rectangle curShape = (System.Drawing.Rectangle) shapesToAvoid[i];
					// Stops at the first overlapping obstacle; the guide is accepted only if none
					// overlaps.
					if (BoxInfo.boxesIntersect(curShape, tempShapeWithInterior.IsEmpty?tempShape:tempShapeWithInterior))
					{
						intersects = true;
						break;
					}
				}
				if (!intersects)
				{
					// a viable guide point is found
					return curGuide;
				}
			}
			
			// a viable guide point wasn't found with this side setting
			return System.Drawing.Point.Empty;
		}
		
		/// <summary>
		/// Returns the end of a side segment: with order true, EndPoint for right and bottom and
		/// StartPoint otherwise; order false gives the opposite end.
		/// </summary>
		private System.Drawing.Point getEnd(PlaneSegment sideSeg, sbyte side, bool order)
		{
			if (order)
			{
				switch (side)
				{
					
					case ConstraintSetConstants.SIDE_RIGHT: 
					case ConstraintSetConstants.SIDE_BOTTOM: 
						return sideSeg.EndPoint;
					
					// left or upper (along axis, but still in the opposite direction to the line)
					default: 
						return sideSeg.StartPoint;
					
				}
			}
			else
			{
				switch (side)
				{
					
					case ConstraintSetConstants.SIDE_RIGHT: 
					case ConstraintSetConstants.SIDE_BOTTOM: 
						return sideSeg.StartPoint;
					
					// left or upper (along axis, but still in the opposite direction to the line)
					default: 
						return sideSeg.EndPoint;
					
				}
			}
		}
		
		/// <summary>
		/// Cycles the four sides: with order true right to top to left to bottom to right, with
		/// false the reverse. Any other value, including CLOSEST, yields CLOSEST.
		/// </summary>
		private sbyte getNextSide(sbyte curSide, bool order)
		{
			if (curSide == ConstraintSetConstants.SIDE_RIGHT)
			{
				if (order)
					return ConstraintSetConstants.SIDE_TOP;
				else
					return ConstraintSetConstants.SIDE_BOTTOM;
			}
			else if (curSide == ConstraintSetConstants.SIDE_BOTTOM)
			{
				if (order)
					return ConstraintSetConstants.SIDE_RIGHT;
				else
					return ConstraintSetConstants.SIDE_LEFT;
			}
			else if (curSide == ConstraintSetConstants.SIDE_LEFT)
			{
				if (order)
					return ConstraintSetConstants.SIDE_BOTTOM;
				else
					return ConstraintSetConstants.SIDE_TOP;
			}
			else if (curSide == ConstraintSetConstants.SIDE_TOP)
			{
				if (order)
					return ConstraintSetConstants.SIDE_LEFT;
				else
					return ConstraintSetConstants.SIDE_RIGHT;
			}
			
			// case default
			return ConstraintSetConstants.CLOSEST;
		}
		
		/// <summary>
		/// Positions rect so it is centred on the guide along the side and crosses the side line by
		/// sideRelativeAlign of its depth. Example: Width 20, align 0.5, guide X 100 gives X 90 on
		/// both near and far vertical sides.
		/// </summary>
		private void  placeRect(ref System.Drawing.Rectangle rect, sbyte attachSide, System.Drawing.Point guide, double sideRelativeAlign)
		{
			bool side34 = BoxInfo.sideIsFar(attachSide);
			
			if (BoxInfo.sideIsVertical(attachSide))
			{
				rect.Y = guide.Y - (rect.Height / 2);
				// Near side: X = guide - Width*align, so align 0 starts at the guide and 1 ends at
				// it. Far side: X = guide + Width*(align - 1). The int cast truncates the whole
				// product.
				rect.X = (int) (guide.X + (rect.Width * (sideRelativeAlign - (side34?1:0)))*(side34?1:-1));
			}
			else
			{
				rect.X = guide.X - (rect.Width / 2);
				rect.Y = (int) (guide.Y + (rect.Height * (sideRelativeAlign - (side34?1:0)))*(side34?1:-1));
			}
		}
		
		/// <summary>
		/// A shape counts as attached to a side only when its full extent along the side lies
		/// within the parent's side range and its own side coordinate equals the aligned target
		/// exactly.
		/// </summary>
		private bool isAttachedToSide(System.Drawing.Rectangle inspectedShape, System.Drawing.Rectangle parentShape, sbyte side, double sideRelativeAlign)
		{
			// 1 is there intersection along an axis of a side
			bool coInt = BoxInfo.sideIsHorizontal(side) ? LineSegment.segmentContainsPoint(parentShape.X, parentShape.X + parentShape.Width, inspectedShape.X) && LineSegment.segmentContainsPoint(parentShape.X, parentShape.X + parentShape.Width, inspectedShape.X + inspectedShape.Width) : LineSegment.segmentContainsPoint(parentShape.Y, parentShape.Y + parentShape.Height, inspectedShape.Y) && LineSegment.segmentContainsPoint(parentShape.Y, parentShape.Y + parentShape.Height, inspectedShape.Y + inspectedShape.Height);
			
			// A shape hanging past either end of the parent's side fails here whatever its
			// crossing position.
			if (!coInt)
				return false;
			// 2 is a shape attached exactly to the side
			int sideConstantCoor = BoxInfo.getSideConstantCoordinateValue(inspectedShape, side); // an attached side of a shape
			// Target = parent side coordinate plus align times the shape's depth across the side,
			// added on far sides and subtracted on near ones, matching the offset placeRect
			// applies.
			int sideConstCoordinate = BoxInfo.getSideConstantCoordinateValue(parentShape, side) + ((int) (sideRelativeAlign * BoxInfo.getPointCoordinate(inspectedShape.Width, inspectedShape.Height, BoxInfo.getSideConstantCoordinate(side)))) * (BoxInfo.sideIsFar(side) ? 1 : -1); // specific position on an attached side
			int leftShiftEpsilon = 0;
			// The tolerance is zero, so only an exact integer match counts as attached.
			bool sideAttached = System.Math.Abs(sideConstCoordinate - sideConstantCoor) <= leftShiftEpsilon;
			
			return sideAttached;
		}
		
		/// <summary>
		/// Tries left, bottom, right and top in that order and succeeds on the first side that
		/// matches.
		/// </summary>
		private bool isAttached(System.Drawing.Rectangle vertexShape, System.Drawing.Rectangle parentShape, double sideRelativeAlign)
		{
			return isAttachedToSide(vertexShape, parentShape, ConstraintSetConstants.SIDE_LEFT, sideRelativeAlign) || isAttachedToSide(vertexShape, parentShape, ConstraintSetConstants.SIDE_BOTTOM, sideRelativeAlign) || isAttachedToSide(vertexShape, parentShape, ConstraintSetConstants.SIDE_RIGHT, sideRelativeAlign) || isAttachedToSide(vertexShape, parentShape, ConstraintSetConstants.SIDE_TOP, sideRelativeAlign);
		}
		
		/// <summary>
		/// A null vertex or one without a parent is never attached; otherwise its own SIDEALIGN is
		/// used with the parent's current bounds.
		/// </summary>
		private bool isAttached(Vertex sideAffixedVertex)
		{
			if (sideAffixedVertex == null)
			{
				return false;
			}
			
			Vertex parent = sideAffixedVertex.getParent();
			if (parent == null)
			{
				return false;
			}
			
			System.Drawing.Rectangle parentShape = parent.getBoundsTo(System.Drawing.Rectangle.Empty);
			System.Drawing.Rectangle vertexShape = sideAffixedVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
			return isAttached(vertexShape, parentShape, sideAffixedVertex.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN));
		}
		
		/// <summary>
		/// Scores each side by the gap across it, from the parent's side line to the vertex's
		/// aligned point, plus the distance of the vertex centre from the side's range. It returns
		/// the lowest score. Example: parent X 0, vertex X -10, Width 20, align 0.5 gives a left
		/// gap of |0 - 0| = 0.
		/// </summary>
		public virtual sbyte getNearestSide(System.Drawing.Rectangle inspectedShape, System.Drawing.Rectangle parentShape, double sideRelativeAlign)
		{
			// we calculate nearest side based on closeness along the axis of the side and
			// on closeness of coordinate along the side
			
			int[] closeness = new int[4];
			// Centres are used for the along-side term, while the across term uses the aligned
			// point, the same one placeRect and isAttachedToSide use.
			int inspectedShapeCenterX = inspectedShape.X + inspectedShape.Width / 2;
			int inspectedShapeCenterY = inspectedShape.Y + inspectedShape.Height / 2;
			
			//- left
			closeness[(int) BoxInfo.getIndexBySide(ConstraintSetConstants.SIDE_LEFT)] = (int) (System.Math.Abs(parentShape.X - (inspectedShape.X + (int) (sideRelativeAlign * inspectedShape.Width))) + System.Math.Abs(LineSegment.getDistance(parentShape.Y, parentShape.Y + parentShape.Height, inspectedShapeCenterY)));
			//- bottom
			closeness[(int) BoxInfo.getIndexBySide(ConstraintSetConstants.SIDE_BOTTOM)] = (int) (System.Math.Abs(parentShape.Y - (inspectedShape.Y + (int) (sideRelativeAlign * inspectedShape.Height))) + System.Math.Abs(LineSegment.getDistance(parentShape.X, parentShape.X + parentShape.Width, inspectedShapeCenterX)));
			//- right
			closeness[(int) BoxInfo.getIndexBySide(ConstraintSetConstants.SIDE_RIGHT)] = (int) (System.Math.Abs(inspectedShape.X + inspectedShape.Width - (int) (sideRelativeAlign * inspectedShape.Width) - (parentShape.X + parentShape.Width)) + System.Math.Abs(LineSegment.getDistance(parentShape.Y, parentShape.Y + parentShape.Height, inspectedShapeCenterY)));
			//- top
			closeness[(int) BoxInfo.getIndexBySide(ConstraintSetConstants.SIDE_TOP)] = (int) (System.Math.Abs(inspectedShape.Y + inspectedShape.Height - (int) (sideRelativeAlign * inspectedShape.Height) - (parentShape.Y + parentShape.Height)) + System.Math.Abs(LineSegment.getDistance(parentShape.X, parentShape.X + parentShape.Width, inspectedShapeCenterX)));
			
			// get nearest side
			sbyte resultSide = BoxInfo.DEFAULT_SIDE;
			// Starting from Int32.MaxValue, the first index is taken unless its score is that
			// large.
			int minCloseness = System.Int32.MaxValue;
			
			// The strict comparison keeps the lower index on ties, so equally close sides resolve
			// by BoxInfo's index order.
			for (sbyte i = 0; i < closeness.Length; i++)
			{
				if (minCloseness > closeness[i])
				{
					minCloseness = closeness[i];
					resultSide = BoxInfo.getSideByIndex(i);
				}
			}
			
			return resultSide;
		}
		
		/// <summary>
		/// Sorts each side-affixed child into the bucket for its side, indexed by
		/// BoxInfo.getIndexBySide; non-side-affixed children are skipped.
		/// </summary>
		private void  factorSideAffixedVertices(System.Collections.IList children, System.Drawing.Rectangle parentShape, System.Collections.IList[] factoredSAVertices)
		{
			System.Drawing.Rectangle oldShape = System.Drawing.Rectangle.Empty;
			for (int i = 0; i < children.Count; i++)
			{
				Vertex saVertex = (Vertex) children[i];
				if (!isSideAffixed(saVertex.getDescriptor()))
				{
					continue;
				}
				oldShape = saVertex.getBoundsTo(oldShape);
				
				double rSidealign = saVertex.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN);
				// Priority: the side the vertex is exactly attached to, then its SIDENUMBER
				// constraint, then the nearest side.
				sbyte nearestSide = getAttachSide(oldShape, parentShape, rSidealign);
				if (nearestSide == ConstraintSetConstants.CLOSEST)
				{
					nearestSide = (sbyte) saVertex.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDENUMBER);
				}
				if (nearestSide == ConstraintSetConstants.CLOSEST)
				{
					nearestSide = getNearestSide(oldShape, parentShape, rSidealign);
				}
				
				// The caller passes the old parent shape, so buckets reflect positions before the
				// resize.
				factoredSAVertices[(int) BoxInfo.getIndexBySide(nearestSide)].Add(saVertex);
			}
		}
		
		/// <summary>
		/// Four empty lists, one per side index, for factorSideAffixedVertices to fill.
		/// </summary>
		private System.Collections.IList[] getArrayFromOM()
		{
			System.Collections.IList[] factored = new System.Collections.IList[4];
			{
				factored[0] = new System.Collections.ArrayList();
				factored[1] = new System.Collections.ArrayList();
				factored[2] = new System.Collections.ArrayList();
				factored[3] = new System.Collections.ArrayList();
			}
			
			return factored;
		}
		
		/// <summary>
		/// Re-places each side-affixed child of the parent after its edges changed. An edge whose
		/// nearest common predecessor with the child is not the parent counts as external, and the
		/// first external edge with a usable attach point decides where the child sits. Internal
		/// edges are then recomputed around the result.
		/// </summary>
		public virtual void  repositionSideAffixedVerticesAccordingToIncEdges(Vertex parentVertex, Graph parentGraph, GraphSubset updated)
		{
			parentGraph = validateInData(parentVertex, parentGraph);
			if (parentGraph == null)
			{
				return ;
			}
			
			System.Text.StringBuilder methodCallBuffer = LoggingCenter.createBuffer(LoggingCenter.ConstraintedVertexPositioningLogger, 0);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, "VertexUtil::reposition sa-children according to inc edges", methodCallBuffer);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, methodCallBuffer);
			LoggingCenter.appendToBuffer("[in] --> parent vertex = ", parentVertex, methodCallBuffer);
			
			GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
			
			//:: get side-affixed children
			System.Collections.IList saChildren = new System.Collections.ArrayList();
			// Only direct children flagged side-affixed are collected.
			getSideAffixedChildren(parentVertex, parentGraph, saChildren);
			
			// The printed list is built only when the buffer is non-null.
			LoggingCenter.appendToBuffer(" sa-children = ", methodCallBuffer == null?"":CollectionUtil.printList(saChildren, ObjectPrinter.IdedElementPrinter.Printer), methodCallBuffer);
			
			
			System.Collections.IList internalEdges = new System.Collections.ArrayList();
			System.Collections.IList externalEdges = new System.Collections.ArrayList();
			
			System.Drawing.Rectangle parentShape = System.Drawing.Rectangle.Empty;
			System.Drawing.Rectangle oldShape = System.Drawing.Rectangle.Empty;
			
			//:: move each sa-child according to its incident edges
			parentShape = parentVertex.getBoundsTo(parentShape);
			for (int i = 0; i < saChildren.Count; i++)
			{
				Vertex curSaChild = (Vertex) saChildren[i];
				
				LoggingCenter.appendToBuffer("\ncur child = ", curSaChild, methodCallBuffer);
				oldShape = curSaChild.getBoundsTo(oldShape);
				
				//:: process sa-child's incident edges
				System.Collections.IEnumerator incEdges = parentGraph.getIncidentEdges(curSaChild.Id).GetEnumerator();
				// A child with no incident edges is only placed by search when it has come off its
				// parent's outline.
				if (!incEdges.MoveNext())
				{
					if (!isAttached(curSaChild))
					{
						positionSideAffixedVertex(curSaChild, parentGraph, true, updated);
					}
				}
				else
				{
					// Reset rewinds the enumerator after the emptiness probe so the first edge is
					// not skipped.
					incEdges.Reset();
					while (incEdges.MoveNext())
					{
						Edge curInsEdge = (Edge) incEdges.Current;
						// An edge whose nearest common predecessor with the child is the parent
						// stays inside the parent; any other counts as external.
						Vertex ncp = graphUtil.getNearestCommonPredecessor(curSaChild, curInsEdge);
						((ncp.Id.Equals(parentVertex.Id))?internalEdges:externalEdges).Add(curInsEdge);
					}
					
					LoggingCenter.appendToBuffer("external edges = ", methodCallBuffer == null?"":CollectionUtil.printList(externalEdges, ObjectPrinter.IdedElementPrinter.Printer), methodCallBuffer);
					LoggingCenter.appendToBuffer("internal edges = ", methodCallBuffer == null?"":CollectionUtil.printList(internalEdges, ObjectPrinter.IdedElementPrinter.Printer), methodCallBuffer);
					
					// posit stays true until an external edge yields a usable guide; while true,
					// the child still needs placing.
					bool posit = true;
					
					// Without external edges the child is searched onto the outline only if
					// detached; with them, placement waits for the loop below.
					if (externalEdges.Count != 0)
					{
						posit = true;
					}
					else if (!isAttached(curSaChild))
					{
						positionSideAffixedVertex(curSaChild, parentGraph, true, updated);
					}
					
					for (int iE = 0; iE < externalEdges.Count; iE++)
					{
						Edge curExternalEdge = (Edge) externalEdges[iE];
						if (posit)
						{
							// Empty guides are skipped, so the next external edge is tried; edges
							// examined before a usable guide is found get no cascade update.
							System.Drawing.Point guide = EdgesUtil.getAttachPointTo(curExternalEdge, curSaChild);
							
							LoggingCenter.appendToBuffer("guide - external edge : ", curExternalEdge, methodCallBuffer);
							LoggingCenter.appendToBuffer("guide from external edge : ", guide, methodCallBuffer);
							
							if (!guide.IsEmpty)
							{
								//:: find nearest side and reposition according to it(! preserving distance along the line)
								
								sbyte saSide = BoxInfo.getSidePointBelongs(parentShape, guide);
								
								// The side is derived from where the guide lies on the parent, not
								// from the child's SIDENUMBER constraint.
								double rSidealign = curSaChild.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN);
								
								// oldShape is reused as scratch; it becomes the child's new
								// rectangle on the guide.
								placeRect(ref oldShape, saSide, guide, rSidealign);
								
								int shiftX = oldShape.X - curSaChild.getDescriptor().X;
								int shiftY = oldShape.Y - curSaChild.getDescriptor().Y;
								
								// The child and its direct children get the same shift, keeping
								// children at their offsets.
								curSaChild.applyParallelTranslation(shiftX, shiftY);
								graphUtil.applyParallelTranslation(parentGraph.getChildren(curSaChild.Id), shiftX, shiftY);
								
								posit = false;
							}
						}
						else if (curExternalEdge.validate())
						{
							// smart update not applicable here
							CascadeUpdater.update(curExternalEdge, null, updated);
						}
					}
					
					// Falls back to the obstacle search when no external edge gave a guide,
					// including the case with no external edges at all.
					if (posit)
					{
						positionSideAffixedVertex(curSaChild, parentGraph, true, updated);
					}
					
					//:: reroute internal edges
					for (int iI = 0; iI < internalEdges.Count; iI++)
					{
						// Internal edges get a fresh default body, since the child may have moved,
						// and are then cascade-updated.
						Edge curInsEdge = (Edge) internalEdges[iI];
						curInsEdge.calculateDefaultBody();
						CascadeUpdater.update(curInsEdge, null, updated);
					}
					
					// The child is recorded as changed only when an update subset was supplied.
					if (updated != null)
						updated.addTo(curSaChild, GraphSubset.VERTEX);

					LoggingCenter.appendToBuffer("--> positionined child: ", curSaChild.getDescriptor(), methodCallBuffer);

					// Both lists are reused for the next child and must be emptied here, or edges
					// would leak into its split.
					internalEdges.Clear();
					externalEdges.Clear();
				}
			}

			LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, methodCallBuffer);
			LoggingCenter.ConstraintedVertexPositioningLogger.log(0, LoggingCenter.clearBuffer(methodCallBuffer));
		}
		
		/// <summary>
		/// Appends to the caller's list without clearing it; a null vertex or unresolvable graph
		/// adds nothing.
		/// </summary>
		public virtual void  getSideAffixedChildren(Vertex parentVertex, Graph parentGraph, System.Collections.IList sideAffixedChildren)
		{
			parentGraph = validateInData(parentVertex, parentGraph);
			if (parentGraph == null)
			{
				return ;
			}
			
			// Only direct children of the parent in that graph are examined.
			System.Collections.IList children = parentGraph.getChildren(parentVertex.Id);
			for (int i = 0; i < children.Count; i++)
			{
				Vertex child = (Vertex) children[i];
				if (isSideAffixed(child.getDescriptor()))
				{
					sideAffixedChildren.Add(child);
				}
			}
		}
		
		/// <summary>
		/// Moves side-affixed children after the parent's bounds changed from oldParentShape to its
		/// current bounds. Each child keeps its relative place along its side and its crossing
		/// alignment. Returns the update subset, created when none was given.
		/// </summary>
		public virtual GraphSubset stretchSideAffixedVertices(Vertex parentVertex, Graph parentGraph, System.Drawing.Rectangle oldParentShape, GraphSubset updated)
		{
			parentGraph = validateInData(parentVertex, parentGraph);
			
			if (updated == null)
				updated = new GraphSubsetImpl();
			
			System.Collections.IList children = parentGraph.getChildren(parentVertex.Id);
			
			System.Drawing.Rectangle parentShape = System.Drawing.Rectangle.Empty;
			parentShape = parentVertex.getBoundsTo(parentShape);
			System.Collections.IList[] factoredSAVertices = getArrayFromOM();
			
			try
			{
				// Buckets by side using the old shape, then stretches each bucket against the old
				// and new shapes.
				factorSideAffixedVertices(children, oldParentShape, factoredSAVertices);
				for (sbyte i = 0; i < factoredSAVertices.Length; i++)
				{
					stretchOneSideAffixedVertices(factoredSAVertices[i], BoxInfo.getSideByIndex(i), oldParentShape, parentShape, updated);
				}
				return updated;
			}
			finally
			{
				parentShape = System.Drawing.Rectangle.Empty;
			}
		}
		
		/// <summary>
		/// Maps one side's children from the old parent shape onto the new one. Predefined children
		/// are re-placed from their constraints; the others keep their relative distance along the
		/// side and are moved with successors.
		/// </summary>
		private void  stretchOneSideAffixedVertices(System.Collections.IList children, sbyte side, System.Drawing.Rectangle oldParentShape, System.Drawing.Rectangle newParentShape, GraphSubset update)
		{
			if (CollectionUtil.listIsEmpty(children))
			{
				return ;
			}
			
			GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
			bool isAlongHorizontal = BoxInfo.getSideVariableCoordinate(side);
			
			for (int i = 0; i < children.Count; i++)
			{
				Vertex saChild = (Vertex) children[i];
				// Predefined children ignore their current spot and are recomputed from
				// DISTANCEALONG on the new shape.
				if (isPredefined(saChild.getDescriptor()))
				{
					positionPredefinedSideAffixedVertex(saChild, saChild.getParent());
					continue;
				}
				
				//:: resize along
				//:: to this end calculate the distance from the left corner of the side to a sa vertex
				int alongStart = BoxInfo.getPointCoordinate(saChild.getDescriptor().X, saChild.getDescriptor().Y, isAlongHorizontal);
				// Zero length along the side gives a ratio of 1, avoiding a division by zero.
				int alongLength = BoxInfo.getPointCoordinate(oldParentShape.Width, oldParentShape.Height, isAlongHorizontal);
				double rDistAlongSide = alongLength != 0?((double) (alongStart - BoxInfo.getPointCoordinate(oldParentShape.X, oldParentShape.Y, isAlongHorizontal))) / alongLength:1;
				
				//:: after getting relative coordinates, apply them to a new shape
				int newLeft = (int) (rDistAlongSide * BoxInfo.getPointCoordinate(newParentShape.Width, newParentShape.Height, isAlongHorizontal) + BoxInfo.getPointCoordinate(newParentShape.X, newParentShape.Y, isAlongHorizontal));
				
				//:: calculate the vertex coordinate across its attach side and then set it
				int len = BoxInfo.getPointCoordinate(saChild.getDescriptor().Width, saChild.getDescriptor().Height, !isAlongHorizontal);
				bool posInd = BoxInfo.sideIsFar(side);
				// Across the side the child is set with placeRect's formula: new side line plus
				// (align - 1) times depth on far sides, or minus align times depth on near ones.
				int constAlongX = BoxInfo.getSideConstantCoordinateValue(newParentShape, side) + ((int) ((saChild.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN) - (posInd ? 1:0)) * len))*(posInd ? 1:-1);
				int newY = 0;
				int newX = 0;
				// Along the side the child moves by newLeft - alongStart; across it, the
				// coordinate is set directly.
				if (!isAlongHorizontal)
				{
					newY = saChild.getDescriptor().Y + (newLeft - alongStart);
					newX = constAlongX;
				}
				else
				{
					newX = saChild.getDescriptor().X + (newLeft - alongStart);
					newY = constAlongX;
				}
				
				// The move is the delta from the descriptor position and goes through
				// moveWithSuccessors with the child's own ParentGraph.
				graphUtil.moveWithSuccessors(saChild.Id, saChild.ParentGraph, newX - saChild.getDescriptor().X, newY - saChild.getDescriptor().Y, update);
			}
		}
		
		/// <summary>
		/// Returns the first side in BoxInfo.SIDES to which the shape is exactly attached, or
		/// CLOSEST when it sits on none.
		/// </summary>
		private sbyte getAttachSide(System.Drawing.Rectangle vertexShape, System.Drawing.Rectangle parentShape, double sideRelativeAlign)
		{
			for (int i = 0; i < BoxInfo.SIDES.Length; i++)
			{
				sbyte side = BoxInfo.SIDES[i];
				if (isAttachedToSide(vertexShape, parentShape, side, sideRelativeAlign))
				{
					return side;
				}
			}
			
			// CLOSEST tells callers to fall back to the constraint or the nearest side.
			return ConstraintSetConstants.CLOSEST;
		}

		/// <summary>
		/// Resolves the attach side from current bounds and the vertex's SIDEALIGN; CLOSEST means
		/// it is not exactly on any side.
		/// </summary>
		public virtual sbyte getAttachSide(Vertex saVertex, Vertex parentVertex)
		{
			// A null argument gives SIDE_LEFT rather than CLOSEST.
			if (saVertex == null || parentVertex == null)
			{
				return ConstraintSetConstants.SIDE_LEFT;
			}
			
			System.Drawing.Rectangle parentShape = parentVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
			System.Drawing.Rectangle vertexShape = saVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
			return getAttachSide(vertexShape, parentShape, saVertex.getDescriptor().Constraints.getFloatConstraint(ConstraintSetConstants.SIDEALIGN));
		}
	}
}
