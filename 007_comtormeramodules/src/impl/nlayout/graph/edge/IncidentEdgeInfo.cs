/*
 * Describes how one edge meets one side of a vertex rectangle. The static factory checks that the
 * edge's end core segment touches that side, then records where it attaches, its guide point, its
 * slope and a three-way case. Both points are reduced to the single coordinate selected for the
 * side; the slope and the case names come from SimpleLinearAttacher. clear resets fields to
 * sentinel values.
 */
using System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph.edge {
	using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
	using LineSegment = com.tormera.modules.nlayout.geometry.LineSegment;
	using Edge = com.tormera.modules.nlayout.graph.Edge;
	using SimpleEdgeBody = com.tormera.modules.nlayout.graph.edge.SimpleEdgeBody;
	using EdgeSegmentLine = com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine;
	using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;

	internal class IncidentEdgeInfo {
	  private Edge myEdge;
	  private GraphElementId myMainVertexId;
	  private int myAttachPoint;
	  private int myGuidePoint;
	  private double myTG;
	  private sbyte myGuideCase;

	  public virtual int AttachPoint {
		  get {
			  return myAttachPoint;
		  }
		  set {
			  myAttachPoint = value;
		  }
	  }

	  public virtual int GuidePoint {
		  get {
			  return myGuidePoint;
		  }
		  set {
			  myGuidePoint = value;
		  }
	  }


	  public virtual sbyte GuideCase {
		  get {
			  return myGuideCase;
		  }
		  set {
			  myGuideCase = value;
		  }
	  }


	  private GraphElementId MainVertexId {
		  set {
			  myMainVertexId = value;
		  }
	  }

	  public virtual double TG {
		  get {
			  return myTG;
		  }
		  set {
			  myTG = value;
		  }
	  }

	  public IncidentEdgeInfo() {
	  }

	  /// <summary>
	  /// Returns null when the edge is null or has an empty body, has no core segments, its end
	  /// segment is invalid, or the attach point is not on the given side (tolerance 0).
	  /// </summary>
	  public static IncidentEdgeInfo createInfoIfAttachIsValid(Edge edge, GraphElementId mainVertexId, Rectangle mainVertexShape, sbyte mainAttachSide, LineSegment mainAttachSideSegment) {
		if (edge == null || edge.Body.Empty) {
		  return null;
		}

		SimpleEdgeBody edgeBody = edge.Body;
		int coreSegmentsCount = edgeBody.CoreSegmentsAmount;

		if (coreSegmentsCount < 1) {
		  return null;
		}


		EdgeSegmentLine mainAttachCoreSegment;
		Point mainAttachPoint;
		Point guidePoint;
		// An edge starting at the main vertex attaches there through the first core segment's
		// OutPoint and is guided by its InPoint. Otherwise the last segment is used with the roles
		// swapped.
		if (edge.startsWith(mainVertexId)) {
		  mainAttachCoreSegment = edgeBody.FirstCoreSegment;
		  if (!mainAttachCoreSegment.Valid) {
			return null;
		  }
		  mainAttachPoint = mainAttachCoreSegment.OutPoint;
		  guidePoint = mainAttachCoreSegment.InPoint;
		} else {
		  mainAttachCoreSegment = edgeBody.LastCoreSegment;
		  if (!mainAttachCoreSegment.Valid) {
			return null;
		  }
		  mainAttachPoint = mainAttachCoreSegment.InPoint;
		  guidePoint = mainAttachCoreSegment.OutPoint;
		}

		if (!BoxInfo.pointBelongToSide(mainVertexShape, mainAttachSide, mainAttachPoint, 0)) {
		  return null;
		}


		IncidentEdgeInfo incInfo = new IncidentEdgeInfo();
		incInfo.setEdge(edge);
		incInfo.MainVertexId = mainVertexId;
		// Attach and guide points are both reduced to the coordinate this flag selects for the
		// side, so they can be compared directly.
		bool isVarCoord = BoxInfo.getSideVariableCoordinate(mainAttachSide);
		incInfo.AttachPoint = BoxInfo.getPointCoordinate(mainAttachPoint, isVarCoord);
		incInfo.TG = SimpleLinearAttacher.Instance.getTG(mainAttachPoint, guidePoint);
		incInfo.GuidePoint = BoxInfo.getPointCoordinate(guidePoint, isVarCoord);

		// This recomputes the GuidePoint coordinate. The sign of its distance from the side
		// segment picks the case: 0 if negative, 1 if zero, 2 if positive.
		double guideD = mainAttachSideSegment.getDistance(BoxInfo.getPointCoordinate(guidePoint, BoxInfo.getSideVariableCoordinate(mainAttachSide)));
		if (guideD == 0.0d) {
		  incInfo.GuideCase = 1;
		} else if (guideD < 0.0d) {
		  incInfo.GuideCase = 0;
		} else {
		  incInfo.GuideCase = 2;
		}
		return incInfo;
	  }

	  public virtual void clear() {
		myEdge = null;
		myMainVertexId = null;
		// Sentinels mark the fields unset; GuideCase keeps its old value.
		myGuidePoint = int.MinValue;
		myAttachPoint = int.MinValue;
		myTG = double.NegativeInfinity;
	  }

	  public virtual Edge getEdge() {
		return myEdge;
	  }

	  private void setEdge(Edge edge) {
		myEdge = edge;
	  }

	  public override string ToString() {
		_ = SimpleLinearAttacher.Instance;
		return "\nincidence info: " + "\n edge = " + myEdge + "\n\t inc vertex id = " + myMainVertexId + "\n\t attach paint = " + myAttachPoint + "\n\t guide paint = " + myGuidePoint + "\n\t tg (slope ration) = " + myTG + "\n\t edge case = " + SimpleLinearAttacher.getEdgeCaseName(myGuideCase) + "\n";
	  }
	}
}
