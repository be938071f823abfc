/*
 * Holds the ordered list of EdgeSegment objects that make up one edge's body. It also edits that
 * list, measures it and checks it against the edge's start and end elements. Most queries are
 * handled by small nested actor classes: one static instance of each is shared, and each use runs
 * init, then EdgeSegmentActor.Processor.process over a segment list, then reads Result, so those
 * three calls belong together. Segments of type 5 are the core segments and are cast to
 * EdgeSegmentLine, which runs from OutPoint to InPoint. completeBody adds box segments of types 3
 * and 17 around the core segments. The validate and update methods either rebuild a default body
 * through the edge's representation util or adjust single ends, mostly between a paired
 * EdgesUtil.clarifyEdgeTo and restoreEdge call.
 */
using System;
using System.Drawing;
using static com.tormera.modules.impl.nlayout.graph.GraphicsUtil;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;

namespace com.tormera.modules.impl.nlayout.graph.edge
{
    public class SimpleEdgeBodyImpl : SimpleEdgeBody
    {
        /// <summary>
        /// Ordered body of the edge, kept as the very list handed to the constructor; reset refills
        /// that same list rather than replacing it. It may be null, and segments(), Empty and
        /// SegmentsAmount treat null as an empty body.
        /// </summary>
        protected internal System.Collections.ArrayList myBodySegments; // List<EdgeSegment>
        /// <summary>
        /// Owning edge; it supplies the start and end elements, the descriptor with its
        /// constraints, and the representation util used to rebuild and reduce the body.
        /// </summary>
        protected internal Edge myParentEdge;

        /// <summary>
        /// Folds per-segment checks into one flag in a single pass. Core segments are checked
        /// against the state left by earlier segments, and non-core segments are checked against
        /// the first core segment's InPoint or against the preceding non-core segment's Valid.
        /// </summary>
        public class ValidityChecker : EdgeSegmentActor.Traverser
        {
            /// <summary>
            /// Becomes true at the first type-5 segment and separates the leading core segment from
            /// later ones; Result also requires it, so a body with no core segment reads as
            /// invalid.
            /// </summary>
            private bool myCoreSegmentIndicator;
            // Check validity of every segment in a row
            // myInternalValidity is a logical multipliction of partial validities

            // if all logical segments are valid then myInternalValidity should be true

            private bool myInternalValidity = true;
            /// <summary>
            /// Whether the OutPoint of the latest non-first core segment is set; it is only applied
            /// in Result, so it judges the last one.
            /// </summary>
            private bool myLastCoreSegmentIsValid = true;
            /// <summary>
            /// Valid of the latest non-first core segment; the next core segment folds it into
            /// myInternalValidity.
            /// </summary>
            private bool myLastCoreSegmentIsValidFull = true;
            /// <summary>
            /// Holds the first core segment's InPoint check, or the Valid of the latest non-core
            /// segment, for the next non-core segment to consume.
            /// </summary>
            private bool myPrevCoreSegmentIsValid = true;

            public override Object Result
            {
                get
                {
                    // Trace for [L1, L2, box B], all core except B: L1 sets prev to L1.InPoint
                    // set; L2 records its OutPoint and Valid; B folds in L1.InPoint; here
                    // L2.OutPoint is finally required.
                    myInternalValidity = myInternalValidity
                                         && myLastCoreSegmentIsValid;
                    return myInternalValidity && myCoreSegmentIndicator;
                }
            }

            public override void doAction(System.Collections.IEnumerator
                                              segments,
                                          EdgeSegment segment)
            {
                // A core segment first folds in the full validity of the previous non-first core
                // segment, which starts as true.
                if (segment.Type == 5)
                {
                    myInternalValidity = myInternalValidity &&
                                         myLastCoreSegmentIsValidFull;

                    // Only the first core segment reaches this branch; Point.IsEmpty is true at
                    // (0,0), so an InPoint at the origin counts as unset.
                    if (!myCoreSegmentIndicator)
                    {
                        // It is a predecessor inductively only if core segment
                        // follows a box segment

                        myPrevCoreSegmentIsValid =
                            !((EdgeSegmentLine) segment).InPoint.IsEmpty;
                    }
                    else
                    {
                        // Later core segments record their own OutPoint and Valid. These are
                        // checked when the pass ends or when the next core segment arrives, not at
                        // this point.
                        myLastCoreSegmentIsValid =
                            !((EdgeSegmentLine) segment).OutPoint.IsEmpty;
                        myLastCoreSegmentIsValidFull = segment.Valid;
                    }
                    myCoreSegmentIndicator = true;
                }
                else
                {
                    // A non-core segment must follow a passing check. That check is the first core
                    // segment's InPoint, or the preceding non-core segment's Valid.
                    myInternalValidity =
                        myInternalValidity &&
                        myPrevCoreSegmentIsValid;

                    // Overwrites the pending check, so two non-core segments in a row are chained
                    // through Valid.
                    myPrevCoreSegmentIsValid = segment.Valid;
                }
            }


            /// <summary>
            /// Must run before every pass because the single shared instance keeps flags from the
            /// previous body; init(null) is enough since initObjects is ignored.
            /// </summary>
            public override void init(Object[] initObjects)
            {
                myInternalValidity = true;
                myCoreSegmentIndicator = false;
                myLastCoreSegmentIsValid = true;
                myLastCoreSegmentIsValidFull = true;
                myPrevCoreSegmentIsValid = true;
            }
        }

        /// <summary>
        /// One instance is shared by all bodies, so Valid has to run init, process and Result back
        /// to back.
        /// </summary>
        protected internal static EdgeSegmentActor ourValidityChecker = new ValidityChecker();

        /// <summary>
        /// Reports whether any valid core segment of the processed list crosses any valid core
        /// segment of the list given to init, and stops at the first hit.
        /// </summary>
        public class IntersectionChecker : EdgeSegmentActor
        {
            /// <summary>
            /// Segments of the other body, taken from initObjects[0].
            /// </summary>
            private System.Collections.IList mySegmentsToCheck;
            private bool myResult;
            /// <summary>
            /// Set when there is nothing to compare or a crossing is found; checkCondition then
            /// rejects all further segments.
            /// </summary>
            private bool myStopSearch;

            /// <summary>
            /// Reused for every comparison; setAux overwrites their endpoints, so no PlaneSegment
            /// is allocated per pair.
            /// </summary>
            private readonly PlaneSegment myFirstAux = new PlaneSegment(Point.Empty, Point.Empty);
            private readonly PlaneSegment mySecondAux = new PlaneSegment(Point.Empty, Point.Empty);

            public override Object Result
            {
                get { return myResult; }
            }

            public override void init(Object[] initObjects)
            {
                // Without a list the search is stopped at once. Result then keeps whatever the
                // previous run left, because myResult is not reset on this path.
                if (initObjects == null || initObjects.Length < 1)
                {
                    myStopSearch = true;
                    return;
                }
                mySegmentsToCheck = (System.Collections.IList) initObjects[0];
                // An empty list stops the search, and Result stays false.
                myStopSearch = CollectionUtil.listIsEmpty(mySegmentsToCheck);
                myResult = false;
            }

            /// <summary>
            /// Only valid core segments are compared, because doAction casts the current segment to
            /// EdgeSegmentLine.
            /// </summary>
            public override bool checkCondition(EdgeSegment segment)
            {
                return !myStopSearch && segment != null &&
                       segment.Type == 5 &&
                       segment.Valid;
            }

            public override void doAction(System.Collections.IEnumerator trackedSegmentsIterator, EdgeSegment curSegment)
            {
                // Each pair is compared as two PlaneSegments running from OutPoint to InPoint.
                setAux(myFirstAux, (EdgeSegmentLine) curSegment);
                for (int i = 0; i < mySegmentsToCheck.Count; i++)
                {
                    EdgeSegment segment = (EdgeSegment) mySegmentsToCheck[i];
                    if (segment != null &&
                        segment.Type == 5 &&
                        segment.Valid)
                    {
                        setAux(mySecondAux, (EdgeSegmentLine) segment);
                        // getIntersection returns a Point; a non-empty point means the segments
                        // meet, and a crossing exactly at (0,0) reads as no crossing.
                        if (!PlaneSegment.getIntersection(myFirstAux,
                                                          mySecondAux).IsEmpty)
                        {
                            myResult = true;
                            // The inner loop still finishes, but checkCondition stops any further
                            // current segments.
                            myStopSearch = true;
                        }
                    }
                }
            }

            private void setAux(PlaneSegment auxStructure,
                                EdgeSegmentLine edgeSegmentLine)
            {
                auxStructure.StartPoint = edgeSegmentLine.OutPoint;
                auxStructure.EndPoint = edgeSegmentLine.InPoint;
            }
        }

        protected internal static EdgeSegmentActor ourIntersectionChecker =
            new IntersectionChecker();

        public class CoreSegmentCounter : EdgeSegmentActor
        {
            private int myInternalCoreSegmentsAmount;

            public override Object Result
            {
                get { return myInternalCoreSegmentsAmount; }
            }

            public override void init(Object[] initObjects)
            {
                myInternalCoreSegmentsAmount = 0;
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                // Counts type-5 segments only; null entries are skipped.
                return segment != null &&
                       segment.Type == 5;
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment segment)
            {
                myInternalCoreSegmentsAmount++;
            }
        }

        protected internal static EdgeSegmentActor ourCoreSegmentCounter =
            new CoreSegmentCounter();

        /// <summary>
        /// Gathers each segment's Template in list order, either into a list supplied by the caller
        /// or into a new one.
        /// </summary>
        public class TemplateCollector : EdgeSegmentActor.Traverser
        {
            private System.Collections.IList myInternalTemplate;

            public override Object Result
            {
                get { return myInternalTemplate; }
            }

            public override void init(Object[] initObjects)
            {
                // A null array or null first element gives a fresh list. An empty non-null array
                // would throw, because initObjects[0] is read directly.
                if (initObjects == null || initObjects[0] == null)
                {
                    myInternalTemplate = new System.Collections.ArrayList();
                    return;
                }
                // Appends to the caller's list without clearing it, so earlier entries stay in
                // front.
                myInternalTemplate = (System.Collections.IList) initObjects[0];
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment curSegment)
            {
                myInternalTemplate.Add(curSegment.Template);
            }
        }

        protected internal static EdgeSegmentActor ourTemplateCollector =
            new TemplateCollector();

        /// <summary>
        /// Reports whether any segment intersects the rectangle given to init, and stops at the
        /// first segment that does.
        /// </summary>
        public class IntersectionWithRectChecker : EdgeSegmentActor
        {
            private bool myResult;
            private bool myToBeContinued;

            private Rectangle myRectangle;

            public override Object Result
            {
                get { return myResult; }
            }

            public override void init(Object[] initObjects)
            {
                myRectangle = (Rectangle) initObjects[0];
                myResult = false;
                // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero; for
                // such a rectangle no segment is checked, and the result stays false.
                myToBeContinued = !myRectangle.IsEmpty;
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                return myToBeContinued && (segment != null);
            }

            public override void doAction(System.Collections.IEnumerator segmentsIterator, EdgeSegment segment)
            {
                bool result = segment.intersectsWithRectangle(myRectangle);
                // Same as myResult || result. Once true, it stays true and switches off
                // checkCondition.
                myResult = myResult ? true : result;
                myToBeContinued = !myResult;
            }
        }

        protected internal static EdgeSegmentActor ourIntersectionWithRectChecker =
            new IntersectionWithRectChecker();

        /// <summary>
        /// Unites the bounds of all segments that have non-empty bounds into one Rectangle.
        /// </summary>
        public class BoundsCollector : EdgeSegmentActor.Traverser
        {
            /// <summary>
            /// Sentinel width meaning that no segment bounds have been taken yet; Result turns it
            /// into Rectangle.Empty.
            /// </summary>
            private const int NOT_INITED = -11;
            private Rectangle myCurSegmentBounds;
            private Rectangle myFinalStorage;

            public override Object Result
            {
                get
                {
                    // A list that is empty, or whose segments all report empty bounds, gives
                    // Rectangle.Empty.
                    return myFinalStorage.Width == NOT_INITED
                               ? Rectangle.Empty
                               : myFinalStorage;
                }
            }

            public override void init(Object[] initObjects)
            {
                myCurSegmentBounds = Rectangle.Empty;
                Rectangle storage = (Rectangle) initObjects[0];
                // Rectangle is a value type, so this works on a copy of the caller's storage; its
                // width is then replaced by the sentinel.
                myFinalStorage = storage.IsEmpty ? new Rectangle() : storage;
                myFinalStorage.Width = NOT_INITED;
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment segment)
            {
                // The previous segment's bounds are passed back in as storage for the next call.
                myCurSegmentBounds = segment.getBoundsTo(myCurSegmentBounds);
                // Segments with empty bounds add nothing to the union.
                if (myCurSegmentBounds.IsEmpty)
                {
                    return;
                }

                if (myFinalStorage.Width == NOT_INITED)
                {
                    // The first non-empty bounds replace the storage whole, so the result is built
                    // only from segment bounds.
                    myFinalStorage = myCurSegmentBounds;
                    return;
                }

                // join two rects
                BoxInfo.joinBoxes(myFinalStorage,
                                  myCurSegmentBounds, ref myFinalStorage);
            }
        }

        protected internal static EdgeSegmentActor ourBoundsCollector =
            new BoundsCollector();

        /// <summary>
        /// Moves every non-null segment by the vector given to init.
        /// </summary>
        public class ParallelTranslator : EdgeSegmentActor.Reviewer
        {
            private Point myMoveVector;

            public override void init(Object[] initObjects)
            {
                myMoveVector = (Point) initObjects[0];
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                // A (0,0) vector is Point.Empty, so a zero shift visits no segment.
                return !myMoveVector.IsEmpty && (segment != null);
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment segment)
            {
                segment.applyParallelTranslation(myMoveVector);
            }
        }

        protected internal static EdgeSegmentActor ourParallelTranslator =
            new ParallelTranslator();

        /// <summary>
        /// Collects segment.Copy for each segment into a fresh list on each run.
        /// </summary>
        public class Copier : EdgeSegmentActor.Traverser
        {
            private System.Collections.ArrayList myCopies;

            public override Object Result
            {
                get { return myCopies; }
            }

            public override void init(Object[] initObjects)
            {
                myCopies = new System.Collections.ArrayList();
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment segment)
            {
                myCopies.Add(segment.Copy);
            }
        }

        protected internal static EdgeSegmentActor ourCopier = new Copier();

        /// <summary>
        /// Finds the first core segment in processing order; LastCoreSegment feeds it a reversed
        /// list to find the last one.
        /// </summary>
        public class BoundingSegmentSercher : EdgeSegmentActor
        {
            private EdgeSegment myInternalRequiredSegment;

            public override Object Result
            {
                get { return myInternalRequiredSegment; }
            }

            public override void init(Object[] initObjects)
            {
                myInternalRequiredSegment = null;
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                // Once a core segment is found, the condition fails, so later segments are not
                // processed.
                return myInternalRequiredSegment == null && segment != null;
            }

            public override void doAction(System.Collections.IEnumerator segmentsIterator, EdgeSegment segment)
            {
                if (segment.Type == 5)
                {
                    myInternalRequiredSegment = segment;
                }
            }
        }

        protected internal static EdgeSegmentActor ourBoundingSegmentSercher =
            new BoundingSegmentSercher();

        public virtual bool Empty
        {
            // Null and zero-length lists both count as empty.
            get { return myBodySegments == null || myBodySegments.Count == 0; }
        }

        /// <summary>
        /// Paints each non-null segment by casting it to EdgeSegmentImpl and passing on the
        /// settings given to init.
        /// </summary>
        public class Painter : EdgeSegmentActor.Reviewer
        {
            private GraphicsUtil.Graphics myGraphics;
            private double myXPropertion;
            private double myYPropertion;
            private Point myOffset;
            private bool myWithText;

            public override void init(Object[] initObjects)
            {
                myGraphics = (GraphicsUtil.Graphics) initObjects[0];
                // Expects initObjects as [Graphics, float x scale, float y scale, bool withText,
                // Point offset]. Unboxing needs exactly float, which is why paint casts its
                // doubles before packing them.
                myXPropertion = (float) initObjects[1];
                myYPropertion = (float) initObjects[2];
                myWithText = (bool) initObjects[3];
                myOffset = (Point) initObjects[4];
            }

            public override bool checkCondition(EdgeSegment segment)
            {
                return segment != null;
            }

            public override void doAction(System.Collections.IEnumerator segments, EdgeSegment segment)
            {
                ((EdgeSegmentImpl) segment).paint(myGraphics, myXPropertion,
                                                  myYPropertion, myWithText,
                                                  myOffset);
            }
        }

        protected internal static EdgeSegmentActor ourPainter = new Painter();

        /// <summary>
        /// Keeps bodyStructure by reference, so changes made through this body show in the caller's
        /// list and the other way round.
        /// </summary>
        public SimpleEdgeBodyImpl(Edge parentEdge,
                                  System.Collections.ArrayList
                                      bodyStructure) // List<EdgeSegment>
        {
            myParentEdge = parentEdge;
            myBodySegments = bodyStructure;
        }

        // implementation of SimpleEdgeBody interface

        public virtual bool Valid
        {
            get
            {
                // init, process and Result must stay together, because every body shares
                // ourValidityChecker.
                ourValidityChecker.init(null);
                EdgeSegmentActor.Processor.process(ourValidityChecker, segments());

                return (bool) ourValidityChecker.Result;
            }
        }

        public virtual int CoreSegmentsAmount
        {
            get
            {
                // Counts through the shared counter. coreSegments().Count gives the same number,
                // but it builds a list.
                ourCoreSegmentCounter.init(null);
                EdgeSegmentActor.Processor.process(ourCoreSegmentCounter, segments());
                return (int) ourCoreSegmentCounter.Result;
            }
        }

        public virtual int SegmentsAmount
        {
            get
            {
                if (myBodySegments != null)
                {
                    return myBodySegments.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the live list, so callers that edit it change this body. A null body gives
        /// CollectionUtil.EMPTY_LIST instead.
        /// </summary>
        public virtual System.Collections.IList segments()
        {
            if (myBodySegments == null)
            {
                return CollectionUtil.EMPTY_LIST;
            }
            return myBodySegments;
        }

        /// <summary>
        /// Returns a new list holding the type-5 segments in body order; editing that list does not
        /// touch the body.
        /// </summary>
        public virtual System.Collections.IList coreSegments() // List<EdgeSegment>
        {
            System.Collections.ArrayList coreSegments = new System.Collections.ArrayList();
            foreach (EdgeSegment someSegment in segments())
            {
                if (someSegment.Type == 5)
                {
                    coreSegments.Add(someSegment);
                }
            }

            return coreSegments;
        }

        public virtual System.Collections.ArrayList StructureCopy // List<EdgeSegment>
        {
            get
            {
                // Each element is a segment's Copy, so the returned list can be changed without
                // affecting this body.
                ourCopier.init(null);
                EdgeSegmentActor.Processor.process(ourCopier, segments());
                return (System.Collections.ArrayList) ourCopier.Result;
            }
        }

        public virtual Point StartAttach
        {
            get
            {
                // The start attachment is the OutPoint of the first core segment; a body with no
                // core segment gives Point.Empty.
                EdgeSegmentLine firstSegment = FirstCoreSegment;
                if (firstSegment == null)
                {
                    return Point.Empty;
                }
                return firstSegment.OutPoint;
            }
            set
            {
                // With no core segment, setting StartAttach does nothing.
                EdgeSegmentLine firstSegment = FirstCoreSegment;
                if (firstSegment != null)
                {
                    firstSegment.OutPoint = value;
                }
            }
        }

        public virtual Point EndAttach
        {
            get
            {
                EdgeSegmentLine lastSegment = LastCoreSegment;
                if (lastSegment == null)
                {
                    return Point.Empty;
                }
                // The end attachment is the InPoint of the last core segment, the opposite end
                // from StartAttach.
                return lastSegment.InPoint;
            }
            set
            {
                EdgeSegmentLine lastSegment = LastCoreSegment;
                if (lastSegment != null)
                {
                    lastSegment.InPoint = value;
                }
            }
        }

        public virtual EdgeSegmentLine FirstCoreSegment
        {
            get
            {
                ourBoundingSegmentSercher.init(null);
                EdgeSegmentActor.Processor.process(ourBoundingSegmentSercher, segments());
                return (EdgeSegmentLine) ourBoundingSegmentSercher.Result;
            }
        }

        public virtual EdgeSegmentLine LastCoreSegment
        {
            get
            {
                ourBoundingSegmentSercher.init(null);
                // Reverses a copy, so the body's own order is untouched while the searcher finds
                // the last core segment first.
                System.Collections.ArrayList reversedSegments = new System.Collections.ArrayList(segments());
                reversedSegments.Reverse();
                EdgeSegmentActor.Processor.process(ourBoundingSegmentSercher, reversedSegments);
                return (EdgeSegmentLine) ourBoundingSegmentSercher.Result;
            }
        }

        public virtual void reset(System.Collections.IList newBodyStructure)
        {
            if (myBodySegments == null)
            {
                myBodySegments = new System.Collections.ArrayList();
            }
            else
            {
                // Clears in place, so the list first passed to the constructor is emptied as well;
                // a null new structure leaves the body empty.
                myBodySegments.Clear();
            }

            if (newBodyStructure != null)
            {
                myBodySegments.AddRange(newBodyStructure);
            }
        }

        public virtual void addSegment(int index, EdgeSegment segment)
        {
            addQuietly(index, segment);
        }

        public virtual void addSegment(EdgeSegment segment)
        {
            // MINUS_TWO is outside the index range that addQuietly accepts, so the segment is
            // appended.
            addQuietly(NumberConstants.MINUS_TWO, segment);
        }

        public virtual void replenish(SimpleEdgeBody addition)
        {
            // Inserting at SegmentsAmount places the addition after the last segment.
            replenish(SegmentsAmount, addition);
        }

        public virtual void replenish(int index, SimpleEdgeBody addition)
        {
            if (addition == null)
            {
                return;
            }

            if (myBodySegments == null)
            {
                myBodySegments = new System.Collections.ArrayList();
            }

            System.Collections.IEnumerator it = addition.segments().GetEnumerator();
            while (it.MoveNext())
            {
                // Inserts in order at index, index+1 and so on: body [a,b] plus [x,y] at index 1
                // gives [a,x,y,b]. The index must lie between 0 and Count.
                myBodySegments.Insert(index++, it.Current);
            }
        }

        private void addQuietly(int index, EdgeSegment segment)
        {
            if (segment == null)
            {
                return;
            }

            if (myBodySegments == null)
            {
                myBodySegments = new System.Collections.ArrayList();
            }

            // Indexes 0 to Count-1 insert before the existing element; any other index, including
            // Count and negative values, appends. A null segment is ignored.
            if (index > NumberConstants.MINUS_ONE && index < myBodySegments.Count)
            {
                myBodySegments.Insert(index, segment);
            }
            else
            {
                myBodySegments.Add(segment);
            }
        }

        public virtual void removeSegments(LineSegment removeNos, sbyte segmentType)
        {
            if (removeNos == null)
            {
                return;
            }

            // Min and Max are truncated to ints and both must be valid indexes; otherwise nothing
            // is removed.
            int startNo = (int) removeNos.Min;
            int endNo = (int) removeNos.Max;

            if (!segmentNoIsValid(startNo) || !segmentNoIsValid(endNo))
            {
                return;
            }

            // Walks from high to low so a removal does not shift indexes still to be visited. For
            // range 1..3, removing index 3 leaves 1 and 2 where they were.
            for (int i = endNo; i >= startNo; i--)
            {
                EdgeSegment segment = (EdgeSegment) myBodySegments[i];
                if (segment.Type == segmentType)
                {
                    myBodySegments.RemoveAt(i);
                }
            }
        }

        public virtual void removeSegment(int index)
        {
            if (!segmentNoIsValid(index))
            {
                return;
            }
            myBodySegments.RemoveAt(index);
        }

        public virtual void removeSegment(EdgeSegment segment)
        {
            if (segment == null)
            {
                return;
            }

            // ArrayList.Remove drops only the first element equal to segment.
            myBodySegments.Remove(segment);
        }

        public virtual void separateSceleton()
        {
            if (null == myBodySegments)
            {
                return;
            }

            for (int i = 0; i < myBodySegments.Count; i++)
            {
                EdgeSegment segment = (EdgeSegment) myBodySegments[i];
                if (segment.Type != 5)
                {
                    // i-- makes the element that moved into slot i get checked too. [box, core,
                    // box] becomes [core].
                    myBodySegments.RemoveAt(i--);
                }
            }
        }

        public virtual System.Collections.IList getTemplateTo(System.Collections.IList templateStorage) // List<EdgeSegment.Template>
        {
            // Template entries are added to templateStorage itself when it is non-null, otherwise
            // to a new list.
            ourTemplateCollector.init(new Object[] {templateStorage});
            EdgeSegmentActor.Processor.process(ourTemplateCollector, segments());

            return (System.Collections.IList) ourTemplateCollector.Result;
        }

        /// <summary>
        /// Surrounds the core segments with box segments taken from the template. Entries of type 3
        /// or 17 that come before the template's first type-5 entry belong to the start, and those
        /// after it belong to the end. The template objects themselves are inserted into the body.
        /// </summary>
        public virtual void completeBody(System.Collections.IList template)
        {
            // template may contain 2 box segments at the beginning
            // and 2 box at the end

            // find out the core part of the body
            if (CollectionUtil.listIsEmpty(template) ||
                CollectionUtil.listIsEmpty(myBodySegments))
            {
                return;
            }

            // Both core segments are read before any insertion; a body with no core segment is
            // left unchanged.
            EdgeSegmentLine segmentLinePrt = FirstCoreSegment;
            if (segmentLinePrt == null)
            {
                return;
            }

            EdgeSegmentLine lastSegmentLinePrt = LastCoreSegment;

            EdgeSegmentStableBox startBox = null;
            EdgeSegmentStableBox endBox = null;
            EdgeSegmentRotatedBox startRotatedBox = null;
            EdgeSegmentRotatedBox endRotatedBox = null;

            bool legalPart = true;

            // A later box of the same type on the same side overwrites an earlier one. A template
            // with no type-5 entry puts all its boxes on the start side.
            for (int i = 0; i < template.Count; i++)
            {
                EdgeSegment curTempRecord =
                    (EdgeSegment) template[i];

                if (curTempRecord.Type == 3)
                {
                    if (legalPart)
                    {
                        startBox = (EdgeSegmentStableBox) curTempRecord;
                    }
                    else
                    {
                        endBox = (EdgeSegmentStableBox) curTempRecord;
                    }
                }
                else if (curTempRecord.Type == 17)
                {
                    if (legalPart)
                    {
                        startRotatedBox =
                            (EdgeSegmentRotatedBox) curTempRecord;
                    }
                    else
                    {
                        endRotatedBox =
                            (EdgeSegmentRotatedBox) curTempRecord;
                    }
                }
                else if (curTempRecord.Type == 5)
                {
                    legalPart = false;
                }
            }

            // Stable boxes are placed first: rotated boxes use them as obstacles, and the
            // insertion indexes below depend on them being there.
            if (startBox != null)
            {
                positionStableBox(startBox, segmentLinePrt.OutPoint, true);
                myBodySegments.Insert(0, startBox);
            }

            if (endBox != null)
            {
                positionStableBox(endBox, lastSegmentLinePrt.InPoint, false);
                myBodySegments.Add(endBox);
            }

            if (startRotatedBox != null)
            {
                positionRotatedBox(startRotatedBox, segmentLinePrt,
                                   startBox, true);
                // Goes after startBox when there is one, giving the order [startBox,
                // startRotatedBox, cores..., endRotatedBox, endBox].
                myBodySegments.Insert(
                    startBox == null ? 0 : 1,
                    startRotatedBox);
            }

            if (endRotatedBox != null)
            {
                positionRotatedBox(endRotatedBox, lastSegmentLinePrt, endBox,
                                   false);
                // Inserting at Count-1 puts the rotated box just before endBox, which has already
                // been appended.
                int shift = endBox == null ? 0 : 1;
                int position = myBodySegments.Count - shift;

                myBodySegments.Insert(position, endRotatedBox);
            }
        }

        /// <summary>
        /// Places the box just outside the start or end element, beside the guide point. Along the
        /// other axis it is centred on that element or on the guide point.
        /// </summary>
        private void positionStableBox(EdgeSegmentStableBox box, Point guide,
                                       bool isStart)
        {
            // An unset guide, which includes a guide at (0,0), puts the box at (1,1) without
            // further placement.
            if (guide.IsEmpty)
            {
                box.setPosition(1, 1);
                return;
            }

            Rectangle rect = Rectangle.Empty;
            // A vertex end uses the vertex bounds. Otherwise a zero-size rectangle at the guide
            // point is used.
            if (isStart ? myParentEdge.startIsVertex()
                    : myParentEdge.endIsVertex())
            {
                rect = (isStart ? myParentEdge.getStart()
                                    : myParentEdge.getEnd()).getBoundsTo(rect);
            }
            else
            {
                rect.Location = guide;
                rect.Size = new Size(0, 0);
            }

            // Picks the side of the rectangle the guide lies on, with tolerance THREE;
            // COMMON_WRONG falls back to LEFT_SIDE.
            sbyte side =
                BoxInfo.getSidePointBelongs(rect, guide,
                                            NumberConstants.THREE);
            if (side == BoxInfo.COMMON_WRONG)
            {
                side = BoxInfo.LEFT_SIDE;
            }

            bool orientation = BoxInfo.getSideConstantCoordinate(side);
            int constant = BoxInfo.getSideConstantCoordinateValue(
                rect, side);

            int guideCoord = BoxInfo.getPointCoordinate(box.Width, box.Height,
                                                        orientation);

            Point position = Point.Empty;
            // On a side for which sideIsFar holds, the box starts at the side's constant
            // coordinate. Otherwise its own extent is subtracted, so it ends at that coordinate.
            BoxInfo.setPointCoordinate(
                ref position,
                constant -
                (BoxInfo.sideIsFar(side) ? NumberConstants.ZERO : guideCoord),
                orientation);

            int guideCoordNeg = BoxInfo.getPointCoordinate(box.Width,
                                                           box.Height,
                                                           !orientation);
            int dataCoord = BoxInfo.getPointCoordinate(rect.Width, rect.Height,
                                                       !orientation);
            int dataCoordPos = BoxInfo.getPointCoordinate(
                rect.X, rect.Y, !orientation);

            // When the rectangle is no wider than the box, the box is centred on it: rect at 100
            // with width 20 and a box of 40 gives 100+10-20=90. A zero-size rectangle always takes
            // this branch, which centres the box on the guide.
            if (dataCoord <= guideCoordNeg)
            {
                BoxInfo.setPointCoordinate(
                    ref position,
                    dataCoordPos + dataCoord / NumberConstants.TWO -
                    guideCoordNeg / NumberConstants.TWO, !orientation);
            }
            else
            {
                // Otherwise the box is centred on the guide and then clamped into the rectangle:
                // rect 100 width 200, box 40, guide 290 gives 270, clamped to min(270, 260)=260.
                int guideCoordInt = BoxInfo.getPointCoordinate(
                    guide.X, guide.Y, !orientation) - guideCoordNeg / NumberConstants.TWO;
                guideCoordInt = System.Math.Max(guideCoordInt, dataCoordPos);
                guideCoordInt = System.Math.Min(
                    guideCoordInt,
                    dataCoordPos + dataCoord - guideCoordNeg);
                BoxInfo.setPointCoordinate(ref position, guideCoordInt,
                                           !orientation);
            }

            box.setPosition(position.X, position.Y);
        }

        /// <summary>
        /// Attaches the rotated box along guideLine. When a stable box sits at that end, the
        /// rotated box starts where the line leaves the stable box.
        /// </summary>
        private void positionRotatedBox(EdgeSegmentRotatedBox box,
                                        EdgeSegmentLine guideLine,
                                        EdgeSegmentStableBox obstacle,
                                        bool isStart)
        {
            // finds out point closest to the obstacle
            Point startPoint = isStart ? guideLine.OutPoint : guideLine.InPoint;
            // startPoint is the line's end at the bound, and endPoint is its far end.
            Point endPoint = isStart ? guideLine.InPoint : guideLine.OutPoint;

            if (obstacle != null)
            {
                // find out the obstacle's intersection closest to the far end
                Rectangle rect = obstacle.getBoundsTo(Rectangle.Empty);
                PlaneLine line = new PlaneLine();
                line.setGeneratrixPoints(guideLine.OutPoint,
                                         guideLine.InPoint);

                System.Collections.IList points = new System.Collections.ArrayList(); // List<Point>
                // The intersections come from the infinite line through the segment's endpoints,
                // crossed with the obstacle's bounds.
                line.getIntersectionsWithRect(rect, points);

                int dist = int.MaxValue;
                for (int i = 0; i < points.Count; i++)
                {
                    Point intersectionPoint = (Point) points[i];
                    int curDistance =
                        (int)
                        GraphicalUtil.distance(intersectionPoint, endPoint);
                    // Keeps the intersection nearest the far end. For a line (0,0)-(100,0) and an
                    // obstacle spanning x 0..20, this gives (20,0). Ties keep the first one found,
                    // and with no intersection startPoint stays as it was.
                    if (curDistance < dist)
                    {
                        dist = curDistance;
                        startPoint = intersectionPoint;
                    }
                }
            }

            // Arguments are swapped at the end side, so both calls pass points in the line's
            // OutPoint-to-InPoint direction.
            if (isStart)
            {
                box.attachToLineSegment(startPoint, endPoint);
            }
            else
            {
                box.attachToLineSegment(endPoint, startPoint);
            }
        }

        // end of implementation of SimpleEdgeBody interface

        public virtual bool intersectsWithRectangle(Rectangle rect)
        {
            // Returns before touching the shared checker when the rectangle is empty.
            if (rect.IsEmpty)
            {
                return false;
            }

            ourIntersectionWithRectChecker.init(new Object[] {rect});
            EdgeSegmentActor.Processor.process(ourIntersectionWithRectChecker, segments());

            return (bool) ourIntersectionWithRectChecker.Result;
        }

        public virtual Rectangle getBoundsTo(Rectangle storage)
        {
            return getBoundsTo(myBodySegments, storage);
        }

        /// <summary>
        /// The static form works on any segment list and shares the single BoundsCollector, so
        /// init, process and Result must run together.
        /// </summary>
        public static Rectangle getBoundsTo(System.Collections.IList segments, Rectangle storage)
        {
            ourBoundsCollector.init(new Object[] {storage});
            EdgeSegmentActor.Processor.process(ourBoundsCollector, segments);

            return (Rectangle) ourBoundsCollector.Result;
        }

        public virtual void applyParallelTranslation(int shiftX, int shiftY)
        {
            applyParallelTranslation(myBodySegments, shiftX, shiftY);
        }

        /// <summary>
        /// The shift is packed as a Point; a (0,0) shift moves nothing.
        /// </summary>
        public static void applyParallelTranslation(System.Collections.IList segments, int shiftX, int shiftY)
        {
            ourParallelTranslator.init(new Object[]
                                       {new Point(shiftX, shiftY)});
            EdgeSegmentActor.Processor.process(ourParallelTranslator, segments);
        }

        /// <summary>
        /// Out-of-range indexes and a null body give null rather than an exception.
        /// </summary>
        public virtual EdgeSegment getSegmentWithNo(int edgeSegmentNo)
        {
            if (!segmentNoIsValid(edgeSegmentNo))
            {
                return null;
            }

            return (EdgeSegment) myBodySegments[edgeSegmentNo];
        }

        /// <summary>
        /// Passing null checks this body. Another body can be passed to test its first core segment
        /// against this edge's start.
        /// </summary>
        public virtual bool startSegmentIsAttached(SimpleEdgeBody someBody)
        {
            if (someBody == null)
            {
                someBody = this;
            }

            return boundSegmentIsAttached(someBody, true);
        }

        public virtual bool endSegmentIsAttached(SimpleEdgeBody someBody)
        {
            if (someBody == null)
            {
                someBody = this;
            }

            return boundSegmentIsAttached(someBody, false);
        }

        /// <summary>
        /// Empty bodies are never attached. A vertex end is judged by the edge attacher for the
        /// parent edge, whichever body was passed in.
        /// </summary>
        private bool boundSegmentIsAttached(SimpleEdgeBody someBody, bool isStart)
        {
            if (someBody.Empty)
            {
                return false;
            }

            GraphElement bound = isStart ? myParentEdge.getStart()
                                     : myParentEdge.getEnd();
            if (isStart ? myParentEdge.startIsVertex()
                    : myParentEdge.endIsVertex())
            {
                return EdgesUtil.getEdgeAttacher(true).checkAttach(myParentEdge,
                                                                   isStart);
            }

            // A non-vertex end is cast to Edge, meaning this edge ends on another edge's body.
            SimpleEdgeBody checkedSegment = ((Edge) bound).Body;
            if (checkedSegment == null || checkedSegment.Empty)
            {
                return false;
            }

            // The guide is the body's start or end attachment point, so the body needs a core
            // segment at this point.
            Point guide = isStart
                              ? someBody.FirstCoreSegment.OutPoint
                              : someBody.LastCoreSegment.InPoint;
            return dealsWithPoint(checkedSegment, guide);
        }

        /// <summary>
        /// True when the guide lies on some core segment of body, within tolerance TEN; an unset
        /// guide never matches.
        /// </summary>
        private bool dealsWithPoint(SimpleEdgeBody body, Point guide)
        {
            if (guide.IsEmpty)
            {
                return false;
            }

            foreach (EdgeSegmentLine segment in body.coreSegments())
            {
                if (PlaneSegment.pointBelongsToSegment(segment.OutPoint,
                                                       segment.InPoint, guide,
                                                       NumberConstants.TEN))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs clarifyEdgeTo on a fresh list, then hands that list straight back to restoreEdge
        /// without any edit in between.
        /// </summary>
        public virtual void positionAdornments()
        {
            System.Collections.IList
                edgeHistory = EdgesUtil.clarifyEdgeTo(myParentEdge, new System.Collections.ArrayList());

            EdgesUtil.restoreEdge(myParentEdge, edgeHistory);
        }

        public virtual bool updateEnds()
        {
            return updateEnds(false);
        }

        public virtual bool updateStart()
        {
            bool startIsAttached = startSegmentIsAttached(null);
            // Start attachment is passed as known. End is passed as known and unattached, so a
            // default body is computed whenever the core-count or edit test passes.
            if (
                !calculateDefaultBodyIfEdgeIsStraightOrHasNotBeenEditedByUser
                    (true, startIsAttached, false, false))
            {
                if (!startIsAttached)
                {
                    updateOneEnd(true);
                }
                else
                {
                    positionAdornments();
                }

                // Returns true when the start was rebuilt, and false when it was attached and only
                // positionAdornments ran.
                return !startIsAttached;
            }
            return true;
        }

        public virtual bool updateEnd()
        {
            bool endIsAttached = endSegmentIsAttached(null);
            // Only the end is passed as known; the start attachment is looked up inside, and a
            // default body follows if either end is unattached.
            if (
                !calculateDefaultBodyIfEdgeIsStraightOrHasNotBeenEditedByUser
                    (false, false, true, endIsAttached))
            {
                if (!endIsAttached)
                {
                    updateOneEnd(false);
                }
                else
                {
                    positionAdornments();
                }

                return !endIsAttached;
            }
            return true;
        }

        /// <summary>
        /// Recomputes the default body when the body has no more core segments than the
        /// representation's default, or has not been edited by the user, and at least one end is
        /// unattached. It marks the descriptor IsDefaultBody and returns true; otherwise it returns
        /// false and changes nothing.
        /// </summary>
        protected internal virtual bool
            calculateDefaultBodyIfEdgeIsStraightOrHasNotBeenEditedByUser(
            bool startIsKnown, bool startIsAttached, bool endIsKnown,
            bool endIsAttached)
        {
            if (CoreSegmentsAmount <=
                EdgesUtil.getEdgeRepresentationUtil(myParentEdge
                    ).DefaultCoreSegmentsAmount ||
                !WasEditedByUser())
            {
                if (!startIsKnown)
                {
                    startIsAttached = startSegmentIsAttached(null);
                }

                // The end is only looked up when the start is attached, because an unattached
                // start already decides the test below.
                if (!endIsKnown)
                {
                    if (startIsAttached)
                    {
                        endIsAttached = endSegmentIsAttached(null);
                    }
                }

                if (!startIsAttached || !endIsAttached)
                {
                    calculateDefaultBody();
                    myParentEdge.getDescriptor().IsDefaultBody = true;
                    return true;
                }
            }

            return false;
        }

        private bool updateEnds(bool force)
        {
            // force treats both ends as unattached, so updateEnds(true) rebuilds both ends or
            // computes a default body.
            bool updateStart = force || !startSegmentIsAttached(this);
            bool updateEnd = force || !endSegmentIsAttached(this);

            // Ends that need an update are passed as known and unattached.
            if (
                calculateDefaultBodyIfEdgeIsStraightOrHasNotBeenEditedByUser(
                    true, !updateStart, true, !updateEnd))
            {
                return true;
            }

            // The quiet end updates and the reduction run between clarifyEdgeTo and restoreEdge,
            // using the same history list.
            System.Collections.IList edgeHistory = EdgesUtil.clarifyEdgeTo(myParentEdge, new System.Collections.ArrayList());

            if (updateStart || updateEnd)
            {
                if (updateStart)
                {
                    updateOneEndQuietly(true);
                }

                if (updateEnd)
                {
                    updateOneEndQuietly(false);
                }

                EdgesUtil.getEdgeRepresentationUtil(myParentEdge).
                    reduceBodyQuietly(myParentEdge, true);
            }

            EdgesUtil.restoreEdge(myParentEdge, edgeHistory);

            // True when any end was updated, which includes every forced call.
            return updateStart || updateEnd;
        }

        /// <summary>
        /// Single-end form of the update above: it is wrapped in the same history pair and followed
        /// by reduceBodyQuietly(..., true).
        /// </summary>
        internal virtual void updateOneEnd(bool start)
        {
            System.Collections.IList edgeHistory = EdgesUtil.clarifyEdgeTo(myParentEdge, new System.Collections.ArrayList());
            updateOneEndQuietly(start);

            EdgesUtil.getEdgeRepresentationUtil(myParentEdge).
                reduceBodyQuietly(myParentEdge, true);

            EdgesUtil.restoreEdge(myParentEdge, edgeHistory);
        }

        /// <summary>
        /// Changes the end without the clarify/restore wrapping, so callers are expected to supply
        /// it.
        /// </summary>
        public virtual void updateOneEndQuietly(bool updateStart)
        {
            EdgeRepresentationAuxiliaryUtils.updateOneEndQuietly(myParentEdge, 
                updateStart);
        }

        /// <summary>
        /// Repairs the body. An empty or invalid body, or an unedited body with an unexpected core
        /// count, is replaced by the default body. Otherwise the unattached ends are updated.
        /// Returns false only when both ends were already attached.
        /// </summary>
        public virtual bool validate()
        {
            if (CollectionUtil.listIsEmpty(myBodySegments))
            {
                calculateDefaultBody();
                return true;
            }

            int segmentsAmount = CoreSegmentsAmount;
            // With constraint 64 set, any core count other than 1 triggers the rebuild. Without
            // it, counts of 0 or 3 and more do: 2 cores give false and 3 give true.
            bool mustContainTwoSegments =
                myParentEdge.getDescriptor().Constraints.
                    getBoolConstraint(64)
                    ? segmentsAmount != 1
                    : segmentsAmount >= NumberConstants.THREE ||
                      segmentsAmount == 0;

            // Invalid bodies are rebuilt even when the user has edited them.
            if ((!WasEditedByUser() && mustContainTwoSegments) || !Valid)
            {
                calculateDefaultBody();
                LoggingCenter.EdgeBodyCalculationLogger.log(
                    NumberConstants.ZERO,
                    "body is not valid - default one is calculated -> {0}",
                    myBodySegments);

                return true;
            }

            bool startIsAttached = startSegmentIsAttached(null);
            bool endIsAttached = endSegmentIsAttached(null);

            // With both ends unattached, the whole body goes through the forced updateEnds.
            if (!startIsAttached && !endIsAttached)
            {
                return updateEnds(true);
            }

            if (!startIsAttached)
            {
                updateOneEnd(true);
            }
            else if (!endIsAttached)
            {
                updateOneEnd(false);
            }
            else
            {
                // With both ends attached, the body is only reduced and its adornments are placed
                // again.
                reduceBody();
                positionAdornments();
            }

            return !(startIsAttached && endIsAttached);
        }

        /// <summary>
        /// Reads boolean constraint 128 from the edge descriptor; the decisions above treat it as
        /// the user-edited flag.
        /// </summary>
        private bool WasEditedByUser()
        {
            return
                myParentEdge.getDescriptor().Constraints.getBoolConstraint(
                    128);
        }

        public virtual bool reduceBody()
        {
            return
                EdgesUtil.getEdgeRepresentationUtil(myParentEdge).
                    reduceBodyQuietly(myParentEdge, false);
        }

        /// <summary>
        /// Wraps the default-body calculation in clarifyEdgeTo and restoreEdge with one history
        /// list.
        /// </summary>
        public void calculateDefaultBody()
        {
            System.Collections.IList edgeHistory = EdgesUtil.clarifyEdgeTo(myParentEdge, new System.Collections.ArrayList());
            calculateDefaultBodyQuietly();
            EdgesUtil.restoreEdge(myParentEdge, edgeHistory);
        }

        protected internal virtual void calculateDefaultBodyQuietly()
        {
            EdgeRepresentation representation =
                EdgesUtil.getEdgeRepresentationUtil(myParentEdge);

            representation.calculateDefaultBody(myParentEdge);
        }

        /// <summary>
        /// A body index must be between 0 and Count-1 of a non-null list.
        /// </summary>
        private bool segmentNoIsValid(int segmentNo)
        {
            return myBodySegments != null && segmentNo > NumberConstants.MINUS_ONE
                   && segmentNo < myBodySegments.Count;
        }

        public override System.String ToString()
        {
            return "segments = \n" +
                   CollectionUtil.printList(myBodySegments,
                                            ObjectPrinter.NewLinePrinter.
                                                Printer);
        }

        /// <summary>
        /// Empty bodies on either side never intersect. Only valid core segments are compared
        /// pairwise, through the shared IntersectionChecker.
        /// </summary>
        public virtual bool intersectsWithAnotherBody(SimpleEdgeBody anotherBody)
        {
            if (Empty || anotherBody == null || anotherBody.Empty)
            {
                return false;
            }

            // Copies the other body's segments into a new list, so the checker keeps a list of its
            // own.
            System.Collections.ArrayList anotherBodySegments = new System.Collections.ArrayList(); // list<EdgeSegment>
            anotherBodySegments.AddRange(anotherBody.segments());

            ourIntersectionChecker.init(new Object[] {anotherBodySegments});
            EdgeSegmentActor.Processor.process(ourIntersectionChecker, segments());

            return (bool) ourIntersectionChecker.Result;
        }

        // painting
        public virtual void paint(GraphicsUtil.Graphics g)
        {
            // Default painting uses unit scale, includes text and applies no offset.
            Point offset = Point.Empty;
            paint(g, NumberConstants.ONE, NumberConstants.ONE, true, offset);
        }

        public virtual void paint(GraphicsUtil.Graphics g, double xPropertion,
                                  double yPropertion, bool withText,
                                  Point offset)
        {
            // The scales are cast to float before boxing, because Painter.init unboxes them as
            // float.
            ourPainter.init(new Object[]
                            {g, (float) xPropertion, (float) yPropertion,
                            withText, offset});
            EdgeSegmentActor.Processor.process(ourPainter, segments());
        }
    }
}
