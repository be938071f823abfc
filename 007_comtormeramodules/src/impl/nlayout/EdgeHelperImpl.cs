/*
 * Builds and refreshes graph edges, and holds the request and option objects that the layout code
 * passes around. EdgeHelperImpl either creates an edge from an EdgeInfo or rescans an existing
 * edge's bend geometry, labels and constraints. The rescan reports through a MutableBoolean
 * whether the body changed, and validateEdge reads that flag to choose between full validation and
 * only repositioning adornments. The event classes are plain holders built by EventFactoryImpl.
 * ConstraintSetImpl and its ReshapeInstructionsImpl subclasses keep boolean flags as bits of one
 * int and float values in an optional array. CascadeUpdater walks a changed element's incident
 * edges and external label children, recursing into them, then re-updates incident edges whose
 * bodies intersect, using a static table that is emptied at the end of each check.
 */
namespace com.tormera.modules.impl.nlayout
{
	using com.tormera.modules.nlayout;
	using com.tormera.modules.nlayout.events;
	using com.tormera.modules.nlayout.graph;
	using com.tormera.modules.nlayout.graph.edge;
	using com.tormera.modules.nlayout.identification;
	using com.tormera.modules.nlayout.util;
	using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
	
	#region EdgeHelperImpl
	
	public class EdgeHelperImpl : EdgeHelper
	{
		#region createEdgeFromInfo
		
		/// <summary>
		/// Returns null when either argument is null, the info has no id, or either endpoint id is
		/// not found in parentGraph. Otherwise the factory builds the edge and the info is written
		/// onto it before it is added to the graph, so the graph receives an edge that is already
		/// filled in.
		/// </summary>
		public virtual Edge createEdgeFromInfo(Graph parentGraph, EdgeInfo edgeInfo)
		{
			if (edgeInfo == null || parentGraph == null)
			{
				return null;
			}
			
			GraphElementId edgeId = edgeInfo.Id;
			
			if (edgeId == null)
			{
				return null;
			}
			
			GraphElement startElement = parentGraph.getElement(edgeInfo.StartElementId);
			GraphElement endElement = parentGraph.getElement(edgeInfo.EndElementId);
			
			if (startElement == null || endElement == null)
			{
				return null;
			}
			
			// The last factory argument is passed as null.
			Edge createdEdge = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdge(edgeInfo.Id, startElement, endElement, edgeInfo.Constraints, null);
			edgeInfo.writeToEdge(createdEdge);
			parentGraph.addEdge(createdEdge);
			
			return createdEdge;
		}
		
		#endregion

		#region validateEdge
		
		/// <summary>
		/// A null flag counts as true and runs full validation. The flag is false only when
		/// scanEdgeLocationParametersFromInfo found the body geometry unchanged and both end
		/// segments attached, and then only the adornments are positioned again. justCreatedEdge
		/// must not be null.
		/// </summary>
		public virtual void validateEdge(Edge justCreatedEdge, MutableBoolean edgeCausedUpdate)
		{
			if (edgeCausedUpdate == null || edgeCausedUpdate.Value)
			{
				justCreatedEdge.validate();
				
				return;
			}
			
			justCreatedEdge.Body.positionAdornments();
		}
		
		#endregion

		#region scanEdgeLocationParametersFromInfo
		
		/// <summary>
		/// Returns null for a null info or for an id the graph has no edge for; parentGraph itself
		/// is not null-checked. The body counts as changed when the coordinates differ, or when
		/// they match but the start or end segment is not attached.
		/// </summary>
		public virtual Edge scanEdgeLocationParametersFromInfo(Graph parentGraph, EdgeInfo edgeInfo, EdgeReshapeInstructions instructions, MutableBoolean causeUpdate)
		{
			if (edgeInfo == null)
			{
				return null;
			}
			
			GraphElementId edgeId = edgeInfo.Id;
			Edge edge = parentGraph.getEdge(edgeId);
			
			if (edge == null)
			{
				return null;
			}
			
			
			// Both attachment checks run only while nothing is marked changed yet, so a coordinate
			// difference skips them.
			bool isBodyChanged = scanCoordinates(edge.Body, edgeInfo.Body);
			
			if (!isBodyChanged)
			{
				isBodyChanged = !edge.Body.startSegmentIsAttached(null);
			}
			
			if (!isBodyChanged)
			{
				isBodyChanged = !edge.Body.endSegmentIsAttached(null);
			}
			
			// A null causeUpdate is allowed; the changed result is then only used inside this
			// method.
			if (causeUpdate != null)
			{
				causeUpdate.Value = isBodyChanged;
			}
			
			// Labels and constraints are read on every successful call, whether or not the body
			// changed.
			edge.readLabels(edgeInfo.LabelDescriptors);
			edge.getDescriptor().Constraints.readFrom(edgeInfo.Constraints);
			
			// getBoolConstraint tests a bit mask, so this asks for bit value 1. A fresh EdgeImpl
			// holds 2, where 2 & 1 is 0, so by default labels are not repositioned here.
			if (instructions != null && instructions.getBoolConstraint(1))
			{
				edge.positionLabels();
			}
			
			return edge;
		}
		
		/// <summary>
		/// Returns true only when the body was rebuilt from the given segment list. When that list
		/// is empty the body is reset to nothing and the result is still false.
		/// </summary>
		private bool scanCoordinates(SimpleEdgeBody to, System.Collections.IList from)
		{
			if (CollectionUtil.listIsEmpty(from))
			{
				to.reset(null);
				return false;
			}
			
			// The current core segments and the incoming type-5 segments are copied into separate
			// lists and compared position by position.
			System.Collections.ArrayList coreSegments = new System.Collections.ArrayList();
			coreSegments.AddRange(to.coreSegments());
			System.Collections.ArrayList coreSegmentsFrom = new System.Collections.ArrayList();
			getCoreSegmentsTo(from, coreSegmentsFrom);
			
			// Example: the body has 3 core segments and the info lists 4 of type 5, so the body is
			// reset from the info and true is returned without any point comparison.
			if (coreSegments.Count != coreSegmentsFrom.Count)
			{
				to.reset(from);
				return true;
			}
			
			// The pair at each index must both be valid and match on both OutPoint and InPoint.
			// The first pair that fails resets the whole body and stops the loop.
			for (int ind = 0; ind < coreSegments.Count; ind++)
			{
				EdgeSegmentLine segmentTo = (EdgeSegmentLine) coreSegmentsFrom[ind];
				EdgeSegmentLine segmentFrom = (EdgeSegmentLine) coreSegments[ind];
				
				if (!segmentTo.Valid || !segmentFrom.Valid)
				{
					to.reset(from);
					return true;
				}
				
				// The InPoint check is reached only when the OutPoints are equal; any other case
				// falls through to the reset below.
				System.Drawing.Point fromOut = segmentTo.OutPoint;
				if (fromOut.Equals(segmentFrom.OutPoint))
				{
					
					if (segmentTo.InPoint.Equals(segmentFrom.InPoint))
						continue;
					
				}
				to.reset(from);
				return true;
			}
			
			// When every pair matches, the body keeps its core points. separateSceleton and
			// completeBody are called in that order with the same incoming list.
			to.separateSceleton();
			to.completeBody(from);
			return false;
		}
		
		/// <summary>
		/// Appends to storage, in their original order, only the segments whose Type is 5. Every
		/// element of segments must be an EdgeSegment, or the cast throws.
		/// </summary>
		private void  getCoreSegmentsTo(System.Collections.IList segments, System.Collections.IList storage)
		{
			for (int ind = 0; ind < segments.Count; ind++)
			{
				EdgeSegment edgeSegment = (EdgeSegment) segments[ind];
				if (edgeSegment.Type == 5)
				{
					storage.Add(edgeSegment);
				}
			}
		}
		#endregion
	}
	#endregion

	}
	namespace com.tormera.modules.impl.nlayout.events
{
	using ManagerResponseImpl = com.tormera.modules.impl.nlayout.algorithm.ManagerResponseImpl;
	using ManagerResponse = com.tormera.modules.nlayout.algorithm.ManagerResponse;
	using BodyPredictionRequest = com.tormera.modules.nlayout.events.BodyPredictionRequest;
	using EdgeReshapeInstructions = com.tormera.modules.nlayout.events.EdgeReshapeInstructions;
	using EventFactory = com.tormera.modules.nlayout.events.EventFactory;
	using LabelsResetedRequest = com.tormera.modules.nlayout.events.LabelsResetedRequest;
	using LayoutRequest = com.tormera.modules.nlayout.events.LayoutRequest;
	using PrintOptions = com.tormera.modules.nlayout.events.PrintOptions;
	using VertexReshapeInstructions = com.tormera.modules.nlayout.events.VertexReshapeInstructions;
	using InfoStore = com.tormera.modules.nlayout.graph.InfoStore;
	using LabelDescriptor = com.tormera.modules.nlayout.graph.edge.LabelDescriptor;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using Point = System.Drawing.Point;
	using StringBuilder = System.Text.StringBuilder;
	#region BodyPredictionRequestImpl

	/// <summary>
	/// Describes one pending change to an edge body as a type code plus a point and an element
	/// index. The code is 0 for atomic shift, 1 for atomic bend, 2 for complete translation and 4
	/// for partial translation.
	/// </summary>
	public class BodyPredictionRequestImpl : BodyPredictionRequest
	{
		#region Construction
		/// <summary>
		/// The edge id is held as given and can be replaced through EdgeId.
		/// </summary>
		private GraphElementId myEdgeId;
		/// <summary>
		/// myPoint is one shared slot whose meaning depends on the change type: new bend position,
		/// bend action point, or shift.
		/// </summary>
		private Point myPoint;

		public BodyPredictionRequestImpl(GraphElementId edgeId)
		{
			myEdgeId = edgeId;
		}
		#endregion

		#region SetUpRequest Implementation

		/// <summary>
		/// Each setter overwrites the type, point and index together, so a request describes only
		/// its last change.
		/// </summary>
		public virtual void  setAcomicShiftChange(Point newBendPointPosition, int bendPointNo)
		{
			myChangeType = 0;
			myPoint = newBendPointPosition;
			myElementNo = bendPointNo;
		}
		public virtual void  setAcomicBendChange(Point bendActionPoint, int segmentToBeBentNo)
		{
			myChangeType = 1;
			myPoint = bendActionPoint;
			myElementNo = segmentToBeBentNo;
		}
		
		public virtual void  setSegmentParallelTranslationChange(Point shift, int segmentNo)
		{
			myChangeType = 4;
			myPoint = shift;
			myElementNo = segmentNo;
		}
		
		/// <summary>
		/// This property can only be set. It records a whole-body translation, which has no
		/// element, so the index is set to -1.
		/// </summary>
		public virtual Point ParallelTranslationChange
		{
			set
			{
				myChangeType = 2;
				this.myPoint = value;
				myElementNo = - 1;
			}
			
		}
		#endregion
		
		#region Implementation
		
		/// <summary>
		/// The getters return Point.Empty or -1 whenever the stored type does not match. Example:
		/// after setAcomicBendChange(p, 2), NewBendPointPosition is Point.Empty,
		/// BendPointToBeShiftedNo is -1, BendActionPoint is p and SegmentToBeBentNo is 2.
		/// </summary>
		public virtual Point NewBendPointPosition
		{
			get
			{
				if (myChangeType != 0)
				{
					return Point.Empty;
				}
				
				return myPoint;
			}
			
		}
		public virtual int BendPointToBeShiftedNo
		{
			get
			{
				if (myChangeType != 0)
				{
					return - 1;
				}
				
				return myElementNo;
			}
			
		}
		public virtual Point BendActionPoint
		{
			get
			{
				if (myChangeType != 1)
				{
					return Point.Empty;
				}
				
				return myPoint;
			}
			
		}
		public virtual int SegmentToBeBentNo
		{
			get
			{
				if (myChangeType != 1)
				{
					return - 1;
				}
				
				return myElementNo;
			}
			
		}
		
		/// <summary>
		/// The shift is returned for both translation types 2 and 4. A segment number, in
		/// SegmentToBeShiftedNo, exists only for type 4.
		/// </summary>
		public virtual Point Shift
		{
			get
			{
				if (myChangeType != 2 && myChangeType != 4)
				{
					return Point.Empty;
				}
				
				return myPoint;
			}
			
		}
		public virtual int SegmentToBeShiftedNo
		{
			get
			{
				if (myChangeType != 4)
				{
					return - 1;
				}
				
				return myElementNo;
			}
			
		}
		
		public virtual sbyte ChangeType
		{
			get
			{
				return myChangeType;
			}
			
		}
		
		public virtual GraphElementId EdgeId
		{
			get
			{
				return myEdgeId;
			}
			
			set
			{
				myEdgeId = value;
			}
			
		}
		/// <summary>
		/// These initializers run before the constructor body, so a request that is never set up
		/// reads as an atomic bend with index -1 and an empty point.
		/// </summary>
		private int myElementNo = - 1;
		private sbyte myChangeType = 1;
		#endregion
		#region Logging API	
		public override System.String ToString()
		{
			StringBuilder buffer = new StringBuilder();
			buffer.Append("BodyPredictionRequest: edgeId = ").Append(myEdgeId);
			buffer.Append("\n\t type = ").Append(getTypeName(myChangeType));
			buffer.Append("\n\t paint = ").Append(myPoint);
			buffer.Append("\n\t element no = ").Append(myElementNo);
			buffer.Append("\n");
			
			return buffer.ToString();
		}
		
		/// <summary>
		/// Any code other than the four known ones is shown as "unknown".
		/// </summary>
		private static System.String getTypeName(sbyte changeType)
		{
			if (changeType == 1)
				return "atomic bend";
			else if (changeType == 0)
				return "atomic shift";
			else if (changeType == 2)
				return "complete translation";
			else if (changeType == 4)
				return "partial translation";
			else
				return "unknown";
		}
		#endregion
	}
	#endregion
	#region EventFactoryImpl

	/// <summary>
	/// Each method returns a new, independent instance of the matching implementation class and
	/// keeps no state between calls.
	/// </summary>
	public class EventFactoryImpl : EventFactory
	{
		public virtual LabelsResetedRequest createLabelsResetedRequest(GraphElementId edgeId)
		{
			return new LabelsResetedRequestImpl(edgeId);
		}
		public virtual BodyPredictionRequest createBodyPredictionRequest(GraphElementId edgeId)
		{
			return new BodyPredictionRequestImpl(edgeId);
		}
		public virtual LayoutRequest createLayoutRequest()
		{
			return new LayoutRequestImpl();
		}
		public virtual LayoutRequest createLayoutRequest(System.String algorithmName)
		{
			return new LayoutRequestImpl(algorithmName);
		}
		public virtual ManagerResponse createManagerResponse()
		{
			return new ManagerResponseImpl();
		}
		
		/// <summary>
		/// The nested subclasses are used so that each instruction type starts from its own default
		/// flags.
		/// </summary>
		public virtual EdgeReshapeInstructions createEdgeReshapeInstructions()
		{
			return new ReshapeInstructionsImpl.EdgeImpl();
		}
		
		public virtual VertexReshapeInstructions createVertexReshapeInstructions()
		{
			return new ReshapeInstructionsImpl.VertexImpl();
		}

        public virtual PrintOptions createPrintOptions(System.Drawing.Size pageSize, System.Drawing.Size fieldSize)
        {
            return new PrintOptionsImpl(pageSize, fieldSize);
        }		
	}
	#endregion
	
	#region LabelsResetedRequestImpl
	/// <summary>
	/// Holds the label descriptors gathered for one edge. LabelsInfos and LabelsInfosArray return
	/// the same list object.
	/// </summary>
	public class LabelsResetedRequestImpl : LabelsResetedRequest
	{
		public virtual System.Collections.IList LabelsInfos
		{
			get
			{
				return myLabelsInfos;
			}
			
		}
		public virtual System.Collections.IList LabelsInfosArray
		{
			get
			{
				return myLabelsInfos;
			}
			
		}
		public virtual GraphElementId EdgeId
		{
			get
			{
				return myEdgeId;
			}
			
		}
		private System.Collections.ArrayList myLabelsInfos;
		private GraphElementId myEdgeId;
		
		public LabelsResetedRequestImpl(GraphElementId edgeId) :  this(edgeId, null)
		{
		}
		
		/// <summary>
		/// The list is stored by reference and may be null; it stays null until the first
		/// addLabelInfo.
		/// </summary>
		public LabelsResetedRequestImpl(GraphElementId edgeId, System.Collections.ArrayList labelsInfos)
		{
			myEdgeId = edgeId;
			myLabelsInfos = labelsInfos;
		}
		
		/// <summary>
		/// The list is created on first use, so an instance built without one stays null until a
		/// label is added.
		/// </summary>
		public virtual void  addLabelInfo(LabelDescriptor labelInfo)
		{
			if (myLabelsInfos == null)
			{
				myLabelsInfos = new System.Collections.ArrayList();
			}
			
			myLabelsInfos.Add(labelInfo);
		}

		public override System.String ToString()
		{
			return "LabelsResetedRequest: myLabelsInfos = " + SupportClass.CollectionToString(myLabelsInfos) + "\n";
	}
	}

	#endregion
	#region LayoutRequestImpl
	/// <summary>
	/// Mutable holder for a layout run: algorithm name, print options, visible area proportion,
	/// elements to save, root id and created elements. Every property is a plain field with no
	/// checks.
	/// </summary>
	public class LayoutRequestImpl : LayoutRequest
	{
		public virtual PrintOptions PrintOptions
		{
			get
			{
				return myPrintOptions;
			}
			
			set
			{
				myPrintOptions = value;
			}
			
		}
		public virtual System.String AlgorithmHandler
		{
			get
			{
				return myAlgorithmHandler;
			}
			
			set
			{
				myAlgorithmHandler = value;
			}
			
		}

        public virtual double VisibleAreaProportion
        {
            set
            {
                myVisibileAreaProportion = value;
            }

            get
            {
                return myVisibileAreaProportion;
            }
        }
		
		public virtual System.Collections.IList ElementsToSave
		{
			set
			{
				myElementsToSafe = value;
			}
			
			get
			{
				return myElementsToSafe;
			}
			
		}
		
		public virtual GraphElementId RootId
		{
			set
			{
				myRootId = value;
			}
			
			get
			{
				return myRootId;
			}
			
		}
		
		public virtual InfoStore CreatedElements
		{
			set
			{
				myCreatedElements = value;
			}
			
			get
			{
				return myCreatedElements;
			}
			
		}

		private System.Collections.IList myElementsToSafe;
		private System.String myAlgorithmHandler;
		private PrintOptions myPrintOptions;
        private double myVisibileAreaProportion;

		
		private InfoStore myCreatedElements;
		private GraphElementId myRootId;
		
		public LayoutRequestImpl()
		{
			// no - op
		}
		
		public LayoutRequestImpl(System.String algorithmName)
		{
			myAlgorithmHandler = algorithmName;
		}
		
		/// <summary>
		/// True when no store is set, or when the store has neither edge info nor vertex info.
		/// </summary>
		public virtual bool thereAreNoCreatedElements()
		{
			return myCreatedElements == null || (myCreatedElements.thereIsNoEdgeInfo() && myCreatedElements.thereIsNoVertexInfo());
		}
		
		public override System.String ToString()
		{
			return "Layout request: algName = " + myAlgorithmHandler + "\n\t visibleAreaProportion = " + myVisibileAreaProportion + "\n\t elementsToSave = " + SupportClass.CollectionToString(myElementsToSafe) + "\n\t elementsToCreate = " + myCreatedElements + "\n\t printOptions = " + myPrintOptions + "\n";
		}
	}
	#endregion
	#region PrintOptionsImpl
	/// <summary>
	/// Size is a value type, so the width and height setters change these fields directly.
	/// </summary>
	public class PrintOptionsImpl : PrintOptions
	{
		private System.Drawing.Size myPageSize;
		private System.Drawing.Size myFieldSize;

	    public virtual System.Drawing.Size PageSize
		{
			get
			{
				return myPageSize;
			}
			
			set
			{
				myPageSize = value;
			}
			
		}
		public virtual int PageWidth
		{
			get
			{
				return myPageSize.Width;
			}
			
			// The setter is ignored while the page size is empty, meaning both width and height
			// are 0. Example: on (0, 0) setting 500 keeps (0, 0); on (0, 700) it gives (500, 700).
			set
			{
				if (myPageSize.IsEmpty)
					return ;
				
				myPageSize.Width = value;
			}
			
		}
		public virtual int PageHeight
		{
			get
			{
				return myPageSize.Height;
			}
			
			set
			{
				if (myPageSize.IsEmpty)
					return ;
				
				myPageSize.Height = value;
			}
			
		}
		public virtual System.Drawing.Size FieldSize
		{
			get
			{
				return myFieldSize;
			}
			
			set
			{
				myFieldSize = value;
			}
			
		}
		public virtual int FieldWidth
		{
			get
			{
				return myFieldSize.Width;
			}
			
			// The same rule applies to the field size: a dimension can be set only after the field
			// size is non-empty.
			set
			{
				if (myFieldSize.IsEmpty)
					return ;
				
				myFieldSize.Width = value;
			}
			
		}
		public virtual int FieldHeight
		{
			get
			{
				return myFieldSize.Height;
			}
			
			set
			{
				if (myFieldSize.IsEmpty)
					return ;
				
				myFieldSize.Height = value;
			}
			
		}
		/// <summary>
		/// Valid only when neither size is (0, 0); a size such as (0, 700) still counts.
		/// </summary>
		public virtual bool Valid
		{
			get
			{
				return !myPageSize.IsEmpty && !myFieldSize.IsEmpty;
			}
			
		}
		
		public PrintOptionsImpl(System.Drawing.Size pageSize, System.Drawing.Size fieldSize)
		{
			myPageSize = pageSize;
			myFieldSize = fieldSize;
		}

		public override System.String ToString()
		{
			// An empty size is printed as "null" instead of "(0, 0)".
			System.String pageSizeAsString = myPageSize.IsEmpty ? "null" : "(" + myPageSize.Width + ", " + myPageSize.Height + ")";
			System.String fieldSizeAsString = myFieldSize.IsEmpty ? "null" : "(" + myFieldSize.Width + ", " + myFieldSize.Height + ")";
			return "PrintOptions: pageSize = " + pageSizeAsString + " ; fieldSize = " + fieldSizeAsString + "\n";
		}
	}
	#endregion ;
}
namespace com.tormera.modules.impl.nlayout.util
{
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	#region ConstraintSetImpl

	/// <summary>
	/// Boolean constraints are bit masks ORed into one int. Float constraints are slots in an array
	/// that starts as null, so a plain instance ignores every float set and returns negative
	/// infinity for every float get.
	/// </summary>
	public class ConstraintSetImpl : ConstraintSet
	{
		protected internal int myBoolConstraints;
		protected internal double[] myFloatConstraints;
		
		public virtual ConstraintSet Copy
		{
			get
			{
				ConstraintSetImpl copy = new ConstraintSetImpl();
				copy.readFrom(this);
				return copy;
			}
			
		}
		
		public ConstraintSetImpl()
		{
		}
		
		/// <summary>
		/// constraintName is a mask, not a bit position. Example: with 6 stored,
		/// getBoolConstraint(2) is true and getBoolConstraint(1) is false.
		/// </summary>
		public virtual bool getBoolConstraint(int constraintName)
		{
			return !((myBoolConstraints & constraintName) == 0);
		}
		
		/// <summary>
		/// Negative infinity is returned when there is no array or the index is past its end.
		/// </summary>
		public virtual double getFloatConstraint(int constraintName)
		{
			if (myFloatConstraints == null || myFloatConstraints.Length <= constraintName)
			{
				return double.NegativeInfinity;
			}
			
			return myFloatConstraints[constraintName];
		}

		public virtual void setConstraint(int constraintName, bool constraintValue)
		{
			// For a single-bit name the mask Int32.MaxValue - name clears that bit, then the bit
			// is ORed back only when the value is true. Example: flags 6, name 2, false gives 6 &
			// 0x7FFFFFFD = 4. The mask also has its top bit clear, so bit 31 is cleared too.
			myBoolConstraints = (myBoolConstraints & (System.Int32.MaxValue - constraintName)) | (constraintValue?constraintName:0);
		}
		
		/// <summary>
		/// A name with no slot in the array is dropped silently; this method never grows the array.
		/// </summary>
		public virtual void setConstraint(int constraintName, double constraintValue)
		{
			if (myFloatConstraints == null || myFloatConstraints.Length <= constraintName)
			{
				return ;
			}
			
			myFloatConstraints[constraintName] = constraintValue;
		}
		
		/// <summary>
		/// The source must be a ConstraintSetImpl or the cast throws. Flags are copied, and a null
		/// source array sets this array to null as well.
		/// </summary>
		public virtual void readFrom(ConstraintSet constraints)
		{
			myBoolConstraints = ((ConstraintSetImpl) constraints).myBoolConstraints;
			double[] floatsToCopy = ((ConstraintSetImpl) constraints).myFloatConstraints;
			
			if (floatsToCopy == null)
			{
				myFloatConstraints = null;
				return ;
			}
			
			// The existing array is reused when the length matches and replaced otherwise. Values
			// are then copied element by element, so the two sets never share an array.
			if (myFloatConstraints == null || myFloatConstraints.Length != floatsToCopy.Length)
			{
				myFloatConstraints = new double[floatsToCopy.Length];
			}
			
			for (int sqNo = 0; sqNo < floatsToCopy.Length; sqNo++)
			{
				myFloatConstraints[sqNo] = floatsToCopy[sqNo];
			}
		}
		
		public virtual void  resetDefault()
		{
			// no - op
		}
		
		public override System.String ToString()
		{
			return "b{" + System.Convert.ToString(myBoolConstraints, 2) + "} f{" + CollectionUtil.printArray(myFloatConstraints, " ") + "}";
		}
		#endregion
	}
}
namespace com.tormera.modules.impl.nlayout.events
{
	using EdgeReshapeInstructions = com.tormera.modules.nlayout.events.EdgeReshapeInstructions;
	using VertexReshapeInstructions = com.tormera.modules.nlayout.events.VertexReshapeInstructions;
	using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;
	using ConstraintSetImpl = com.tormera.modules.impl.nlayout.util.ConstraintSetImpl;
	#region ReshapeInstructionsImpl

	/// <summary>
	/// Constraint sets used as reshape instructions. Each nested class sets its own default flags
	/// in its constructor through resetDefault.
	/// </summary>
	public class ReshapeInstructionsImpl : ConstraintSetImpl
	{
		public ReshapeInstructionsImpl()
		{
			// no - op
		}
		
		public class EdgeImpl : ReshapeInstructionsImpl, EdgeReshapeInstructions
		{
			/// <summary>
			/// Overridden so a copy keeps the EdgeImpl type. readFrom then replaces the default
			/// flags the new instance set up in its constructor.
			/// </summary>
			public override ConstraintSet Copy
			{
				get
				{
					EdgeImpl copy = new EdgeImpl();
					copy.readFrom(this);
					
					return copy;
				}
				
			}
			
			public EdgeImpl()
			{
				resetDefault();
			}
			
			/// <summary>
			/// The edge default stores bit value 2, so getBoolConstraint(2) is true and
			/// getBoolConstraint(1) is false until changed.
			/// </summary>
			public override void  resetDefault()
			{
				myBoolConstraints = 2;
			}
		}
		
		public class VertexImpl : ReshapeInstructionsImpl, VertexReshapeInstructions
		{
			public override ConstraintSet Copy
			{
				get
				{
					VertexImpl copy = new VertexImpl();
					copy.readFrom(this);
					
					return copy;
				}
				
			}
			
			public VertexImpl()
			{
				resetDefault();
			}
			
			/// <summary>
			/// Vertex instructions start with no flags set.
			/// </summary>
			public override void  resetDefault()
			{
				myBoolConstraints = 0;
			}
		}
	}
	#endregion
}
namespace com.tormera.modules.impl.nlayout.graph
{
	using EdgesUtil = com.tormera.modules.impl.nlayout.graph.edge.EdgesUtil;
	using SimpleEdgeBodyImpl = com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl;
	using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using Graph = com.tormera.modules.nlayout.graph.Graph;
	using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
	using GraphSubset = com.tormera.modules.nlayout.graph.GraphSubset;
	using Vertex = com.tormera.modules.nlayout.graph.Vertex;
	using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
	using LoggingCenter = com.tormera.modules.impl.nlayout.LoggingCenter;
	using ArrayList = System.Collections.ArrayList;
	using Hashtable = System.Collections.Hashtable;
	using IList = System.Collections.IList;
	using Point = System.Drawing.Point;
	using StringBuilder = System.Text.StringBuilder;
	#region CascadeUpdater

	/// <summary>
	/// Static entry point for the cascade. Between one update call and its return, the intersection
	/// table is filled and emptied again.
	/// </summary>
	public abstract class CascadeUpdater
	{
		/// <summary>
		/// Maps each edge to the list of incident edges its body intersects. checkIntersections
		/// fills it and clears it in its finally block.
		/// </summary>
		private static Hashtable ourIntersectionsKeeper = new Hashtable();
		
		#region API
		
		/// <summary> The algorithm must guarantee that:
		/// (1) Incident vertices of the graphElement must already be positioned and sized properly before caling this update
		/// (2) Incident edges geometry must be consistent with the new graph element info (put differently, incident edges
		/// Additional members can be added to List updated - they must not be though removed
		/// </summary>
		public static void  update(GraphElement element, IList ignoreIds, GraphSubset updated)
		{
			Graph parentGraph = element.ParentGraph;

            StringBuilder loggingBuffer = LoggingCenter.createBuffer(LoggingCenter.CascadeUpdateLogger, 0);
			
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, " cascade update", loggingBuffer);
			LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, loggingBuffer);
			
			LoggingCenter.appendToBuffer("[in] --> for element ", element, loggingBuffer);
			LoggingCenter.appendToBuffer("[in] --> igneore ids: ", ignoreIds, loggingBuffer);
			
			Updater updater = new Updater();
			
			// init reads this array by position (id, graph, updated subset, ignore list), so the
			// order must stay as written. The buffer at index 4 is not read by init.
			updater.init(new System.Object[]{element.Id, parentGraph, updated, ignoreIds, loggingBuffer});
			
			// The Updater supplies the elements, the condition and the per-element action. Its
			// doAction calls update again for children and edges, so the cascade is recursive.
			User.process(updater);
			// Intersections are checked only after the whole recursive pass, so the edge bodies
			// compared here already have their updated shape.
			checkIntersections(parentGraph, element, updated);
			if (updated != null)
			{
				// The element itself is added to the updated subset last, with a different code
				// from the intersecting edges added in checkIntersections.
				updated.addTo(element, 3);
			}
			updater = null;
			
			LoggingCenter.appendToBuffer("[out] <-- final update : \n", updated, loggingBuffer);
			LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, loggingBuffer);
			LoggingCenter.CascadeUpdateLogger.log(0, LoggingCenter.clearBuffer(loggingBuffer));
		}
		
		/// <summary>
		/// Each element is updated in turn with the same ignore list and subset, so later elements
		/// see the changes made by earlier ones.
		/// </summary>
		public static void  update(System.Collections.IEnumerator elements, IList ignoreIds, GraphSubset updated)
		{
			while (elements.MoveNext())
			{
				update((GraphElement) elements.Current, ignoreIds, updated);
			}
		}
		#endregion

		#region call processing logic
		
		/// <summary>
		/// Each pair of incident edges is tested once, j &gt; i. Example: A crosses B and C, but B
		/// and C do not cross. A has 2 entries and B and C have 1 each, so A is updated first.
		/// Removing A empties the lists of B and C, so they are dropped, and the loop ends after
		/// one update.
		/// </summary>
		private static void  checkIntersections(Graph parentGraph, GraphElement grapghElement, GraphSubset updatedElements)
		{
			try
			{
				IList incidentEdges = parentGraph.getIncidentEdges(grapghElement.Id);
				
				for (int ondEdgeInd = 0; ondEdgeInd < incidentEdges.Count; ondEdgeInd++)
				{
					Edge currentEdge = (Edge) incidentEdges[ondEdgeInd];
					
					for (int anotherEdgeInd = ondEdgeInd + 1; anotherEdgeInd < incidentEdges.Count; anotherEdgeInd++)
					{
						Edge anotherEdge = (Edge) incidentEdges[anotherEdgeInd];
						
						// The current body must be a SimpleEdgeBodyImpl or the cast throws.
						if (((SimpleEdgeBodyImpl) currentEdge.Body).intersectsWithAnotherBody(anotherEdge.Body))
						{
							// Each intersection is recorded both ways, so both edges' lists grow
							// by one.
							IList anotherIntersectingEdgesList = getOrCreateListForKey(ourIntersectionsKeeper, currentEdge);
							
							anotherIntersectingEdgesList.Add(anotherEdge);
							
							IList currentIntersectingEdgesList = getOrCreateListForKey(ourIntersectionsKeeper, anotherEdge);
							
							currentIntersectingEdgesList.Add(currentEdge);
						}
					}
				}
				
				// The edge with the most recorded intersections is handled first, until no edge
				// has any left.
				Edge intersectingEdge = getMaxIntersectingEdge(ourIntersectionsKeeper);
				
				while (intersectingEdge != null)
				{
					LayoutAccess.UtilManager.GraphUtil.callAppropriateUpdate(intersectingEdge, grapghElement.Id, true);
					
					if (updatedElements != null)
					{
						updatedElements.addTo(intersectingEdge, 2);
					}
					
					// After the chosen edge is updated it is removed from each partner's list, and
					// partners left with no intersections leave the table. Later choices then
					// count only the pairs that are still unresolved.
					IList alreadyIntersectedEdges = (IList) ourIntersectionsKeeper[intersectingEdge];
					
					for (int edgeNo = 0; edgeNo < alreadyIntersectedEdges.Count; edgeNo++)
					{
						Edge alreadyIntersectedEdge = (Edge) alreadyIntersectedEdges[edgeNo];
						
						IList allIntersectingWithAnotherEdge = (IList) ourIntersectionsKeeper[alreadyIntersectedEdge];
						
						allIntersectingWithAnotherEdge.Remove(intersectingEdge);
						
						if (allIntersectingWithAnotherEdge.Count == 0)
						{
							ourIntersectionsKeeper.Remove(alreadyIntersectedEdge);
						}
					}
					
					ourIntersectionsKeeper.Remove(intersectingEdge);
					
					intersectingEdge = getMaxIntersectingEdge(ourIntersectionsKeeper);
				}
			}
			finally
			{
				clearIntersectionKeeper();
			}
		}
		
		/// <summary>
		/// Returns the list already stored under key, or stores a new empty list there and returns
		/// it.
		/// </summary>
		private static IList getOrCreateListForKey(System.Collections.IDictionary map, System.Object key)
		{
			IList rslt = (IList) map[key];
			if (rslt == null)
			{
				rslt = new ArrayList();
				
				map[key] = rslt;
			}
			
			return rslt;
		}
		
		/// <summary>
		/// Returns null when the table is empty or every list is empty. Ties keep the first key the
		/// Hashtable enumerates, which does not follow insertion order.
		/// </summary>
		private static Edge getMaxIntersectingEdge(Hashtable intersection)
		{
			System.Collections.IEnumerator allEdges = intersection.Keys.GetEnumerator();
			// Starting at Int32.MinValue lets the first non-empty list always win.
			int maxCount = System.Int32.MinValue;
			Edge edge = null;
			
			while (allEdges.MoveNext())
			{
				Edge currentEdge = (Edge) allEdges.Current;
				IList allIntersections = (IList) intersection[currentEdge];
				
				if (!CollectionUtil.listIsEmpty(allIntersections) && allIntersections.Count > maxCount)
				{
					maxCount = allIntersections.Count;
					edge = currentEdge;
				}
			}
			
			return edge;
		}
		
		private static void  clearIntersectionKeeper()
		{
			ourIntersectionsKeeper.Clear();
		}
		#endregion

		#region Updater Impl
		
		/// <summary>
		/// Processor for one update call. The enumeration puts the external label children first,
		/// and doAction counts calls in myIndex to tell those vertices from the edges after them.
		/// It therefore expects one doAction per enumerated element, in order.
		/// </summary>
		private class Updater : GraphElementProcessor
		{
			public virtual object Result
			{
				get
				{
					return null;
				}
				
			}

			/// <summary>
			/// Any non-null value would work as the marker; only presence in the maps is checked.
			/// </summary>
			private const System.String SIGN = "f";
			private com.tormera.modules.nlayout.identification.GraphElementId myGuideElementId;
			private com.tormera.modules.nlayout.graph.Graph myParentGraph;
			private com.tormera.modules.nlayout.graph.GraphSubset myUpdatedElements;
			private System.Collections.IList myIgnoreIds;
			
			private int myIndex;
			
			/// <summary>
			/// Marks edges already visited once in this pass.
			/// </summary>
			private System.Collections.Hashtable myAuxTravesalMap = new System.Collections.Hashtable();
			/// <summary>
			/// Marks edges whose default body was recalculated in this pass; a later visit to such
			/// an edge only repositions its labels.
			/// </summary>
			private System.Collections.Hashtable myAuxUpdateResultMap = new System.Collections.Hashtable();
			/// <summary>
			/// Filled by elements() and read by doAction's index test. clear() empties it, so each
			/// init starts from none.
			/// </summary>
			private System.Collections.IList myExternalChildren = new System.Collections.ArrayList();
			
			/// <summary>
			/// clear() runs first, so a reused Updater keeps no maps, children or index from an
			/// earlier element.
			/// </summary>
			public virtual void  init(System.Object[] initObjects)
			{
				clear();
				myGuideElementId = (com.tormera.modules.nlayout.identification.GraphElementId) initObjects[0];
				myParentGraph = (com.tormera.modules.nlayout.graph.Graph) initObjects[1];
				myUpdatedElements = (com.tormera.modules.nlayout.graph.GraphSubset) initObjects[2];
				myIgnoreIds = (System.Collections.IList) initObjects[3];
			}
			
			public virtual void  clear()
			{
				myGuideElementId = null;
				myParentGraph = null;
				myUpdatedElements = null;
				myIgnoreIds = null;
				
				myAuxTravesalMap.Clear();
				myAuxUpdateResultMap.Clear();
				myExternalChildren.Clear();
				myIndex = 0;
			}
			
			/// <summary>
			/// Null elements and elements whose id is in the ignore list are skipped.
			/// </summary>
			public virtual bool checkCondition(GraphElement graphElement)
			{
				return graphElement != null && (myIgnoreIds == null || !myIgnoreIds.Contains(graphElement.Id));
			}
			
			public virtual void  doAction(GraphElement graphElement)
			{
				// The first myExternalChildren.Count calls receive the external child vertices.
				// Each gets its label positioned, then cascades from itself.
				if (myIndex < myExternalChildren.Count)
				{
					Vertex childVertex = (Vertex) graphElement;
					
					VertexUtil.getVertexUtil().positionVertexLabel(childVertex);
					
					CascadeUpdater.update(childVertex, myIgnoreIds, myUpdatedElements);
				}
				else
				{
					EdgeImpl edge = (EdgeImpl) graphElement;
					System.Object edgeTraversal = myAuxTravesalMap[edge];
					
					// First visit: the edge gets a default body and equalized labels, is marked as
					// updated, then cascades. It is marked as visited only after that recursive
					// call returns.
					if (edgeTraversal == null)
					{
						edge.calculateDefaultBody();
						
						bool updateNeeded = true;
						if (updateNeeded)
						{
							myAuxUpdateResultMap[edge] = SIGN;
							
							EdgesUtil.equalizeLabels(edge);
							
							CascadeUpdater.update(edge, myIgnoreIds, myUpdatedElements);
						}
						
						myAuxTravesalMap[edge] = SIGN;
					}
					else if (myAuxUpdateResultMap[edge] != null)
					{
						// A later visit to an edge already marked updated, such as its second
						// listing in the enumeration, only repositions its labels.
						edge.positionLabels();
					}
				}
				
				myIndex++;
			}
			
			/// <summary>
			/// Ignored edges are removed as the loop runs, and the index is decremented so the next
			/// edge is not skipped. For each other edge, the core end touching the guide element is
			/// set to Point.Empty: the first segment's OutPoint when the edge starts there,
			/// otherwise the last segment's InPoint.
			/// </summary>
			public virtual System.Collections.IEnumerator elements()
			{
				IList incidentEdges = myParentGraph.getIncidentEdges(myGuideElementId);
				
				for (int edgeNumber = 0; edgeNumber < incidentEdges.Count; edgeNumber++)
				{
					Edge edge = (Edge) incidentEdges[edgeNumber];
					
					if (myIgnoreIds != null && myIgnoreIds.Contains(edge.Id))
					{
						incidentEdges.RemoveAt(edgeNumber--);
					}
					else if (edge.startsWith(myGuideElementId))
					{
						EdgeSegmentLine firstSegment = edge.Body.FirstCoreSegment;
						if (firstSegment != null)
						{
							firstSegment.OutPoint = Point.Empty;
						}
					}
					else
					{
						EdgeSegmentLine lastSegment = edge.Body.LastCoreSegment;
						if (lastSegment != null)
						{
							lastSegment.InPoint = Point.Empty;
						}
					}
				}

                VertexUtil vUtil = VertexUtil.getVertexUtil();
				
				// Only a vertex guide has children collected. A child is external when it is a
				// vertex label and its float constraint 3 equals 4.
				if (myParentGraph.containsVertex(myGuideElementId))
				{
					IList allChildren = myParentGraph.getChildren(myGuideElementId);
					
					for (int childInd = 0; childInd < allChildren.Count; childInd++)
					{
						Vertex child = (Vertex) allChildren[childInd];
						
						if (vUtil.isVertexLabel(child.getDescriptor()) && (child.getDescriptor().Constraints.getFloatConstraint(3) == 4d))
						{
							myExternalChildren.Add(child);
						}
					}
				}
				
				bool incEdgesExits = incidentEdges.Count != 0;
				bool extChildrenExist = myExternalChildren.Count != 0;
				
				// Order: external children, then the incident edges as they are, then the list
				// from sortedIncidentEdges. An edge in both lists is met twice, and the second
				// visit only repositions labels.
				System.Collections.ArrayList descendants = new System.Collections.ArrayList();
				
				System.Collections.ICollection sortedChildren = (extChildrenExist)?myExternalChildren:CollectionUtil.EMPTY_LIST;
				System.Collections.ICollection otherChildren = (incEdgesExits)?incidentEdges:CollectionUtil.EMPTY_LIST;
				System.Collections.ICollection sortedIncEdges = (incEdgesExits)?LayoutAccess.UtilManager.GraphUtil.sortedIncidentEdges(incidentEdges):CollectionUtil.EMPTY_LIST;
				
				descendants.AddRange(sortedChildren);
				descendants.AddRange(otherChildren);
				descendants.AddRange(sortedIncEdges);
				
				// Returns the shared empty iterator when there are neither incident edges nor
				// external children.
				if (!incEdgesExits && !extChildrenExist)
				{
					return CollectionUtil.EMPTY_ITERATOR;
				}
				
				return descendants.GetEnumerator();
			}
		}
		#endregion
	}
	#endregion
}
