/*
 * Moves several interaction-diagram lifelines down their element sequences in step, so that
 * ordering constraints ("before" element first) and horizontal constraints (elements drawn level)
 * stay satisfied as each lifeline advances. Each lifeline has a LifelineData that holds its
 * iterator, its current element and the after-constraints already passed. processLifeLines asks a
 * ProcessingDriver for lifelines to advance. A ProcessLifeLineSession walks each one, recursing
 * into other lifelines when a constraint needs them to catch up. MultipleElementsProcessor
 * supplies three drivers over a set of control elements, at most one per lifeline: run up to them,
 * hold at them, or step on until per-lifeline conditions hold.
 */
using System;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
    using LifeLine = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLine;
    using LLElement = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineElement;
    using OConstraint = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.OrderingConstraint;
    using HConstraint = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.HorizontalConstraint;

    /// <summary>
    /// Per-lifeline cursor state is shared by all drivers and kept between runs, so each processTo
    /// or processHolding call continues from where the previous one left the lifelines.
    /// </summary>
    internal class ConstraintsProcessor {
        private const bool loggable = false;
        /// <summary>
        /// Maps each LifeLine to its LifelineData; getLifeLineData uses it whenever a constraint
        /// points to an element on another lifeline.
        /// </summary>
        private readonly Hashtable myLifeLine2lifeLineData;
        /// <summary>
        /// Holds the same LifelineData objects in constructor order. Indices here match
        /// getCurrentState and the condition array of SatisfyCondition.
        /// </summary>
        private readonly IList myLifelineDataList;

        /// <summary>
        /// Builds one LifelineData per input lifeline. If the same lifeline appears twice, the map
        /// keeps the later entry while the list holds both.
        /// </summary>
        internal ConstraintsProcessor(LifeLine[] lifeLines) {
            myLifeLine2lifeLineData = new Hashtable();
            myLifelineDataList = new ArrayList(lifeLines.Length);
            for (int index = 0; index < lifeLines.Length; index++) {
                LifelineData lifelineData = new LifelineData(lifeLines[index]);
                myLifeLine2lifeLineData[lifeLines[index]] = lifelineData;
                myLifelineDataList.Add(lifelineData);
            }
        }

        private void processLifeLines(ProcessingDriver processingDriver) {
            ProcessLifeLineSession session = new ProcessLifeLineSession(this);
            for(;;) {
                Todo todo = processingDriver.chooseTodo();
                if (todo == null) {
                    break;
                }
                LifelineData lifelineData = todo.getLifeLineData();
                // Passing null as the required constraint means no element stops the walk early.
                // It ends only on a stop signal or at the end of the lifeline.
                StopSignal stopIndication = session.processLifeLine(processingDriver, lifelineData, null);
                todo.saveProcessingResult(stopIndication);
            }
        }

        /// <summary>
        /// Returns a fresh list of each lifeline's current element, in constructor order. An entry
        /// is null while its lifeline has not been advanced yet.
        /// </summary>
        internal IList getCurrentState() {
            IList result = new ArrayList();
            foreach (LifelineData lifelineData in myLifelineDataList) {
                result.Add(lifelineData.getCurrentElement());
            }
            return result;
        }

        /// <summary>
        /// Throws instead of returning null, so a constraint that names a lifeline outside this
        /// processor fails at once.
        /// </summary>
        internal LifelineData getLifeLineData(LifeLine lifeLine) {
            LifelineData lifelineData = (LifelineData) myLifeLine2lifeLineData[lifeLine];
            if (lifelineData == null) {
                throw new Exception("Cannot find lifeline data for " + lifeLine);
            }
            return lifelineData;
        }

        /// <summary>
        /// Pairs an optional condition with each lifeline, by index, and reports which lifeline
        /// still has to move down.
        /// </summary>
        internal class SatisfyCondition {
            private readonly ConstraintsProcessor myConstraintProcessor;
            /// <summary>
            /// Indexed like myLifelineDataList. A null entry counts as always satisfied.
            /// </summary>
            private readonly LifelineSatisfyCondition[] myLifelineSatisfyConditions;
            /// <summary>
            /// Index of the last lifeline found unsatisfied, or -1 before the first failure.
            /// </summary>
            private int myLastCheckedMemory = -1;

            internal SatisfyCondition(ConstraintsProcessor constraintProcessor, LifelineSatisfyCondition[] lifelineSatisfyConitions) {
                myLifelineSatisfyConditions = lifelineSatisfyConitions;
                myConstraintProcessor = constraintProcessor;
            }

            /// <summary>
            /// Returns the index of an unsatisfied lifeline, or -1 when every condition holds. The
            /// remembered index is tried first, so the same lifeline keeps stepping until it is
            /// satisfied before the scan restarts at 0. For example, with lifeline 2 remembered and
            /// still failing, 2 is returned even if lifeline 0 now fails too.
            /// </summary>
            internal int whichLifelineStepDown() {
                if (myLastCheckedMemory != -1 && !checkLifelineSatisfying(myLastCheckedMemory)) {
                    return myLastCheckedMemory;
                }
                for(int i = 0; i < myLifelineSatisfyConditions.Length; ++i) {
                    if (!checkLifelineSatisfying(i)) {
                        myLastCheckedMemory = i;
                        return i;
                    }
                }
                return -1;
            }

            public override String ToString() {
                return "SatisfyCondition for " + myLifelineSatisfyConditions;
            }

            /// <summary>
            /// Reads the current element of lifeline index from a freshly built state list. The
            /// cast requires that element to be a LifelineElementTraceable.
            /// </summary>
            private bool checkLifelineSatisfying(int index) {
                LifelineSatisfyCondition condition =  myLifelineSatisfyConditions[index];
                if (condition == null) {
                    return true;
                }
                LifelineElementTraceable element = (LifelineElementTraceable) myConstraintProcessor.getCurrentState()[index];
                bool result = condition.isSatisfied(element);
                return result;
            }
        }

        /// <summary>
        /// Advances one lifeline and, by recursion, whatever other lifelines its constraints need.
        /// It keeps a lock set of the lifelines now being walked.
        /// </summary>
        private class ProcessLifeLineSession {
            private readonly ConstraintsProcessor myConstraintProcessor;
            /// <summary>
            /// Lifelines whose element is mid-processing, that is, on the recursion stack. Also
            /// holds any lifeline that was stopped during this session.
            /// </summary>
            private Elrevia.Together.InternalAPI.Util.Hashset myLockedLifeLineDatas = new Elrevia.Together.InternalAPI.Util.Hashset();

            internal ProcessLifeLineSession(ConstraintsProcessor constraintProcessor) {
                myConstraintProcessor = constraintProcessor;
            }

            /// <summary>
            /// Steps lifeLineData element by element. requiredConstraint, when not null, is the
            /// ordering or horizontal constraint some caller is waiting for: the walk stops with
            /// null once the element carrying it is reached and its own before-constraints are met.
            /// A non-null return is the combined stop signal that halted the lifeline.
            /// </summary>
            public StopSignal processLifeLine(ProcessingDriver processingDriver, LifelineData lifeLineData, object requiredConstraint) {
                // Re-entering a lifeline already on the stack means constraints form a loop, which
                // cannot be resolved by moving forward.
                if (isLocked(lifeLineData)) {
                    throw new Exception("Lifeline is blocked; probably because of cyclic dependencies in constraints");
                }
                while (lifeLineData.hasNext()) {
                    LLElement anchoredElement = lifeLineData.nextElement();
                    // Tells the driver before any constraint work, so a control element marks its
                    // lifeline as no longer movable even if processing this element then recurses.
                    processingDriver.elementFound(anchoredElement, lifeLineData);
                    // Set when this element carries the ordering constraint the caller is waiting
                    // for. That constraint is not stored as found, because the caller consumes it
                    // directly by returning from the recursion.
                    bool requestHorizontalSatisfaction = false;
                    for (IEnumerator iterator = anchoredElement.afterConstraints();iterator.MoveNext();) {
                        OConstraint afterConstraint = (OConstraint) iterator.Current;
                        if (afterConstraint == requiredConstraint) {
                            requestHorizontalSatisfaction = true;
                            continue;
                        }
                        lifeLineData.getFoundAfterConstraintSet().Add(afterConstraint);
                    }
                    // Locked only while this element's constraints are resolved, so recursion
                    // cannot come back into this lifeline.
                    setLocked(lifeLineData, true);
                    // True means the lifeline stays locked after a stop, so the finally block
                    // below skips unlocking it.
                    bool unlocked = false;
                    try {
                        StopSignal stopIndication = null;

                        //  --------------------------- before-constraint processing --------------------------- 
                        for(IEnumerator iterator = anchoredElement.beforeConstraints();iterator.MoveNext();) {
                            OConstraint beforeConstraint = (OConstraint) iterator.Current;
                            LLElement otherElement = beforeConstraint.getBeforeElement();
                            LifeLine otherLifeLine = otherElement.getLifeLine();
                            // A before-element on this same lifeline must already have been
                            // passed, because this lifeline only moves forward. The match is
                            // consumed here.
                            if (otherLifeLine == lifeLineData.getLifeLine()) {
                                if (!lifeLineData.getFoundAfterConstraintSet().Contains(beforeConstraint)) {
                                    throw new Exception("Cannot find 'before' element of one-lifeline ordering constraint");
                                }
                                lifeLineData.getFoundAfterConstraintSet().Remove(beforeConstraint);
                                continue;
                            }
                            LifelineData otherLifeLineData = myConstraintProcessor.getLifeLineData(otherLifeLine);
                            // If the other lifeline has already passed the before-element, the
                            // constraint holds. It is removed so each found after-constraint is
                            // matched only once.
                            bool found = otherLifeLineData.getFoundAfterConstraintSet().Contains(beforeConstraint);
                            otherLifeLineData.getFoundAfterConstraintSet().Remove(beforeConstraint);
                            if (found) {
                                continue;
                            }
                            // Not yet passed: the driver decides whether the other lifeline may
                            // move. A non-null signal records why this lifeline must stop, but the
                            // remaining constraints are still checked.
                            StopSignal incomingStopIndication = processingDriver.shouldResolveConstraintForElement(otherElement, lifeLineData);
                            if (incomingStopIndication != null) {
                                stopIndication = incomingStopIndication.addAnother(stopIndication);
                                continue;
                            }
                            // Advances the other lifeline until the element that carries this
                            // constraint as an after-constraint, which then returns null through
                            // requestHorizontalSatisfaction.
                            incomingStopIndication = processLifeLine(processingDriver, otherLifeLineData, beforeConstraint);
                            if (incomingStopIndication != null) {
                                stopIndication = incomingStopIndication.addAnother(stopIndication);
                            }
                        }

                        // A horizontal constraint requires every listed element, one per lifeline,
                        // to be reached together with this one.
                        HConstraint horizontalConstraint = anchoredElement.getHorizontalConstraint();
                        if (horizontalConstraint != null) {
                            // Reached while a partner lifeline is being pulled level with this
                            // constraint: stop here with its before-constraints met, leaving this
                            // element current.
                            if (horizontalConstraint == requiredConstraint) {
                                return null;
                            }

                            // Partner lifelines that did reach their level element. If this
                            // alignment fails, they are reported as stopped too.
                            IList unlockedLifelineDatas = new ArrayList(3);
                            for (IEnumerator iterator = horizontalConstraint.getLifeLineElementsList().GetEnumerator();iterator.MoveNext();) {
                                LLElement anchoredElement2 = (LLElement) iterator.Current;
                                if (anchoredElement == anchoredElement2) {
                                    continue;
                                }
                                LifelineData anotherLifelineData = myConstraintProcessor.getLifeLineData(anchoredElement2.getLifeLine());
                                StopSignal incomingStopIndication = processingDriver.shouldResolveConstraintForElement(anchoredElement2, lifeLineData);
                                if (incomingStopIndication != null) {
                                    stopIndication = incomingStopIndication.addAnother(stopIndication);
                                    continue;
                                }
                                // Walks the partner lifeline until it hits its element of the same
                                // horizontal constraint; the check above then returns null.
                                incomingStopIndication = processLifeLine(processingDriver, anotherLifelineData, horizontalConstraint);
                                if (incomingStopIndication != null) {
                                    stopIndication = incomingStopIndication.addAnother(stopIndication);
                                    continue;
                                }
                                unlockedLifelineDatas.Add(anotherLifelineData);
                            }
                            // Alignment is partial, so the driver also stops the partners that
                            // already lined up. This keeps them from moving on without this
                            // lifeline.
                            if (stopIndication != null) {
                                for(int i = 0; i < unlockedLifelineDatas.Count; i++) {
                                    LifelineData unlockedLifelineData = (LifelineData) unlockedLifelineDatas[i];
                                    processingDriver.lifelineStopped(unlockedLifelineData, stopIndication);
                                }
                            }
                        }

                        // Any collected signal halts this lifeline at the current element. The
                        // signal is passed up so callers further up the recursion stop too.
                        if (stopIndication != null) {
                            unlocked = true;
                            processingDriver.lifelineStopped(lifeLineData, stopIndication);
                            return stopIndication;
                        }

                        // The element the caller was waiting for has been reached; stopping here
                        // keeps the lifeline on it.
                        if (requestHorizontalSatisfaction) {
                            return null;
                        }
                    } finally {
                        if (!unlocked) {
                            setLocked(lifeLineData, false);
                        }
                    }

                    // The driver may still end the walk after a fully processed element, for
                    // example on reaching a control element.
                    StopSignal stopSignal = processingDriver.shouldProcessAfterElement(anchoredElement);
                    if (stopSignal != null) {
                        return stopSignal;
                    }
                } // outer while
                // Runs only when the iterator is exhausted. Each driver decides whether that is an
                // error.
                processingDriver.lifeLineFinished(lifeLineData);
                return null;
            }

            /// <summary>
            /// Locking an already locked lifeline throws; unlocking removes it without a check.
            /// </summary>
            private void setLocked(LifelineData lifeLineData, bool _lock) {
                if (_lock) {
                   if (myLockedLifeLineDatas.Contains(lifeLineData)) {
                        throw new Exception("LifeLineData is already locked");
                   }
                   myLockedLifeLineDatas.Add(lifeLineData);
                   return;
                }
                myLockedLifeLineDatas.Remove(lifeLineData);
            }

           private bool isLocked(LifelineData lifeLineData) {
                return myLockedLifeLineDatas.Contains(lifeLineData);
            }
        }

        /// <summary>
        /// Cursor over one lifeline: the element last returned and the after-constraints passed but
        /// not yet matched by a before-side.
        /// </summary>
        internal class LifelineData {
            private readonly LifeLine myLifeLine;
            private readonly Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineIterator myLifeLineIterator;
            private Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineElement myCurrentElement;
            /// <summary>
            /// Filled by processLifeLine with after-constraints of passed elements. Entries are
            /// removed when the matching before-constraint is met.
            /// </summary>
            private readonly Elrevia.Together.InternalAPI.Util.Hashset myFoundAfterConstraintSet = new Elrevia.Together.InternalAPI.Util.Hashset();

            internal LifelineData(Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLine lifeLine) {
                myLifeLine = lifeLine;
                myLifeLineIterator = lifeLine.iterator();
            }

            internal Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineElement getCurrentElement() {
                return this.myCurrentElement;
            }

            /// <summary>
            /// Advances the iterator and records the result as the current element seen by
            /// getCurrentState.
            /// </summary>
            internal Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineElement nextElement() {
                myCurrentElement = myLifeLineIterator.nextElement();
                return myCurrentElement;
            }

            internal bool hasNext() {
                return myLifeLineIterator.hasNext();
            }

            internal LifeLine getLifeLine() {
                return myLifeLine;
            }

            public override string ToString() {
                return "LLData:" + myLifeLine;
            }

            internal Elrevia.Together.InternalAPI.Util.Hashset getFoundAfterConstraintSet() {
                return myFoundAfterConstraintSet;
            }
        }

        /// <summary>
        /// A named stop signal compared by reference. Each instance can only be combined with
        /// itself.
        /// </summary>
        private class SingleInstanceStopSignal : StopSignal {
            private readonly string myTag;

            internal SingleInstanceStopSignal(string tag) {
                myTag = tag;
            }

            /// <summary>
            /// Combining with null or with itself gives this signal; mixing two different signals
            /// throws. As a result, a single run never reports both reasons at once.
            /// </summary>
            public StopSignal addAnother(StopSignal stopSignal) {
                if (stopSignal != null && stopSignal != this) {
                    throw new Exception("Inconsistent stop signal");
                }
                return this;
            }

            public override string ToString() {
                return myTag;
            }
        }

        /// <summary>
        /// Positions lifelines relative to a set of control elements, at most one per lifeline.
        /// Lifelines that must not move are tracked so constraints that would push them produce a
        /// stop signal.
        /// </summary>
        internal class MultipleElementsProcessor {
            /// <summary>
            /// Control elements not yet passed. elementFound removes each one as its lifeline
            /// reaches it.
            /// </summary>
            private readonly Elrevia.Together.InternalAPI.Util.Hashset myUnreachedLifelineElements;
            private readonly Elrevia.Together.InternalAPI.Util.Hashset myLifelineElements;
            /// <summary>
            /// Lifelines that constraints may still push. It starts with every lifeline and loses
            /// each one whose control element is reached; under the holding driver it also loses
            /// lifelines that stop or finish.
            /// </summary>
            private readonly Elrevia.Together.InternalAPI.Util.Hashset myMovableLifelineDatas;
            private readonly ConstraintsProcessor myConstraintsProcessor;

            /// <summary>
            /// Throws if two control elements sit on the same lifeline.
            /// </summary>
            internal MultipleElementsProcessor(ConstraintsProcessor constraintsProcessor, ICollection controlLifelineElementList) {
                myConstraintsProcessor = constraintsProcessor;
                myLifelineElements = new Elrevia.Together.InternalAPI.Util.Hashset( controlLifelineElementList.Count);
                myMovableLifelineDatas = new Elrevia.Together.InternalAPI.Util.Hashset(myConstraintsProcessor.myLifeLine2lifeLineData.Values);
                Elrevia.Together.InternalAPI.Util.Hashset lifelines = new Elrevia.Together.InternalAPI.Util.Hashset();
                for (IEnumerator iterator = controlLifelineElementList.GetEnumerator(); iterator.MoveNext();) {
                    LLElement controlLLElement = (LLElement) iterator.Current;
                    myLifelineElements.Add(controlLLElement);

                    if (lifelines.Contains(controlLLElement.getLifeLine())) {
                        throw new Exception("Lifeline is constrainted twice: " + controlLLElement.getLifeLine());
                    }
                    lifelines.Add(controlLLElement.getLifeLine());
                }
                myUnreachedLifelineElements = new Elrevia.Together.InternalAPI.Util.Hashset( myLifelineElements);
            }
            
            /// <summary>
            /// Advances each lifeline that has a control element until that element is current. The
            /// walk pulls others along as constraints demand, and throws if alignment cannot be
            /// kept.
            /// </summary>
            internal void processTo() {
                ProcessingDriver driver = new ProcessToDriver(this);
                myConstraintsProcessor.processLifeLines(driver);
            }

            /// <summary>
            /// Advances lifelines as far as constraints allow without passing any control element.
            /// Then each control lifeline takes one more step, past its control element.
            /// </summary>
            internal void processHolding() {
                ProcessingDriver driver = new ProcessHoldingDriver(this);
                myConstraintsProcessor.processLifeLines(driver);
                // Each control element's own lifeline moves one element further, leaving the
                // element after the control point as current.
                for (IEnumerator iterator = myLifelineElements.GetEnumerator(); iterator.MoveNext(); ) {
                    LLElement latestControlElement = (LLElement) iterator.Current;
                    LifelineData lifelineData = myConstraintsProcessor.getLifeLineData(latestControlElement.getLifeLine());
                    lifelineData.nextElement();
                }
            }

            /// <summary>
            /// First runs up to the control elements, then steps the lifelines that fail
            /// satisfyCondition until all of its conditions hold.
            /// </summary>
            internal void processTo(SatisfyCondition satisfyCondition) {
                ProcessingDriver driverToLatest = new ProcessToDriver(this);
                myConstraintsProcessor.processLifeLines(driverToLatest);
                ProcessingDriver driverSatisfy = new ProcessSatisfyingDriver(this, satisfyCondition);
                myConstraintsProcessor.processLifeLines(driverSatisfy);
            }



            /// <summary>
            /// Another lifeline would have to move but is held, either at its control element or by
            /// a stop.
            /// </summary>
            private static StopSignal OTHER_LIFELINE_FIXED_SIGNAL = new SingleInstanceStopSignal("OTHER_LIFELINE_FIXED_SIGNAL");
            /// <summary>
            /// The lifeline being driven has reached its target element.
            /// </summary>
            private static StopSignal ELEMENT_REACHED_SIGNAL = new SingleInstanceStopSignal("ELEMENT_REACHED_SIGNAL");

            /// <summary>
            /// Shared driver logic: movability checks, stopping at control elements and tracking
            /// which lifeline is the active top-level one.
            /// </summary>
            private abstract class DriverBase : ProcessingDriver {
                protected readonly MultipleElementsProcessor myMEP;
                private LifeLine myActiveLifeline;

                public abstract Todo chooseTodo();

                public abstract void lifeLineFinished(LifelineData lifeLineData);

                public abstract void lifelineStopped(LifelineData lifeLineData, StopSignal stopIndication);

                internal DriverBase(MultipleElementsProcessor mep) {
                    myMEP = mep;
                }

                /// <summary>
                /// A constraint may pull another lifeline only if that lifeline is still movable;
                /// otherwise this lifeline must stop.
                /// </summary>
                public StopSignal shouldResolveConstraintForElement(LLElement constraintedElement, LifelineData initialLifeLineData) {
                    LifelineData lifelineData = myMEP.myConstraintsProcessor.getLifeLineData(constraintedElement.getLifeLine());
                    if (myMEP.myMovableLifelineDatas.Contains(lifelineData)) {
                        return null;
                    }
                    return OTHER_LIFELINE_FIXED_SIGNAL;
                }

                /// <summary>
                /// After a control element, stop: with ELEMENT_REACHED if it belongs to the active
                /// lifeline, or with OTHER_LIFELINE_FIXED if recursion reached it on another
                /// lifeline, because that lifeline must not run past it.
                /// </summary>
                public virtual StopSignal shouldProcessAfterElement(LLElement element) {
                    if (myMEP.myLifelineElements.Contains(element)) {
                        LifeLine lifeLine = element.getLifeLine();
                        if (lifeLine == this.myActiveLifeline) {
                            return ELEMENT_REACHED_SIGNAL;
                        }
                        return OTHER_LIFELINE_FIXED_SIGNAL;
                    }
                    return null;
                }

                /// <summary>
                /// Reaching a not-yet-reached control element fixes its lifeline, so later
                /// constraints cannot push it further.
                /// </summary>
                public void elementFound(LLElement element, LifelineData lifeLineData) {
                    bool found = myMEP.myUnreachedLifelineElements.Contains(element);
                    myMEP.myUnreachedLifelineElements.Remove(element);     
                    if (found) {
                       myMEP.myMovableLifelineDatas.Remove(lifeLineData);
                    }
                }

                internal void setActiveLifeline(LifeLine activeLifeline) {
                    myActiveLifeline = activeLifeline;
                }
            }

            /// <summary>
            /// Drives lifelines until every control element is reached.
            /// </summary>
            private class ProcessToDriver : DriverBase {

                internal ProcessToDriver(MultipleElementsProcessor mep) : base(mep) {}

                /// <summary>
                /// A lifeline ran out before its control element, so the element is not ahead of
                /// its cursor.
                /// </summary>
                public override void lifeLineFinished(LifelineData lifeLineData) {
                    throw new Exception("Failed to find required element on lifeline " + lifeLineData);
                }

                public override void lifelineStopped(LifelineData lifelineData, StopSignal stopSignal) {
                }

                /// <summary>
                /// Picks the first unreached control element the set yields and drives its
                /// lifeline. This ends when none remain.
                /// </summary>
                public override Todo chooseTodo() {
                    if (myMEP.myUnreachedLifelineElements.Count == 0) {
                        return null;
                    }
                    IEnumerator iterator =  myMEP.myUnreachedLifelineElements.GetEnumerator();
                    iterator.MoveNext();
                    LLElement unreachedElement = (LLElement) iterator.Current;
                    LifelineData lifelineData = myMEP.myConstraintsProcessor.getLifeLineData(unreachedElement.getLifeLine());
                    setActiveLifeline(lifelineData.getLifeLine());
                    return new MyTodo(this, lifelineData);
                }

                private class MyTodo : Todo {
                    private readonly ProcessToDriver myProcessToDriver;
                    private readonly LifelineData myLifelineData;

                    internal MyTodo(ProcessToDriver processToDriver, LifelineData lifelineData) {
                        myProcessToDriver = processToDriver;
                        myLifelineData = lifelineData;
                    }

                    public LifelineData getLifeLineData() {
                        return myLifelineData;
                    }

                    /// <summary>
                    /// A fixed-lifeline stop at top level means reaching this control point would
                    /// have pushed another lifeline past its own.
                    /// </summary>
                    public void saveProcessingResult(StopSignal stopSignal) {
                        if (stopSignal == OTHER_LIFELINE_FIXED_SIGNAL) {
                            throw new Exception("Failed to keep all control points aligned");
                        }
                        myProcessToDriver.setActiveLifeline(null);
                    }
                }
            }

            /// <summary>
            /// Drives every movable lifeline until it stops or ends, holding all lifelines at or
            /// above their control elements.
            /// </summary>
            private class ProcessHoldingDriver : DriverBase {

                internal ProcessHoldingDriver(MultipleElementsProcessor mep) : base(mep) {}

                /// <summary>
                /// Finishing or stopping removes the lifeline from the movable set. This is what
                /// ends chooseTodo's loop.
                /// </summary>
                public override void lifeLineFinished(LifelineData lifeLineData) {
                    myMEP.myMovableLifelineDatas.Remove(lifeLineData);
                }

                public override void lifelineStopped(LifelineData lifelineData, StopSignal stopSignal) {
                    myMEP.myMovableLifelineDatas.Remove(lifelineData);
                }

                /// <summary>
                /// Picks the first movable lifeline the set yields.
                /// </summary>
                public override Todo chooseTodo() {
                    if (myMEP.myMovableLifelineDatas.Count == 0) {
                        return null;
                    }
                    IEnumerator iterator = myMEP.myMovableLifelineDatas.GetEnumerator();
                    iterator.MoveNext();
                    LifelineData movableLLElement = (LifelineData) iterator.Current;
                    setActiveLifeline(movableLLElement.getLifeLine());
                    return new MyTodo(this, movableLLElement);
                }

                private class MyTodo : Todo {
                    private readonly ProcessHoldingDriver myProcessHoldingDriver;
                    private readonly LifelineData myLifelineData;

                    internal MyTodo(ProcessHoldingDriver processHoldingDriver, LifelineData lifelineData) {
                        myProcessHoldingDriver = processHoldingDriver;
                        myLifelineData = lifelineData;
                    }

                    public LifelineData getLifeLineData() {
                        return myLifelineData;
                    }

                    public void saveProcessingResult(StopSignal stopSignal) {
                        myProcessHoldingDriver.setActiveLifeline(null);
                    }
                }
            }

            /// <summary>
            /// Steps the lifeline named by SatisfyCondition one element at a time until no
            /// condition fails.
            /// </summary>
            private class ProcessSatisfyingDriver : DriverBase {
                private readonly SatisfyCondition mySatisfyCondition;
                private LifelineData myUnsatisfiedLifelineData;

                internal ProcessSatisfyingDriver(MultipleElementsProcessor mep, SatisfyCondition satisfyCondition) : base(mep) {
                    mySatisfyCondition = satisfyCondition;
                }

                public override void lifeLineFinished(LifelineData lifeLineData) {
                    throw new Exception("Failed to find good location on lifeline " +  lifeLineData);
                }

                public override void lifelineStopped(LifelineData lifelineData, StopSignal stopSignal) {
                }

                public override StopSignal shouldProcessAfterElement(LLElement element) {
                    StopSignal result = base.shouldProcessAfterElement(element);
                    if (result != null) {
                        return result;
                    }
                    if (element.getLifeLine() == myUnsatisfiedLifelineData.getLifeLine()) {
                        return ELEMENT_REACHED_SIGNAL;
                    }
                    return null;
                }

                /// <summary>
                /// Returns null once whichLifelineStepDown reports -1, meaning every condition
                /// holds.
                /// </summary>
                public override Todo chooseTodo() {
                    int lifelineIndex = mySatisfyCondition.whichLifelineStepDown();
                    if (lifelineIndex == -1) {
                        return null;
                    }
                    myUnsatisfiedLifelineData = (LifelineData) myMEP.myConstraintsProcessor.myLifelineDataList[lifelineIndex];
                    return new MyTodo(this);
                }

                private class MyTodo : Todo {
                    private readonly ProcessSatisfyingDriver myProcessSatisfyingDriver;

                    internal MyTodo(ProcessSatisfyingDriver processSatisfyingDriver) {
                        myProcessSatisfyingDriver = processSatisfyingDriver;
                    }

                    public LifelineData getLifeLineData() {
                        return myProcessSatisfyingDriver.myUnsatisfiedLifelineData;
                    }

                    /// <summary>
                    /// Clears the target lifeline even when throwing, so chooseTodo always starts
                    /// from a fresh choice.
                    /// </summary>
                    public void saveProcessingResult(StopSignal stopSignal) {
                        try {
                            if (stopSignal == OTHER_LIFELINE_FIXED_SIGNAL) {
                                throw new Exception("Failed to find good location on lifeline " + myProcessSatisfyingDriver.myUnsatisfiedLifelineData);
                            }
                        } finally {
                            myProcessSatisfyingDriver.myUnsatisfiedLifelineData = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Policy hooks through which processLifeLines decides what to advance, when to stop and
        /// how stops are recorded.
        /// </summary>
        private interface ProcessingDriver {

            StopSignal shouldResolveConstraintForElement(LLElement constraintedElement, LifelineData initialLifeLineData);

            StopSignal shouldProcessAfterElement(LLElement element);

            void lifelineStopped(LifelineData lifeLineData, StopSignal stopSignal);

            void lifeLineFinished(LifelineData lifeLineData);

            Todo chooseTodo();

            void elementFound(LLElement element, LifelineData lifeLineData);
        }

        /// <summary>
        /// Reason a lifeline stopped. addAnother merges it with a signal gathered earlier, which
        /// may be null.
        /// </summary>
        private interface StopSignal {
            StopSignal addAnother(StopSignal stopSignal);
        }

        /// <summary>
        /// One unit of work: the lifeline to advance, and a callback that receives the stop signal
        /// it ended with, or null.
        /// </summary>
        private interface Todo {
            LifelineData getLifeLineData();

            void saveProcessingResult(StopSignal stopSignal);
        }
    }
}
