/*
 * Builds vertices from VertexInfo records, or merges new location data into an existing vertex,
 * then corrects position, size and overlap. Both entry methods fill the descriptor from the info,
 * place vertices whose position is invalid and re-place side-affixed ones. When overlap must be
 * avoided they run ShapeCorrector, and canResizeParent decides whether the parent may grow. Each
 * public method first clears myElementHasBeenUpdated and sets it whenever a step changes the
 * vertex. hasElementBeenUpdated therefore reports on the latest call only.
 */
namespace com.tormera.modules.impl.nlayout
{
	using System;
	using System.Text;
	using System.Drawing;
	using com.tormera.modules.nlayout;
	using com.tormera.modules.nlayout.graph;
	using com.tormera.modules.nlayout.identification;
	using com.tormera.modules.impl.nlayout.graph;
	using com.tormera.util.logging;
	
	/// <summary> </summary>
	public class VertexHelperImpl:VertexHelper
	{
		private bool myElementHasBeenUpdated;
		/// <summary>
		/// Returns null when createVertexFromInfo rejects the info; otherwise the vertex is already
		/// in parentGraph before any validation step runs.
		/// </summary>
		public virtual Vertex createVertexFromInfoAndValidtae(Graph parentGraph, VertexInfo vertexInfo, bool avoidOverlapping, bool placeNullPositionedVertexWithoutOverlapping)
		{
			// Log lines gather in this buffer and are written as one DEBUG entry by the finally
			// block, including after the early null return.
			System.Text.StringBuilder theLog = LoggingCenter.createBuffer(LoggingCenter.VertexHelperLogger, LogLevel.DEBUG);
			
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, " create vertex from info and validate ", theLog);
			LoggingCenter.appendToBuffer("[in]-->vertexInfo =", vertexInfo, theLog);
			LoggingCenter.appendToBuffer("[in]-->avoidOverlapping=" + avoidOverlapping, theLog);
			LoggingCenter.appendToBuffer("[in]-->placeNullPositionedVertexWithoutOverlapping=" + placeNullPositionedVertexWithoutOverlapping, theLog);
			
			try
			{
				myElementHasBeenUpdated = false;
				Vertex artificialVertex = createVertexFromInfo(parentGraph, vertexInfo);
				if (artificialVertex == null)
					return null;
				
				LoggingCenter.appendToBuffer(".. just created vertex = " + artificialVertex, theLog);
				
				VertexDescriptor vd = artificialVertex.getDescriptor();
				
				VertexUtil vertexUtil = com.tormera.modules.impl.nlayout.graph.VertexUtil.getVertexUtil();
				
				bool positionWasNull = false;

				
				// A compound vertex whose area has zero width or height skips automatic placement
				// and falls through to the side-affixed check.
				if (vertexInfo.positionIsValid() == false && vertexHasUnusableCompoundShape(vd) == false)
				{
					
					vertexUtil.positionChild(artificialVertex, null);
					// Forcing this flag together with positionWasNull makes the overlap correction
					// below run for every vertex placed here, whatever the caller passed.
					placeNullPositionedVertexWithoutOverlapping = true;
					positionWasNull = true;
					myElementHasBeenUpdated = true;
					LoggingCenter.appendToBuffer("-> vertex has useable shape and positions are not valid ", theLog);
					LoggingCenter.appendToBuffer(".. validated vertex = " + artificialVertex, theLog);
				}
				else if (vertexUtil.isSideAffixed(vd))
				{
					int currentX = vd.X;
					int currentY = vd.Y;
					vertexUtil.positionSideAffixedVertex(artificialVertex, parentGraph, false, null);
					// Only a real move counts: X going from 10 to 12 sets the flag, while an
					// unchanged position leaves it false.
					myElementHasBeenUpdated = currentX != vd.X || currentY != vd.Y;
					LoggingCenter.appendToBuffer("-> vertex is side-affixed ", theLog);
					LoggingCenter.appendToBuffer(".. validated vertex = " + artificialVertex, theLog);
				}
				
				// The size is replaced only after positioning, so the placement above still sees
				// the size read from the info.
				if (vertexInfo.sizeIsValid() == false)
				{
					vd.setSize(VertexImpl.DEFAULT_SIZE);
					myElementHasBeenUpdated = true;
				}
				
				bool wasMoved = false;

				if (avoidOverlapping || (placeNullPositionedVertexWithoutOverlapping == true && positionWasNull == true))
				{
					LoggingCenter.appendToBuffer("-> shape is going to be corrected", theLog);
					
					wasMoved = ShapeCorrector.correctVertexShape(parentGraph, artificialVertex, canResizeParent(artificialVertex, parentGraph), null);
					
					if (wasMoved == true)
						myElementHasBeenUpdated = true;
				}

				LoggingCenter.appendToBuffer("[out]<--vertex=", artificialVertex, theLog);
				
				return artificialVertex;
			}
			finally
			{
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, theLog);
				LoggingCenter.VertexHelperLogger.log(LogLevel.DEBUG, LoggingCenter.clearBuffer(theLog));
			}
		}
		
		/// <summary>
		/// True when the vertex's parent is the graph itself, or when the grandparent is missing or
		/// is the graph; otherwise the grandparent's RESIZE_TO_FIT_CHILDREN constraint decides.
		/// Matching is by Id, not by reference.
		/// </summary>
		private bool canResizeParent(Vertex vertex, Graph parentGraph)
		{
			Vertex parent = vertex.getParent();
			if (parentGraph.Id.Equals(parent.Id))
                return true;

			Vertex gparent = parent.getParent();
			if (gparent == null || parentGraph.Id.Equals(gparent.Id))
                return true;
			
			return gparent.getDescriptor().Constraints.getBoolConstraint(ConstraintType.RESIZE_TO_FIT_CHILDREN);
		}
		
		/// <summary>
		/// Returns null for null info, a null Id, or a ParentId not found in parentGraph; with no
		/// ParentId the graph itself becomes the parent.
		/// </summary>
		public virtual Vertex createVertexFromInfo(Graph parentGraph, VertexInfo vertexInfo)
		{
			myElementHasBeenUpdated = false;
			if (vertexInfo == null)
				return null;
			
			GraphElementId id = vertexInfo.Id;
			if (id == null)
				return null;
			
			GraphElementId parentId = vertexInfo.ParentId;
			Vertex parentVertex = parentId == null?parentGraph:parentGraph.getVertex(parentId);
			if (parentId != null && parentVertex == null)
				return null;
			
			Vertex newVertex = new VertexImpl(id);
			// The descriptor is filled before setParent and addVertex, so the vertex enters the
			// graph already holding the info's values.
			newVertex.getDescriptor().readFrom(vertexInfo);
			if (parentVertex != null)
			{
				newVertex.setParent(parentVertex);
			}
			parentGraph.addVertex(newVertex);
			return newVertex;
		}
		
		/// <summary>
		/// Updates the existing vertex with the info's Id and returns it only when something
		/// changed; null means either no such vertex or no change.
		/// </summary>
		public virtual Vertex scanVertexLocationParametersFromInfo(Graph parentGraph, VertexInfo vertexInfo, bool avoidOverlapping)
		{
			myElementHasBeenUpdated = false;
			if (vertexInfo == null)
				return null;
			
			GraphElementId id = vertexInfo.Id;
			Vertex vertex = parentGraph.getVertex(id);
			if (vertex == null)
				return null;
			
			VertexDescriptor vd = vertex.getDescriptor();
			vd.readFrom(vertexInfo); //	merge location parameters into vd, without cleaning
			
			VertexUtil vertexUtil = com.tormera.modules.impl.nlayout.graph.VertexUtil.getVertexUtil();
			if (vertexInfo.positionIsValid() == false && vertexHasUnusableCompoundShape(vd) == false)
			{
				vertexUtil.positionChild(vertex, null);
				// Vertex labels are repositioned but are neither forced through overlap correction
				// nor counted as updated.
				if (vertexUtil.isVertexLabel(vd) == false)
				{
					avoidOverlapping = true;
					myElementHasBeenUpdated = true;
				}
			}
			else if (vertexUtil.isSideAffixed(vd))
			{
				int currentX = vd.X;
				int currentY = vd.Y;
				vertexUtil.positionSideAffixedVertex(vertex, parentGraph, false, null);
				if (vd.X != currentX || vd.Y != currentY)
				{
					myElementHasBeenUpdated = true;
				}
			}
			
			if (avoidOverlapping)
			{
				bool wasMoved = ShapeCorrector.correctVertexShape(parentGraph, vertex, canResizeParent(vertex, parentGraph), null);
				if (wasMoved == true)
					myElementHasBeenUpdated = true;
			}
			
			if (myElementHasBeenUpdated == false)
				return null;
			
			return vertex;
		}
		
		public virtual bool hasElementBeenUpdated()
		{
			return myElementHasBeenUpdated;
		}
		
		/// <summary>
		/// Only compound vertices can be unusable: bounds of 0 by 40, for example, count as
		/// unusable.
		/// </summary>
		private bool vertexHasUnusableCompoundShape(VertexDescriptor descriptor)
		{
			if (descriptor.Compound == false)
				return false;
			
			Shape shape = descriptor.Area;
			
			System.Drawing.Rectangle bounds = shape.getBounds();
			
			bool hasUnusableCompoundShape = (bounds.Width == 0 || bounds.Height == 0);
			return hasUnusableCompoundShape;
		}
	}
}
