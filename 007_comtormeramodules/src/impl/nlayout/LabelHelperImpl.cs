using System;
using System.Collections;
using System.Drawing;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.impl.nlayout.graph.edge;
using com.tormera.modules.impl.nlayout.util;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout {

	/// <summary>
	/// <p>Positions the labels of an edge along its core segments.</p>
	/// <p>Labels are grouped by their position constraint (start, middle or end of the edge)
	/// and by whether they go over or under the edge. For every group a list of guide points
	/// is built with a <see cref="PlaneSegmentStepper"/>; each label is tried at successive
	/// guide/beacon pairs until its bounds intersect no controlled shape, no positioned label
	/// and no core segment.</p>
	/// <p>Weighted labels start from the point that lies at the given fraction of the
	/// core length.</p>
	/// </summary>
	public class LabelHelperImpl : LabelHelper {
		protected internal static readonly double INF_SQRT;
		
		protected internal const sbyte STEP_SIZE = 10;
		protected internal const sbyte DISTANCE_DELTA = 3;
		protected internal const sbyte DEPTH_BOTTOM = 11;
		protected internal const sbyte FIRST_QUADRANT = 1;
		protected internal const sbyte SECOND_QUADRANT = 2;
		protected internal const sbyte THIRD_QUADRANT = 3;
		protected internal const sbyte FOURTH_QUADRANT = 4;
		protected internal const int THRESHOLD_TOTAL_WIDTH = 122;
		protected internal Edge myEdge;
		protected internal Graph myParentGraph;
		/// <summary>
		/// First index: 0 = start group, 1 = middle group, 2 = end group. Second index: 0 = over, 1
		/// = under. A null list means no labels of that kind.
		/// </summary>
		protected internal IList[][] myGroupedLabels = new System.Collections.IList[3][];
		protected internal Rectangle myControlRect;
		protected internal ArrayList myCoreSegments;
		protected internal ArrayList myShapesToControl;
		protected internal IList myPositionedLabes;
		/// <summary>
		/// One guide point list per group, filled by prepareRegularSteppers.
		/// </summary>
		protected internal IList[] myGuidePositions = new System.Collections.IList[3];
		/// <summary>
		/// Per group, the guide index the next label of that group starts from.
		/// </summary>
		protected internal int[] myCurrentGuideIndex = new int[3];
		/// <summary>
		/// Per group, the fallback guide and beacon used when no free position is found.
		/// </summary>
		protected internal Point[][] mySafeGuidesAndBeacons = new System.Drawing.Point[3][];
		protected internal IList myPositionedOrientedLabes;
		protected internal Hashtable myWeightedLabels;
		/// <summary>
		/// Index of the last guide that steps from the center towards the end in the middle group.
		/// Later indices step towards the start.
		/// </summary>
		protected internal int myReverseDirectionMark;
		protected internal int myTotalLabelWidth;
		protected internal PlaneLine myAuxLine;
		protected internal Rectangle myAuxShape;
		protected internal System.Text.StringBuilder myLog;

		static LabelHelperImpl() {
			// Square root of the largest double, less 3. A slope above this would overflow when
			// squared in cos, so sin and cos return 1 and 0 for it directly.
			INF_SQRT = System.Math.Sqrt(double.MaxValue) - 3;
		}

		public LabelHelperImpl() {
			InitBlock();
		}

		private void InitBlock() {
			for (int i = 0; i < 3; ++i) {
				myGroupedLabels[i] = new System.Collections.IList[2];
			}
			for (int i = 0; i < 3; ++i) {
				mySafeGuidesAndBeacons[i] = new System.Drawing.Point[2];
			}
		}
		public virtual void  positionLabels(Edge edge) {
			if (edge == null) {
				return ;
			}
			myPositionedLabes = new System.Collections.ArrayList();
			
			IList labels = edge.Labels;
			if (CollectionUtil.listIsEmpty(labels)) {
				return ;
			}
			IList coreSegments = edge.Body.coreSegments();
			if (coreSegments.Count == 0) {
				return ;
			}
			
			myLog = LoggingCenter.createBuffer(LoggingCenter.LabelHelperLogger, 0);
			try {
				myEdge = edge;
				LoggingCenter.appendToBuffer(LoggingCenter.StartSimbol, myLog);
				LoggingCenter.appendToBuffer("\n[in]edge = ", edge, myLog);
				LoggingCenter.appendToBuffer("\n[in]edge.start = ", edge.getStart(), myLog);
				LoggingCenter.appendToBuffer("\n[in]edge.end = ", edge.getEnd(), myLog);
				
				myParentGraph = myEdge.ParentGraph;
				myCoreSegments = new System.Collections.ArrayList();
				myCoreSegments.AddRange(coreSegments);
				LoggingCenter.appendToBuffer("core segments = \n", myLog != null ? CollectionUtil.printList(myCoreSegments, ObjectPrinter.NewLinePrinter.Printer) : "_", myLog);
				validateCoreSegments();
				LoggingCenter.appendToBuffer("core segments [validated] = \n", myLog != null ? CollectionUtil.printList(myCoreSegments, ObjectPrinter.NewLinePrinter.Printer) : "_", myLog);
				
				
				int neighbourhood = 0;
				for (int i = 0; i < labels.Count; ++i) {
					Label label = (Label) labels[i];
					// The neighbourhood is the largest width or height of any label of the edge.
					// The control rectangle is widened by this amount so that any label position
					// near the core is covered.
					neighbourhood = System.Math.Max(neighbourhood, label.getDescriptor().Width);
					neighbourhood = System.Math.Max(neighbourhood, label.getDescriptor().Height);
					myTotalLabelWidth += label.getDescriptor().Width;
					ConstraintSet cs = label.getDescriptor().Constraints;
					// Position constraint 8 marks a label that keeps its current bounds. Those
					// bounds are only recorded as an obstacle. Value 2 marks a weighted label. All
					// other values go into the start, middle or end group.
					sbyte position = (sbyte)cs.getFloatConstraint(1);
					if (position == 8) {
						myPositionedLabes.Add(label.getBoundsTo(Rectangle.Empty));
					} else if (position == 2) {
						prepareWeightedLabel(label);
					} else {
						// Group index comes from constraint 0 and side index from constraint 4.
						// See the two getIndex overloads for the mappings.
						int groupIndex = getIndex((sbyte)cs.getFloatConstraint(0));
						int type = getIndex(cs.getBoolConstraint(4)); 
						IList group = myGroupedLabels[groupIndex][type];
						if (group == null) {
							group = new System.Collections.ArrayList();
							myGroupedLabels[groupIndex][type] = group;
						}
						group.Add(label);
					}
				}
				logGroups();
				
				initControlRect(neighbourhood);
				LoggingCenter.appendToBuffer("control rect = ", myControlRect, myLog);
				findShapesToControl();
				LoggingCenter.appendToBuffer("shapes to control = \n ", myLog != null ? CollectionUtil.printList(myShapesToControl, null) : "", myLog);
				// The inner arrays are created in the constructor and are never set to null, so
				// guides are prepared for all three groups.
				for (int i = 0; i < myGroupedLabels.Length; ++i) {
					IList[] groupLabels = myGroupedLabels[i];
					if (groupLabels != null) {
						prepareRegularSteppers(i);
                        // The first guide/beacon pair of a group is kept as the fallback position
                        // for labels of that group that find no free place.
                        mySafeGuidesAndBeacons[i][0] = ((Point)myGuidePositions[i][0]);
                        mySafeGuidesAndBeacons[i][1] = ((Point)myGuidePositions[i][1]);
						positionGroup(i);
					}
				}
				
				positionWeightedLabels();
			} finally {
				// This runs even when positioning throws, so the log is always flushed and the
				// per-edge state cleared.
				LoggingCenter.appendToBuffer("--> [out] edge.labels = ", myLog == null?"":CollectionUtil.printList(edge.Labels, ObjectPrinter.NewLinePrinter.Printer), myLog);
				LoggingCenter.appendToBuffer(LoggingCenter.EndSymbol, myLog);
				LoggingCenter.LabelHelperLogger.log(0, LoggingCenter.clearBuffer(myLog));
				// All per-edge fields are reset here, so one instance can be reused for the next
				// edge.
				clear();
			}
		}
        
        // ------------------ WEIGHTED SECTION ---------------------------
        
        private void  positionWeightedLabels()
		{
			if (myWeightedLabels == null)
				return ;
			
			LoggingCenter.appendToBuffer("weighted lebales", LoggingCenter.Points, myLog);
			System.Collections.IEnumerator it = myWeightedLabels.Keys.GetEnumerator();
			while (it.MoveNext())
			{
				Label current = (Label) it.Current;
				IList guides = (IList) myWeightedLabels[current];
				//process "over" positions first
				bool notPlaced = traverseLabel(current, guides, 3, true);
				//if the label was not placed, process "under" positions
				if (notPlaced)
				{
					myCurrentGuideIndex[0] = 0;
					traverseLabel(current, guides, 3, false);
				}
			}
		}
        
        // ............ weighted label position determinig ..........................
        
        /// <summary>
        /// <p>Makes sure that the core is long enough for label positioning: if the total
        /// length of the core segments is below the minimum, an extension of the first
        /// core segment is inserted before it.</p>
        /// </summary>
        private void  validateCoreSegments()
		{
			int length = 0;
			const int minLength = 56;
			
			for (int i = 0; i < myCoreSegments.Count; ++i)
			{
				EdgeSegmentLine coreSegment = (EdgeSegmentLine) myCoreSegments[i];
				// Lengths are summed cumulatively. Once the minimum of 56 is reached, the segments
				// are left unchanged.
				length = (int) ((length + GraphicalUtil.distance(coreSegment.OutPoint, coreSegment.InPoint)));
				if (length >= minLength)
				{
					return ;
				}
			}
			
			EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[0];
			int hypotesus = (int) GraphicalUtil.distance(line.OutPoint, line.InPoint);
			Point outPoint = line.OutPoint;
			Point auxInPoint = System.Drawing.Point.Empty;
			Point auxOutPoint = System.Drawing.Point.Empty;
			auxOutPoint = outPoint;
			
			// A zero-length first segment has no direction, so the extension is placed straight
			// down in the Y direction from its out point.
			if (hypotesus == 0)
			{
				auxInPoint = new Point(outPoint.X, outPoint.Y + minLength);
			}
			else
			{
				// The negative factor extends the line backwards past its out point by minLength.
				// For example, a 28-pixel segment gives k = 2, and the new in point lies 56 pixels
				// behind the out point.
				double k = ((double) minLength) / hypotesus;
				auxInPoint = GraphicalUtil.inPoint(line.OutPoint, line.InPoint, - k);
			}
			// The inserted segment ends at the old first segment's out point, so the core stays
			// continuous. The core is then at least 56 long.
			myCoreSegments.Insert(0, new EdgeSegmentLineImpl(auxInPoint, auxOutPoint));
		}

        /// <summary>
        /// <p>Prepares the guides of a weighted label.
        /// Weighted label is positioned according to some weight coefficient w
        /// which is in the range [0.05, 0.95]; the label base point is placed at the point
        /// with edge length position = length[edge] * w. The core segment containing this
        /// point is found by subtracting the lengths of the preceding segments, and the
        /// stepper which starts from the found point is used to produce the guides.</p>
        /// </summary>
        /// <param name="label"></param>
        private void  prepareWeightedLabel(Label label)
		{
			if (myWeightedLabels == null)
			{
				myWeightedLabels = new System.Collections.Hashtable();
			}
			
			IList guides = new System.Collections.ArrayList();
			double weightCoefficient = label.getDescriptor().Constraints.getFloatConstraint(3);
			myWeightedLabels[label] = guides;
			// Clamped to [0.05, 0.95], so the start point never lies exactly at either end of the
			// core.
			weightCoefficient = System.Math.Max(weightCoefficient, 0.05);
			weightCoefficient = System.Math.Min(weightCoefficient, 0.95);
			int size = myCoreSegments.Count;
			int[] hypotesuses = new int[size];
			int length = 0;
			for (int i = 0; i < size; ++i)
			{
				EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[i];
				hypotesuses[i] = (int) GraphicalUtil.distance(line.OutPoint, line.InPoint);
				length += hypotesuses[i];
			}
			
			// Example: segments of length 40 and 60 with w = 0.5 give 50. Since 50 >= 40, 40 is
			// subtracted, and the point lies 10/60 of the way along the second segment.
			int lengthOfWayFromStart = (int) (length * weightCoefficient);
			
			LoggingCenter.appendToBuffer(" prepare weighted stppers", LoggingCenter.Points, myLog);
			for (int i = 0; i < hypotesuses.Length; ++i)
			{
				LoggingCenter.appendToBuffer("attachSegmentNo = " + i, myLog);
				LoggingCenter.appendToBuffer("lengthOfWayFromStart = " + lengthOfWayFromStart, myLog);
				// If rounding leaves the distance equal to the whole core length, no segment
				// matches and the guide list stays empty.
				if (lengthOfWayFromStart < hypotesuses[i])
				{
					EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[i];
					double attachPosition = ((double) lengthOfWayFromStart) / hypotesuses[i];
					LoggingCenter.appendToBuffer("attach position = " + attachPosition, myLog);
					Point mainCorePoint = GraphicalUtil.inPoint(line.OutPoint, line.InPoint, attachPosition);
					
					double distance = GraphicalUtil.distance(mainCorePoint, line.InPoint);
					const double diff = 27;
					// The beacon lies 27 pixels further towards the segment's in point. It sets
					// the direction the weighted label is aligned with.
					Point beaconGuidePoint = GraphicalUtil.inPoint(mainCorePoint, line.InPoint, diff / distance);
					
					PlaneSegmentStepper pss = new PlaneSegmentStepper();
					pss.reset(mainCorePoint, beaconGuidePoint, STEP_SIZE);
					
					CollectionUtil.appendToList(guides, pss);
					LoggingCenter.appendToBuffer("guides = ", guides, myLog);
					break;
				}
				lengthOfWayFromStart -= hypotesuses[i];
			}
			validateGuidePoisition(guides);
		}

		// .............. guide points determining..............................
        /// <summary>
        /// <p>Prepares the guide points for the labels which do not require
        /// core weighting. The start group (0) steps from the start of the core and
        /// the end group (2) from its end, each up to the middle of the core.
        /// The middle group (1) steps from the center of the middle core segment
        /// towards the end of the core and, after the reverse direction mark,
        /// from the same center towards the start of the core.</p>
        /// </summary>
        /// <param name="groupIndex"></param>
		private void  prepareRegularSteppers(int groupIndex)
		{
			IList guidePositions = myGuidePositions[groupIndex];
			if (guidePositions == null)
			{
				guidePositions = new System.Collections.ArrayList();
				myGuidePositions[groupIndex] = guidePositions;
			}
			
			PlaneSegmentStepper pss = new PlaneSegmentStepper();
			
			int size = myCoreSegments.Count;
			
			// Groups 0 and 2 are handled here; group 1 is handled in the other branch. Group 0
			// walks forwards over out points, and group 2 walks backwards over in points.
			if (groupIndex % 2 == 0)
			{
				IList list = new System.Collections.ArrayList();
				//indepent on size we will traverse not more then for size / 2 rounded to high integer
				bool isFromEnd = groupIndex == 0;
				int firstIndex = isFromEnd ? 0 : size - 1;
				//+1 if number elements is even (because we have to select center element and one its neighbour
				int halfSize = roundHalf(size) + ((size % 2 == 0)?1:0); 
				int groupDirection = isFromEnd ? 1 : - 1;
				int index = firstIndex;
				for (int groupCounter = halfSize; groupCounter > 0; --groupCounter, index += groupDirection)
				{
					EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[index];
					Point candidate = isFromEnd ? line.OutPoint : line.InPoint; 
					list.Add(candidate);
				}
				//sice we stepped one step further
				if (size % 2 == 1)
				{
					// For an odd count, the walk ends at the center of the middle segment. The
					// loop has already advanced index one past it, so one direction step is
					// undone.
					list.Add(fillPointWithCenter((EdgeSegmentLine) myCoreSegments[index - groupDirection]));
				}
				
				for (int i = 0; i < list.Count - 1; ++i)
				{
                    pss.reset((Point)list[i], ((Point)list[(i + 1)]), (int)STEP_SIZE);
                    CollectionUtil.appendToList(guidePositions, pss);
				}
			}
			else
			{
				int center = size / 2;
				IList inner = new System.Collections.ArrayList(); // from center towards the end
				IList outter = new System.Collections.ArrayList(); // from center towards the start
				
				//--- if even number of elements then select element with max legth as a center
				if (size % 2 == 0)
				{
					EdgeSegmentLine lhs = (EdgeSegmentLine) myCoreSegments[center - 1];
					EdgeSegmentLine rhs = (EdgeSegmentLine) myCoreSegments[center];
					if (GraphicalUtil.distance(lhs.OutPoint, lhs.InPoint) > GraphicalUtil.distance(rhs.OutPoint, rhs.InPoint))
					{
						--center;
					}
				}
				
				// The loop runs until both directions are exhausted. Each direction stops adding
				// points once it leaves the list.
				for (int iterator = center, reverseIterator = center; iterator < myCoreSegments.Count || reverseIterator > - 1; ++iterator, --reverseIterator)
				{
					if (iterator < myCoreSegments.Count)
					{
						inner.Add(((EdgeSegmentLine) myCoreSegments[iterator]).InPoint);
					}
					if (reverseIterator > - 1)
					{
						outter.Add(((EdgeSegmentLine) myCoreSegments[reverseIterator]).OutPoint);
					}
				}
				
				EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[center];
				Point centerPoint = fillPointWithCenter(line);
				
				// both sequences start from the center of the central core segment
				inner.Insert(0, centerPoint);
				outter.Insert(0, centerPoint);
				
				for (int i = 0; i < inner.Count - 1; ++i)
				{
					Point current = (Point) inner[i];
					Point following = (Point) inner[i + 1];
					pss.reset(current, following, STEP_SIZE);
					CollectionUtil.appendToList(guidePositions, pss);
				}
				
				// Everything up to this index steps towards the end of the core.
				myReverseDirectionMark = guidePositions.Count - 1;
				
				for (int i = 0; i < outter.Count - 1; ++i)
				{
					Point current = (Point) outter[i];
					Point following = (Point) outter[i + 1];
					pss.reset(current, following, STEP_SIZE);
					CollectionUtil.appendToList(guidePositions, pss);
				}
				
				// The first guide of the outer part equals the center point that ended... rather,
				// equals the center point already present at the start of the inner part, so it is
				// removed.
				guidePositions.RemoveAt(myReverseDirectionMark + 1);
			}
			validateGuidePoisition(guidePositions);
		}
		
		// ----- common utils ------
		
		/// <summary>
		/// <p>Removes consecutive equal guide positions. If only one position is left,
		/// the end points of the first core segment are used as guide positions instead.</p>
		/// </summary>
		/// <param name="guidePositions"></param>
		private void  validateGuidePoisition(IList guidePositions)
		{
			for (int i = 0; i < guidePositions.Count - 1; ++i)
			{
				Point point = (Point) guidePositions[i];
				if (((Point) guidePositions[i + 1]).Equals(point))
				{
					guidePositions.RemoveAt(i + 1);
					// Stepping back re-checks the same index after a removal, so runs of three or
					// more equal points collapse to one.
					--i;
				}
			}
			
			// An empty list is left as is. Only a list of exactly one point gets the first core
			// segment's end points as a two-point fallback.
			if (guidePositions.Count != 1)
			{
				return ;
			}
			
			{
				EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[0];
				guidePositions[0] = line.OutPoint;
				Point corePoint = line.InPoint;
				guidePositions.Add(corePoint);
			}
		}
		
		// core points generating for sequences with odd number of core points
		private int roundHalf(int size)
		{
			return (int)System.Math.Round(size / 2.0, System.MidpointRounding.AwayFromZero);
		}
		
		private System.Drawing.Point fillPointWithCenter(EdgeSegmentLine line)
		{
			Point groupeCenter;
			Point outPoint = line.OutPoint;
			// Integer halving rounds towards zero. For example, (3 + 6) / 2 gives 4.
			groupeCenter = new Point((outPoint.X + line.InPoint.X) / 2, (line.OutPoint.Y + line.InPoint.Y) / 2);
			return groupeCenter;
		}

		
		// .... post position of labels after we have got all the guides ...
        /// <summary>
        /// <p>Positions the "over" and "under" labels of the given group
        /// along the guides of this group.</p>
        /// </summary>
        /// <param name="groupIndex"></param>
		private void  positionGroup(int groupIndex)
		{
			IList[] currentLabels = myGroupedLabels[groupIndex];
			IList currentGuides = myGuidePositions[groupIndex];
			
			IList improvedCurrentGuides = null;
			
			IList overs = currentLabels[getIndex(true)];
			IList unders = currentLabels[getIndex(false)];
			
			bool hasOver = overs != null, hasUnder = unders != null;
			// When both sides are present, or for the middle group, the under side walks its own
			// list holding the same points.
			if ((hasOver && hasUnder) || ((hasOver || hasUnder) && groupIndex == 1))
			{
				improvedCurrentGuides = new System.Collections.ArrayList();
				for (int iterator = 0; iterator < currentGuides.Count; ++iterator)
				{
					System.Drawing.Point point = (System.Drawing.Point) currentGuides[iterator];
					System.Drawing.Point improvedPoint = System.Drawing.Point.Empty;
					improvedPoint = new Point(point.X, point.Y);
					improvedCurrentGuides.Add(improvedPoint);
				}
			}
			else
			{
				improvedCurrentGuides = currentGuides;
			}
			
			if (myAuxLine == null)
			{
				myAuxLine = new PlaneLine();
			}
			
			if (myAuxShape.IsEmpty)
			{
				myAuxShape = new Rectangle();
			}
			
			myCurrentGuideIndex[groupIndex] = 0;
			// middle group with only one kind of labels: the labels which were not placed
			// are tried once more on the other side of the edge
			if (groupIndex == 1 && hasOver != hasUnder)
			{
				if (hasOver && !hasUnder)
				{
					
					IList notPlaced = traverse(overs, currentGuides, groupIndex, true);
					if (notPlaced.Count != 0)
					{
						myCurrentGuideIndex[groupIndex] = 0;
						traverse(notPlaced, improvedCurrentGuides, groupIndex, false);
					}
				}
				else
				{
					IList notPlaced = traverse(unders, improvedCurrentGuides, groupIndex, false);
					if (notPlaced.Count != 0)
					{
						myCurrentGuideIndex[groupIndex] = 0;
						traverse(notPlaced, currentGuides, groupIndex, true);
					}
				}
			}
			else
			{
				// that the case of "regular labels"
				if (hasOver)
				{
					traverse(overs, currentGuides, groupIndex, true);
				}
				if (hasUnder)
				{
					traverse(unders, improvedCurrentGuides, groupIndex, false);
				}
			}
		}

        /// <summary>
        /// <p>Positions every label of the list along the given guides.</p>
        /// </summary>
        /// <param name="labels"></param>
        /// <param name="guides"></param>
        /// <param name="groupIndex"></param>
        /// <param name="isOver"></param>
        /// <returns>the labels for which no free position was found</returns>
		private IList traverse(IList labels, IList guides, int groupIndex, bool isOver)
		{
			IList notPlaced = new System.Collections.ArrayList();
			
			for (int labelIterator = 0; labelIterator < labels.Count; ++labelIterator)
			{
				Label label = (Label) labels[labelIterator];
				bool placeCurrent = traverseLabel(label, guides, groupIndex, isOver);
				if (placeCurrent)
				{
					notPlaced.Add(label);
				}
			}
			
			return notPlaced;
		}
		
		/// <summary>
		/// <p>Tries the label at successive guide/beacon pairs and fixes it at the first position
		/// which intersects nothing. When the end of the guides is reached, the last beacon is
		/// moved aside and the traversal starts over, at most DEPTH_BOTTOM times. If no free
		/// position is found, the label is placed at the safe guide and beacon.</p>
		/// </summary>
		/// <param name="label"></param>
		/// <param name="guides"></param>
		/// <param name="groupIndex"></param>
		/// <param name="isOver"></param>
		/// <returns>true if the label has not been placed at a free position</returns>
		private bool traverseLabel(Label label, IList guides, int groupIndex, bool isOver)
		{
			LoggingCenter.appendToBuffer("....traverse label", LoggingCenter.Points, myLog);
			LoggingCenter.appendToBuffer("-->[in] label = ", label, myLog);
			LoggingCenter.appendToBuffer("-->[in] group index = " + groupIndex, myLog);
			LoggingCenter.appendToBuffer("-->[in] is over = " + isOver, myLog);
			LoggingCenter.appendToBuffer("-->[in] groups.size() = " + guides.Count, myLog);
			LoggingCenter.appendToBuffer("-->[in] myReverseMark = " + myReverseDirectionMark, myLog);
			LoggingCenter.appendToBuffer("-->[in] start index = " + (groupIndex < 3?myCurrentGuideIndex[groupIndex]:0), myLog);
			//try to determine label position rotation
			bool isOriented = label.getDescriptor().Constraints.getBoolConstraint(1);
			Point notSafeGuide = Point.Empty;
			Point notSafeBeacon = Point.Empty;
			if (groupIndex < 3)
			{
				notSafeGuide = mySafeGuidesAndBeacons[groupIndex][0];
				notSafeBeacon = mySafeGuidesAndBeacons[groupIndex][1];
			}
			else
			{
				notSafeGuide = Point.Empty;
				notSafeBeacon = Point.Empty;
				notSafeGuide = (Point) guides[0];
				notSafeBeacon = (Point) guides[1];
			}
			
			bool notPlaced = true;
			int curDepth = 0;
			// Labels of a regular group continue from the guide index where the previous label of
			// the same group stopped, so later labels are tried further along the core. Weighted
			// labels (group index 3 or more) always start at 0.
			for (int j = groupIndex >= 3 ? 0 : myCurrentGuideIndex[groupIndex]; j < guides.Count - 1; ++j)
			{
				LoggingCenter.appendToBuffer("## j = " + j, myLog);
				if (groupIndex < 3)
				{
					// The next index is stored before the test, so a label placed at guide j
					// leaves the following label to start at j + 1.
					myCurrentGuideIndex[groupIndex] = j + 1;
				}
				//guides after the reverse direction mark of the middle group run in reverse direction
				bool rule = groupIndex == 1 && j > myReverseDirectionMark;
				LoggingCenter.appendToBuffer("reverse = " + rule, myLog);
				
				Point guide = (Point) guides[j];
				Point beacon = (Point) guides[j + 1];
				LoggingCenter.appendToBuffer(".guide = ", guide, myLog);
				LoggingCenter.appendToBuffer(".beacon = ", beacon, myLog);
				
				double tgSlopeRatio = getTgSlopeRatio(guide, beacon);
				
				LoggingCenter.appendToBuffer("tgSlopeRatio = " + tgSlopeRatio, myLog);
				bool slopeCase = getSlopeCase(tgSlopeRatio);
				LoggingCenter.appendToBuffer("slopeCase = ", BoxInfo.getCoordinateName(slopeCase), myLog);
				
				//the last item in reverse list points does not require any calculation(duplicate)
				bool skipRule = j == myReverseDirectionMark && groupIndex == 1 && guides.Count >= 3;
				LoggingCenter.appendToBuffer("skip rule = " + skipRule, myLog);
				bool intersects;
				if (!skipRule)
				{
					placeLabel(guide, label, tgSlopeRatio, beacon, groupIndex, isOver);
					LoggingCenter.appendToBuffer("--> placed label shape = ", myAuxShape, myLog);
					if (isOriented)
					{
						intersects = findIntersectedShapesOriented(guide, beacon);
					}
					else
					{
						intersects = findIntersectedShapes();
					}
					// A true result means the tried bounds overlap an obstacle, and the guide is
					// moved one step further out.
					LoggingCenter.appendToBuffer("intersects = " + intersects, myLog);
					//found correct position
					if (!intersects)
					{
						doFinalPositioning(label, guide, beacon, rule);
						notPlaced = false;
						moveGuide(slopeCase, ref guide, beacon, isOver);
						break;
					}
				}
				
				int storedX = guide.X;
				int storedY = guide.Y;
				moveGuide(slopeCase, ref guide, beacon, isOver);
				
				//at the end of the guides the last beacon is moved aside and the traversal starts over
				if (j == guides.Count - 2)
				{
					Point storedGuide = new Point(storedX, storedY);
					// inPoint with factor 2 gives the point one guide-to-beacon distance past the
					// beacon. The beacon is then pushed one step aside relative to that point.
					Point newBeacon = GraphicalUtil.inPoint(storedGuide, beacon, 2);
					moveGuide(slopeCase, ref beacon, newBeacon, isOver);
					storedGuide = Point.Empty;
					newBeacon = Point.Empty;
					// curDepth starts at 0 and the pass restarts while it is at most DEPTH_BOTTOM.
					// That makes at most 13 passes over the guides before giving up.
					if (curDepth > DEPTH_BOTTOM)
					{
						j = guides.Count;
						break;
					}
					else
					{
						// The loop's ++j turns -1 into 0, so the next pass starts at the first
						// guide.
						j = - 1; // reset j back to the start
						++curDepth;
						LoggingCenter.appendToBuffer(".curDepth = " + curDepth, myLog);
					}
				}
			}
			
			// no free position found: the label is placed at the safe guide
			if (notPlaced)
			{
				double tgSlopeRatio = getTgSlopeRatio(notSafeGuide, notSafeBeacon);
				// The fallback position is always computed with the middle-group layout (group
				// index 1), whatever group the label belongs to.
				placeLabel(notSafeGuide, label, tgSlopeRatio, notSafeBeacon, 1, isOver);
				doFinalPositioning(label, notSafeGuide, notSafeBeacon, false);
			}
			LoggingCenter.appendToBuffer("--> has not been placed = " + notPlaced, myLog);
			return notPlaced;
		}
		
		/// <summary>
		/// <p>Moves guide - one of guide pair points - by one step in the direction given by the slope case.</p>
		/// </summary>
		/// <param name="slopeCase"></param>
		/// <param name="guide"></param>
		/// <param name="beacon"></param>
		/// <param name="isOver"></param>
		private void  moveGuide(bool slopeCase, ref Point guide, Point beacon, bool isOver)
		{
			if (slopeCase)
			{
				// moving vertical
				if (isOver)
				{
					// Screen coordinates grow downwards, so "over" moves up with a negative Y.
					guide.Y -= STEP_SIZE;
				}
				else
				{
					guide.Y += STEP_SIZE;
				}
			}
			else
			{
				// moving horizontal
				bool relatesAsIorIII = pointRelatesAsIorIII(beacon.X - guide.X, beacon.Y - guide.Y);
				// For a horizontal move, the direction depends on the quadrant pair of the
				// guide-to-beacon vector and on the side, so that "over" and "under" move to
				// opposite sides of the line.
				if (relatesAsIorIII == isOver)
				{
					guide.X += STEP_SIZE;
				}
				else
				{
					guide.X -= STEP_SIZE;
				}
			}
			LoggingCenter.appendToBuffer("moved guide = ", guide, myLog);
		}
        // -------------  calc common sense ------------------------------------------

        /// <summary>
        /// <p>Sets the current label shape position into the label, sets the label rotation
        /// according to the slope and quadrant of the guide/beacon pair and remembers the
        /// label bounds (or polygon for oriented labels) as positioned.</p>
        /// </summary>
        /// <param name="label"></param>
        /// <param name="guide">last guide coordinates</param>
        /// <param name="beacon">last beacon coordinates</param>
        /// <param name="reverse">represents whether reverse direction was used</param>
		private void  doFinalPositioning(Label label, Point guide, Point beacon, bool reverse)
		{
			label.getDescriptor().setPosition(myAuxShape.X, myAuxShape.Y);
			// With reverse set, the rotation is computed from beacon to guide. This keeps labels
			// on the returning half of the middle group from being turned upside down.
			double tgSlopeRatio = reverse?getTgSlopeRatio(beacon, guide):getTgSlopeRatio(guide, beacon);
			Rotation rotation = label.getDescriptor().Rotation;
			sbyte quadrant = reverse?getQuadrant(guide.X - beacon.X, guide.Y - beacon.Y):getQuadrant(beacon.X - guide.X, beacon.Y - guide.Y);
			rotation.Cos = cos(tgSlopeRatio, quadrant);
			rotation.Sin = sin(tgSlopeRatio, quadrant);
			if (label.getDescriptor().Constraints.getBoolConstraint(1))
			{
				if (myPositionedOrientedLabes == null)
				{
					myPositionedOrientedLabes = new System.Collections.ArrayList();
				}
				// Oriented labels are stored only as rotated polygons. They are checked only by
				// findIntersectedShapesOriented, not by the rectangle checks.
				myPositionedOrientedLabes.Add(getPolygon(myAuxShape, label.getDescriptor().Rotation));
				return ;
			}
			
			myPositionedLabes.Add(label.getBoundsTo(Rectangle.Empty));
		}
		
		/// <summary>
		/// <p>Representes shape as polygon (corners rotated around the first corner).</p>
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="rotation"></param>
		/// <returns></returns>
		private Polygon getPolygon(Rectangle shape, Rotation rotation)
		{
			Polygon polygon = new Polygon();
			// Corner 11 is the rotation origin, and the other three corners are rotated around it.
			// The polygon stays anchored at that corner of the unrotated box.
			Point origin = BoxInfo.getCornerTo(shape, 11);
			polygon.addPoint(origin.X, origin.Y);
			Point tempPoint = BoxInfo.getCornerTo(shape, 13);
			GraphicalUtil.rotate(ref tempPoint, origin, rotation);
			polygon.addPoint(tempPoint.X, tempPoint.Y);
			tempPoint = BoxInfo.getCornerTo(shape, 15);
			GraphicalUtil.rotate(ref tempPoint, origin, rotation);
			polygon.addPoint(tempPoint.X, tempPoint.Y);
			tempPoint = BoxInfo.getCornerTo(shape, 17);
			GraphicalUtil.rotate(ref tempPoint, origin, rotation);
			polygon.addPoint(tempPoint.X, tempPoint.Y);
			return polygon;
		}
		
		/// <summary>
		/// <p>Checks whether current label shape coordinates (auxShape)
		/// intersects with other labels, edges and vertex.</p>
		/// </summary>
		/// <returns></returns>
		protected internal virtual bool findIntersectedShapes()
		{
			// looking for the shapes where label gets
			for (int shapeIterator = 0; shapeIterator < myShapesToControl.Count; ++shapeIterator)
			{
				Rectangle checkedShape = (Rectangle) myShapesToControl[shapeIterator];
				if (BoxInfo.boxesIntersect(myAuxShape, checkedShape))
				{
					return true;
				}
			}
			
			for (int labelIterator = 0; labelIterator < myPositionedLabes.Count; ++labelIterator)
			{
				if (BoxInfo.boxesIntersect(myAuxShape, (Rectangle) myPositionedLabes[labelIterator]))
				{
					return true;
				}
			}
			
			return intersectsWithEdge();
		}
		
		/// <summary>
		/// <p>Checks whether current label shape coordinates (auxShape) intersects
		/// with any core segment. The check is skipped when the total width of the
		/// edge labels reaches THRESHOLD_TOTAL_WIDTH.</p>
		/// </summary>
		/// <returns></returns>
		private bool intersectsWithEdge()
		{
			// Once the labels of the edge total 122 pixels or more in width, overlap with the
			// edge's own line is accepted.
			if (myTotalLabelWidth >= THRESHOLD_TOTAL_WIDTH)
			{
				return false;
			}
			for (int i = 0; i < myCoreSegments.Count; ++i)
			{
				EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[i];
				if (line.intersectsWithRectangle(myAuxShape))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
        /// <p>This code differs from findIntersectedShapes because here
        /// the rotation should be calculated for the start and end guide;
        /// the rotated label is checked against the positioned oriented labels.</p>
        /// </summary>
        /// <param name="startGuide"></param>
        /// <param name="endGuide"></param>
        /// <returns></returns>
		protected internal virtual bool findIntersectedShapesOriented(Point startGuide, Point endGuide)
		{
			// With no shapes in the control area, the check returns false before the polygon test
			// with earlier oriented labels is reached.
			if (CollectionUtil.listIsEmpty(myShapesToControl))
			{
				return false;
			}
			
			myAuxLine.setGeneratrixPoints(startGuide, endGuide);
			// Coincident or otherwise invalid guide points give no line, and the position is
			// accepted.
			if (!myAuxLine.Valid)
			{
				return false;
			}
			
			Rotation rotation = new Rotation();
			double tg = getTgSlopeRatio(startGuide, endGuide);
			sbyte quadrant = getQuadrant(endGuide.X - startGuide.X, endGuide.Y - startGuide.Y);
			rotation.Cos = cos(tg, quadrant);
			rotation.Sin = sin(tg, quadrant);
			
			// the current label is represented as rotated polygon and compared
			// with the polygons of the previously positioned oriented labels
			Polygon currentLabel = getPolygon(myAuxShape, rotation);
			if (myPositionedOrientedLabes != null)
			{
				for (int i = 0; i < myPositionedOrientedLabes.Count; ++i)
				{
					Polygon labelBound = (Polygon) myPositionedOrientedLabes[i];
					if (!labelBound.getIntersection(currentLabel).IsEmpty)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		// ---------  a little of maths to analyse what is going here-----
		
		/// <summary>
		/// <p>Returns true when the slope ratio is less than 1 (or undefined);
		/// in this case the guides are moved vertically.</p>
		/// </summary>
		/// <param name="tgSlopeRatio"></param>
		/// <returns></returns>
		private bool getSlopeCase(double tgSlopeRatio)
		{
			// A NaN ratio also gives true, because the comparison with 1 is false for NaN.
			return !(tgSlopeRatio >= 1);
		}
		
		/// <summary>
		/// <p>Calculates the absolute slope ratio of the line through both guides,
		/// 0 if the guides are equal.</p>
		/// </summary>
		/// <param name="startGuide"></param>
		/// <param name="endGuide"></param>
		/// <returns></returns>
		private double getTgSlopeRatio(Point startGuide, Point endGuide)
		{
			if (startGuide.Equals(endGuide))
			{
				return 0;
			}
			myAuxLine.setGeneratrixPoints(startGuide, endGuide);
			return System.Math.Abs(myAuxLine.ctgPHY());
		}
		
		/// <summary>
		/// <p>Calculates the label shape (auxShape) for the given guide and beacon.</p>
		/// </summary>
		/// <param name="mainPosition"></param>
		/// <param name="label"></param>
		/// <param name="tgSlopeRatio"></param>
		/// <param name="beacon"></param>
		/// <param name="groupIndex"></param>
		/// <param name="isOver"></param>
		private void  placeLabel(Point mainPosition, Label label, double tgSlopeRatio, Point beacon, int groupIndex, bool isOver)
		{
			LabelDescriptor labelData = label.getDescriptor();
			ConstraintSet cs = labelData.Constraints;
			bool slopeCase = getSlopeCase(tgSlopeRatio);
			if (cs != null && cs.getBoolConstraint(1))
			{
				placeLabelOriented(mainPosition, label, tgSlopeRatio, beacon, groupIndex);
				return ;
			}
			
			//define relative position for beacon
			int dX = beacon.X - mainPosition.X;
			int dY = beacon.Y - mainPosition.Y;
			int newX = labelData.X;
			int newY = labelData.Y;
			
			if (groupIndex == 1)
			{
				if (!slopeCase)
				{
					// Steep line in the middle group: the label is centred vertically on the
					// guide. It is pushed sideways by half the label height divided by the slope,
					// plus DISTANCE_DELTA.
					newY = mainPosition.Y - labelData.Height / 2;
					newX = mainPosition.X;
					// I quadrant, or III quadrant
					bool relatesAsIorIII = pointRelatesAsIorIII(dX, dY);
					if ((relatesAsIorIII && isOver == true) || (!relatesAsIorIII && !isOver == true))
					{
						newX += DISTANCE_DELTA + (int) (((labelData.Height) / tgSlopeRatio / 2));
					}
					else
					{
						newX -= DISTANCE_DELTA + (int) (labelData.Height / tgSlopeRatio / 2) + labelData.Width;
					}
				}
				else
				{
					// Flat line in the middle group: the label is centred horizontally on the
					// guide. It is pushed up or down by half the label width times the slope, plus
					// DISTANCE_DELTA. Over also subtracts the label height.
					newX = mainPosition.X - labelData.Width / 2;
					newY = mainPosition.Y;
					if (isOver)
					{
						newY -= DISTANCE_DELTA + (int) (labelData.Width * tgSlopeRatio / 2) + labelData.Height;
					}
					else
					{
						newY += DISTANCE_DELTA + (int) (labelData.Width * tgSlopeRatio / 2);
					}
				}
			}
			else if (groupIndex == 3)
			{
				// Weighted labels use the full, not halved, slope offset and ignore isOver here.
				// The side comes only from the quadrant pair of the guide-to-beacon vector.
				newY = mainPosition.Y;
				newX = mainPosition.X;
				bool relatesAsIorIII = pointRelatesAsIorIII(dX, dY);
				if (!slopeCase)
				{
					if (relatesAsIorIII)
					{
						newX += DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio));
					}
					else
					{
						newX -= DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio)) + labelData.Width;
					}
				}
				else
				{
					newY -= (DISTANCE_DELTA + labelData.Height);
					if (!relatesAsIorIII)
					{
						newY -= (int) (labelData.Width*tgSlopeRatio);
					}
				}
			}
			// beacon lies to the right of the guide
			else if (mainPosition.X < beacon.X)
			{
				bool relatesAsIorIII = pointRelatesAsIorIII(dX, dY);
				newY = mainPosition.Y;
				newX = mainPosition.X;
				if (!slopeCase)
				{
					if (relatesAsIorIII && (isOver == true))
					{
						newX += DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio));
					}
					else if (!relatesAsIorIII && (!isOver == true))
					{
						newX += DISTANCE_DELTA;
					}
					else if (relatesAsIorIII && (!isOver == true))
					{
						newX -= DISTANCE_DELTA + labelData.Width;
					}
					else
					{
						newX -= DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio)) + labelData.Width;
					}
				}
				else
				{
					if (relatesAsIorIII && (isOver == true))
					{
						newY -= DISTANCE_DELTA + labelData.Height;
					}
					else if (!relatesAsIorIII && (!isOver == true))
					{
						newY += DISTANCE_DELTA;
					}
					else if (relatesAsIorIII && (!isOver == true))
					{
						newY += DISTANCE_DELTA + (int) (labelData.Width * tgSlopeRatio);
					}
					else
					{
						newY -= DISTANCE_DELTA + ((int) (labelData.Width * tgSlopeRatio)) + labelData.Height;
					}
				}
			}
			else
			{
				bool relatesAsIorIII = pointRelatesAsIorIII(dX, dY);
				if (!slopeCase)
				{
					newY = mainPosition.Y - labelData.Height;
					newX = mainPosition.X;
					if (relatesAsIorIII && (isOver == true))
					{
						newX += DISTANCE_DELTA;
					}
					else if (!relatesAsIorIII && (!isOver == true))
					{
						newX += DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio));
					}
					else if (relatesAsIorIII && (!isOver == true))
					{
						newX -= DISTANCE_DELTA + ((int) (labelData.Height / tgSlopeRatio)) + labelData.Width;
					}
					else
					{
						newX -= DISTANCE_DELTA + labelData.Width;
					}
				}
				else
				{
					newX = mainPosition.X - labelData.Width;
					newY = mainPosition.Y;
					if (relatesAsIorIII && (isOver == true))
					{
						newY -= (int) (DISTANCE_DELTA + labelData.Width * tgSlopeRatio + labelData.Height);
					}
					else if (!relatesAsIorIII && (!isOver == true))
					{
						newY += DISTANCE_DELTA + (int) (labelData.Width * tgSlopeRatio);
					}
					else if (relatesAsIorIII && (!isOver == true))
					{
						newY += DISTANCE_DELTA;
					}
					else
					{
						newY -= (DISTANCE_DELTA + labelData.Height);
					}
				}
			}
			myAuxShape.X = newX;
			myAuxShape.Y = newY;
			myAuxShape.Width = labelData.Width;
			myAuxShape.Height = labelData.Height;
		}
		
		/// <summary>
		/// <p> Try to determine whether the coordinates of the segment can be
		/// defined as pointRelatesAsIorIII - then return true,
		/// otherswice - segment relates as IIor4 -> return false.</p>
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private bool pointRelatesAsIorIII(int x, int y)
		{
			return GraphicalUtil.sign(x) * GraphicalUtil.sign(y) >= 0 && y != 0;
		}
		
		private sbyte getQuadrant(int x, int y)
		{
			// The axes are assigned so that every non-zero vector gets exactly one quadrant. (+x,
			// 0) is I, (0, -y) is II, (-x, 0) is III and (0, +y) is IV. (0, 0) falls through to
			// IV.
			if (x > 0 && y >= 0)
			{
				return FIRST_QUADRANT;
			}
			else if (x >= 0 && y < 0)
			{
				return SECOND_QUADRANT;
			}
			else if (x < 0 && y <= 0)
			{
				return THIRD_QUADRANT;
			}
			return FOURTH_QUADRANT;
		}

		/// <summary>
		/// <p>Determines position of rotated label.
		/// The position is calculated from the sine and cosine of the
		/// slope in the quadrant of the beacon.</p>
		/// </summary>
		/// <param name="mainPosition"></param>
		/// <param name="label"></param>
		/// <param name="tgSlopeRatio"></param>
		/// <param name="beacon"></param>
		/// <param name="groupIndex"></param>
		private void  placeLabelOriented(Point mainPosition, Label label, double tgSlopeRatio, Point beacon, int groupIndex)
		{
			LoggingCenter.appendToBuffer("\n" + "----" + "place oriented label" + "-----", myLog);
			
			LabelDescriptor labelData = label.getDescriptor();
			ConstraintSet cs = labelData.Constraints;
			bool isOver = cs.getBoolConstraint(4);
			bool slopeCase = getSlopeCase(tgSlopeRatio);
			
			
			int dX = beacon.X - mainPosition.X;
			int dY = beacon.Y - mainPosition.Y;
			int newX = mainPosition.X;
			int newY = mainPosition.Y;
			sbyte quadrant = getQuadrant(dX, dY);
			
			
			LoggingCenter.appendToBuffer(".. quadrant = " + quadrant, myLog);
			
			double cos_ = cos(tgSlopeRatio, quadrant);
			double sin_ = sin(tgSlopeRatio, quadrant);
			
			LoggingCenter.appendToBuffer(".. tg, cos, sin: ( " + tgSlopeRatio+ ", " + cos_ + ", " + sin_ + ")", myLog);
			LoggingCenter.appendToBuffer(".. isOver = " + isOver, myLog);
			
			// dW is the fraction of the width the label is anchored at. 0.5 centres it on the
			// guide. The start and end groups anchor at nearly the near or far edge, depending on
			// whether the beacon lies left or right of the guide.
			double dW = 0.5;
			if (groupIndex == 0)
			{
				dW = mainPosition.X > beacon.X?0.01:0.99;
			}
			else if (groupIndex == 2)
			{
				dW = mainPosition.X > beacon.X?0.99:0.01;
			}
			double transformedWidth = labelData.Width * dW;
			LoggingCenter.appendToBuffer(".. proportedWidth = " + transformedWidth, myLog);
			double height = labelData.Height;
			LoggingCenter.appendToBuffer(".. height = " + height, myLog);
			LoggingCenter.appendToBuffer("..mainPosition = " + mainPosition, myLog);
			LoggingCenter.appendToBuffer("..beacon = " + beacon, myLog);
			LoggingCenter.appendToBuffer(".. case:  " + (slopeCase ? "x" : "y"), myLog);
			if (quadrant == FIRST_QUADRANT)
			{
				if (slopeCase)
				{
					if (isOver)
					{
						newX = (int) (newX + height * sin_ - transformedWidth * cos_);
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_ + DISTANCE_DELTA));
					}
					else
					{
						newX = (int) (newX - transformedWidth * cos_);
						newY = (int) (newY - (transformedWidth * sin_ - DISTANCE_DELTA));
					}
				}
				else
				{
					if (isOver)
					{
						newX = (int) (newX + height * sin_ - (transformedWidth * cos_ - DISTANCE_DELTA));
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_));
					}
					else
					{
						newX = (int) (newX - (transformedWidth * cos_ + DISTANCE_DELTA));
						newY = (int) (newY - transformedWidth * sin_);
					}
				}
			}
			else if (quadrant == SECOND_QUADRANT)
			{
				if (slopeCase)
				{
					if (isOver)
					{
						newX = (int) (newX - (transformedWidth * cos_ - height * sin_));
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_ + DISTANCE_DELTA));
					}
					else
					{
						newX = (int) (newX + transformedWidth * sin_ + DISTANCE_DELTA);
						newY = (int) (newY + transformedWidth * cos_);
					}
				}
				else
				{
					if (isOver)
					{
						newX = (int) (newX - (transformedWidth * cos_ - height * sin_ - DISTANCE_DELTA));
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_));
					}
					else
					{
						newX = (int) (newX - (transformedWidth * cos_ - DISTANCE_DELTA));
						newY = (int) (newY - transformedWidth * sin_);
					}
				}
			}
			else if (quadrant == THIRD_QUADRANT)
			{
				if (slopeCase)
				{
					if (isOver)
					{
						newX = (int) (newX - transformedWidth * cos_);
						newY = (int) (newY - (transformedWidth * sin_ + DISTANCE_DELTA));
					}
					else
					{
						newX = (int) (newX + height * sin_ - transformedWidth * cos_);
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_ - DISTANCE_DELTA));
					}
				}
				else
				{
					if (isOver)
					{
						newX = (int) (newX - (transformedWidth * cos_ - DISTANCE_DELTA));
						newY = (int) (newY - transformedWidth * sin_);
					}
					else
					{
						newX = (int) (newX + height * sin_ - (transformedWidth * cos_ + DISTANCE_DELTA));
						newY = (int) (newY - (transformedWidth * sin_ + height * cos_));
					}
				}
			}
			else
			{
				if (slopeCase)
				{
					if (isOver)
					{
						newX = (int) (newX - transformedWidth * cos_);
						newY = (int) (newY - (transformedWidth * sin_ + DISTANCE_DELTA));
					}
					else
					{
						newX = (int) (newX + -(transformedWidth) * cos_ + height * sin_);
						newY = (int) (newY - (height * cos_ + (transformedWidth * sin_ - DISTANCE_DELTA)));
					}
				}
				else
				{
					if (isOver)
					{
						newX = (int) (newX - (transformedWidth * cos_ + DISTANCE_DELTA));
						newY = (int) (newY - transformedWidth * sin_);
					}
					else
					{
						newX = (int) (newX + -(transformedWidth) * cos_ + height * sin_ + DISTANCE_DELTA);
						newY = (int) (newY - (height * cos_ + transformedWidth * sin_));
					}
				}
			}
			
			myAuxShape.X = newX;
			myAuxShape.Y = newY;
			myAuxShape.Width = labelData.Width;
			myAuxShape.Height = labelData.Height;
			
			LoggingCenter.appendToBuffer("-- > myAuxShape = ", myAuxShape, myLog);
			LoggingCenter.appendToBuffer("-------------- ", myLog);
			
		}
		
		// ------------- trigonometric functions used for label positionoing
		
		/// <summary>
		/// <p>Calculates the sine for the given slope ratio and quadrant.</p>
		/// </summary>
		/// <param name="tg"></param>
		/// <param name="quadrant"></param>
		/// <returns></returns>
		private double sin(double tg, sbyte quadrant)
		{
			if (tg > INF_SQRT)
			{
				return 1;
			}
			
			// This is tg / sqrt(tg² + 1), written so that tg = 0 yields 1/sqrt(infinity) = 0
			// instead of dividing by zero. For example, tg = 1 gives 0.707. The sign is negative
			// in the second and third quadrants.
			return (1 / System.Math.Sqrt((1 / tg) / tg + 1)) * (quadrant == SECOND_QUADRANT || quadrant == THIRD_QUADRANT ? - 1 : 1);
		}
		
		private double cos(double tg, sbyte quadrant)
		{
			if (tg > INF_SQRT)
			{
				return 0;
			}
			// 1 / sqrt(tg² + 1), negative in the third and fourth quadrants. For example, tg = 1
			// gives 0.707, and tg = 0 gives 1.
			return (1 / System.Math.Sqrt(tg * tg + 1)) * (quadrant == THIRD_QUADRANT || quadrant == FOURTH_QUADRANT ? - 1 : 1);
		}
		
		// ---------------- control area -----------------------
		
		/// <summary>
		/// <p>Initializes the control box, zone where labels can be placed. It covers
		/// the core segments and the start and end vertices, enlarged by the
		/// neighbourhood; only shapes intersecting it are checked.</p>
		/// </summary>
		/// <param name="neighbourhood"></param>
		private void  initControlRect(int neighbourhood)
		{
			myControlRect = Rectangle.Empty;
			// This is a sentinel meaning "no point yet". The first core out point replaces it as
			// the rectangle's location.
			const int minValue = - (System.Int32.MaxValue - 6); //rectangle operations bugs
			myControlRect = new Rectangle(minValue, minValue, 0, 0);
			
			for (int i = 0; i < myCoreSegments.Count; ++i)
			{
				EdgeSegmentLine line = (EdgeSegmentLine) myCoreSegments[i];
				if (myControlRect.X == minValue)
				{
					myControlRect.Location = line.OutPoint;
				}
				else
				{
					SupportClass.RectangleSupport.AddPointToRectangle(ref myControlRect, line.OutPoint);
				}
				SupportClass.RectangleSupport.AddPointToRectangle(ref myControlRect, line.InPoint);
			}
			
			appendVertexBoundToControlRect(myEdge.startIsVertex() ? ((Vertex) myEdge.getStart()).getDescriptor() : null);
			appendVertexBoundToControlRect(myEdge.endIsVertex() ? ((Vertex) myEdge.getEnd()).getDescriptor() : null);
			
			// X and Y are moved back by the neighbourhood and the size is grown by twice that
			// amount. All four edges move outwards.
			myControlRect.X -= neighbourhood;
			myControlRect.Y -= neighbourhood;
			myControlRect.Width += 2 * neighbourhood;
			myControlRect.Height += 2 * neighbourhood;
		}

		private void  appendVertexBoundToControlRect(VertexDescriptor descriptor)
		{
			if (descriptor == null)
			{
				return ;
			}
			SupportClass.RectangleSupport.AddXYToRectangle(ref myControlRect, descriptor.X, descriptor.Y);
			SupportClass.RectangleSupport.AddXYToRectangle(ref myControlRect, descriptor.X + descriptor.Width, descriptor.Y + descriptor.Height);
		}
		
		/// <summary>
		/// <p>Collects the shapes within the control box which labels must not intersect.</p>
		/// </summary>
		private void  findShapesToControl()
		{
			IList myAuxEdgeLabels = myEdge.Labels;
			// Bounds of this edge's own labels, keyed by value. A vertex with identical bounds is
			// not added as an obstacle.
			Hashtable tempBounds = new System.Collections.Hashtable(); //to prevent adding bounds repeately
			for (int i = 0; i < myAuxEdgeLabels.Count; ++i)
			{
				Label templabel = (Label) myAuxEdgeLabels[i];
				Rectangle bounds = templabel.getBoundsTo(Rectangle.Empty);
				tempBounds[bounds] = bounds;
			}
			
			myShapesToControl = new System.Collections.ArrayList();
			ArrayList candidates = new System.Collections.ArrayList();
			GraphElementId startId = myEdge.getStart().getParent().Id;
			GraphElementId endId = myEdge.getEnd().getParent().Id;
			candidates.AddRange(myParentGraph.getChildren(startId));
			// Only the children of the start and end parents are considered as vertex obstacles.
			GraphUtil vu = LayoutAccess.UtilManager.GraphUtil;
			// start and end have different parents: add the children of the end parent
			// which are not vertical relatives of the already collected candidates
			if (!startId.Equals(endId))
			{
				IList initialEndCandidates = myParentGraph.getChildren(endId);
				IList endCandidates = new System.Collections.ArrayList();
				for (int i = 0; i < initialEndCandidates.Count; ++i)
				{
					Vertex candidate = (Vertex) initialEndCandidates[i];
					bool add = true;
					for (int j = 0; j < candidates.Count; ++j)
					{
						Vertex restricted = (Vertex) candidates[j];
						// An end candidate related vertically to a collected candidate is skipped.
						// If instead a collected candidate is related to the end candidate, that
						// one is removed and j steps back to stay on the next element.
						if (vu.isElementVerticalRelative(restricted, candidate.Id))
						{
							add = false;
							break;
						}
						// if current candidate is vertical relative to "restricted"
						// we should remove "restricted" from the list
						else if (vu.isElementVerticalRelative(candidate, restricted.Id))
						{
							candidates.RemoveAt(j--);
						}
						add = true;
					}
					if (add)
					{
						endCandidates.Add(candidate);
					}
				}
				candidates.AddRange(endCandidates);
			}
			
			for (int i = 0; i < candidates.Count; ++i)
			{
				// A candidate whose bounds cannot be obtained is skipped, so one failing vertex
				// does not stop the collection.
				try
				{
					Rectangle bounds = ((Vertex) candidates[i]).getBoundsTo(Rectangle.Empty);
					if (!tempBounds.ContainsKey(bounds))
					{
						addShapeToControl(bounds);
					}
				}
				catch (System.Exception)
				{
				}
			}
			
			//add arrow segments of all edges and labels of the other edges
			IEnumerator edges = myParentGraph.edges().GetEnumerator();
			while (edges.MoveNext())
			{
				Edge edge = (Edge) edges.Current;
				EdgeSegment segment = edge.Body.getSegmentWithNo(0);
				// Segment type 3 at the first or last position of an edge body is added as an
				// obstacle, for every edge in the graph including this one.
				if (segment != null && segment.Type == 3)
				{
					addShapeToControl(segment.getBoundsTo(Rectangle.Empty));
				}
				segment = edge.Body.getSegmentWithNo(edge.Body.SegmentsAmount - 1);
				if (segment != null && segment.Type == 3)
				{
					addShapeToControl(segment.getBoundsTo(Rectangle.Empty));
				}
				
				// The labels of other edges are obstacles. This edge's own labels are tracked
				// through myPositionedLabes instead.
				if (edge.Id.CompareTo(myEdge.Id) != 0)
				{
					IList labels = edge.Labels;
					if (!CollectionUtil.listIsEmpty(labels))
					{
						for (int iterator = 0; iterator < labels.Count; ++iterator)
						{
							addShapeToControl(((Label) labels[iterator]).getBoundsTo(Rectangle.Empty));
						}
					}
				}
			}
		}
		
		private void  addShapeToControl(Rectangle shapeToBeAdded)
		{
			// Only shapes meeting the control rectangle are kept, which keeps the per-position
			// checks short.
			if (shapeToBeAdded.IntersectsWith(myControlRect))
			{
				myShapesToControl.Add(shapeToBeAdded);
			}
		}
		
		/// <summary>
		/// Position constraint 3 maps to the start group (0) and 6 to the end group (2). Every
		/// other value maps to the middle group (1).
		/// </summary>
		private int getIndex(sbyte group)
		{
			if (group == 3)
			{
				return 0;
			}
			else if (group == 6)
			{
				return 2;
			}
			return 1;
		}
		
		/// <summary>
		/// Over maps to 0 and under to 1, matching the second index of myGroupedLabels.
		/// </summary>
		private int getIndex(bool overEdge)
		{
			if (!overEdge)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// <p>Logs groups.</p>
		/// </summary>
		private void  logGroups()
		{
			if (myLog == null)
				return ;
			
			LoggingCenter.appendToBuffer("-->---------", myLog);
			for (int i = 0; i < myGroupedLabels.Length; ++i)
			{
				IList[] all = myGroupedLabels[i];
				if (all == null)
				{
					LoggingCenter.appendToBuffer("group no " + i + " is null ", myLog);
					continue;
				}
				IList over = all[getIndex(true)];
				IList under = all[getIndex(false)];
				
				
				LoggingCenter.appendToBuffer("overs for " + i + " : ", CollectionUtil.listIsEmpty(over)?"no":("\n" + CollectionUtil.printList(over, null)), myLog);
				LoggingCenter.appendToBuffer("unders for " + i + " : ", CollectionUtil.listIsEmpty(under)?"no":("\n" + CollectionUtil.printList(under, null)), myLog);
				
			}
			LoggingCenter.appendToBuffer("---------<--", myLog);
		}
		
		/// <summary>
		/// <p>Clear used fields.</p>
		/// </summary>
		private void  clear()
		{
			myEdge = null;
			myParentGraph = null;
			
			myControlRect = Rectangle.Empty;
			myCoreSegments = null;
			
			for (int i = 0; i < myGroupedLabels.Length; ++i)
			{
				IList[] gGroup = myGroupedLabels[i];
				for (int j = 0; j < gGroup.Length; ++j)
				{
					gGroup[j] = null;
				}
			}
			
			for (int i = 0; i < myGuidePositions.Length; ++i)
			{
				myGuidePositions[i] = null;
			}
			
			for (int i = 0; i < myCurrentGuideIndex.Length; ++i)
			{
				myCurrentGuideIndex[i] = 0;
			}
			
			for (int i = 0; i < mySafeGuidesAndBeacons.Length; ++i)
			{
				Point[] pPair = mySafeGuidesAndBeacons[i];
				for (int j = 0; j < pPair.Length; ++j)
					pPair[j] = Point.Empty;
			}
			
			myShapesToControl = null;
			myPositionedLabes = null;
			myPositionedOrientedLabes = null;
			
			myWeightedLabels = null;
			// With the mark at MaxValue, j > mark and j == mark are never true until
			// prepareRegularSteppers sets it for a middle group.
			myReverseDirectionMark = int.MaxValue;
            myTotalLabelWidth = 0;
			
			myAuxLine = null;
			myAuxShape = Rectangle.Empty;
            myLog = null;
		}
	}
}
