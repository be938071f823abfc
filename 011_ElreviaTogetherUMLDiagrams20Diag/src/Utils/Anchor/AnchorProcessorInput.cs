/*
 * Builds an in-memory model of one interaction's lifelines and answers position questions about it
 * for create and paste operations. Each lifeline becomes a chain of top and bottom boundary
 * elements. The chain is built depth-first: a top element is appended when an entity is entered
 * and a bottom element when it is left. Every entity's bottom element is recorded in a table
 * shared by all lifelines. After every lifeline is built, deferred runnables add constraints
 * between lifelines for messages and mounting regions, and the tops and bottoms of all lifelines
 * are aligned. The query methods look entities up in that table and then compare element numbers,
 * or walk next links between a paste range's bounds, to find CreateTarget insertion points.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{

    using System;
    using System.Collections;

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

    /// <summary>
    /// Every field is filled in the constructor and no method here changes the model afterwards;
    /// the queries only read the element chains and the entity table.
    /// </summary>
    public class AnchorProcessorInput
    {
        /// <summary>
        /// LifeLineImpl objects, in the same order as myLifeLinesEntities, so position i in one
        /// list matches position i in the other; getLifeLineElement relies on this pairing.
        /// </summary>
        private readonly IList myLifelines;
        private readonly Model myModel;
        private readonly IList myLifeLinesEntities;
        /// <summary>
        /// Maps each lifeline entity to its position in myLifeLinesEntities; getLifelineIndex reads
        /// it.
        /// </summary>
        private readonly Hashtable myLifelineEntity2Index;
        /// <summary>
        /// Filled by FillInputSession with one entry for every traversed entity, lifelines and
        /// nested elements alike, pointing at its BottomElement; the matching top element is
        /// reached through the bottom one.
        /// </summary>
        private readonly Hashtable myEntity2BottomElement = new Hashtable();


        public AnchorProcessorInput(Entity interactionEntity, Entity ignoredEntity)
        {
            // Only children of the SD20_Lifeline metaclass become lifelines; the list order fixes
            // the lifeline indices.
            myLifeLinesEntities
                = ModelSearchHelper.FindChildEntitiesByMetaclass(
                    interactionEntity, "SD20_Lifeline", false);

            myModel = interactionEntity.getModel();

            // The session does all traversal and constraint building inside its constructor and
            // writes into myEntity2BottomElement, so the table is complete once this line returns.
            FillInputSession session = new FillInputSession(myLifeLinesEntities, myEntity2BottomElement, ignoredEntity);

            myLifelines = session.getResultLifelines();

            // Indices follow list order, e.g. three lifelines get 0, 1 and 2; a lifeline entity
            // that appears twice aborts construction with an exception.
            myLifelineEntity2Index = new Hashtable();
            for (int i = 0; i < myLifeLinesEntities.Count; i++)
            {
                Entity lifeLine = (Entity)myLifeLinesEntities[i];
                if (myLifelineEntity2Index.Contains(lifeLine))
                {
                    throw new Exception("One lifeline is listed twice");
                }
                myLifelineEntity2Index[lifeLine] = i;
            }
        }

        public IList getLifeLinesEntities()
        {
            return myLifeLinesEntities;
        }

        public IList lifeLinesList()
        {
            return myLifelines;
        }

        public int getLifelineIndex(Entity lifelineEntity)
        {
            // A missing key gives null from the Hashtable, which becomes -1 instead of an
            // exception.
            Object index = myLifelineEntity2Index[lifelineEntity];
            if (index == null) return -1;
            return (int)index;
        }

        /// <summary>
        /// Returns the element directly above the insertion point described by createTarget.
        /// Without an anchor the point is the end of the container, so the answer is the element
        /// just before the container's bottom. With an anchor the answer is the anchor's bottom
        /// when inserting after it, or the element before the anchor's top when inserting before
        /// it.
        /// </summary>
        public LifeLineElement getLifeLineElementBeforePoint(CreateTarget createTarget)
        {
            if (createTarget.getAnchor() == null)
            {
                LifeLineImpl.BottomElement bottomElement
                    = (LifeLineImpl.BottomElement)myEntity2BottomElement[createTarget.getContainer()];
                if (bottomElement == null)
                {
                    throw new Exception(
                        "Cannot find data for container entity " + createTarget.getContainer());
                }
                // For the chain Top(E)1, Top(I)2, Bottom(I)3, Bottom(E)4, a target with container
                // E and no anchor yields Bottom(I)3; an empty container yields its own top.
                return bottomElement.getPreviousElement();
            }
            else
            {
                LifeLineImpl.BottomElement bottomElement
                    = (LifeLineImpl.BottomElement)myEntity2BottomElement[createTarget.getAnchor()];
                if (bottomElement == null)
                {
                    throw new Exception(
                        "Cannot find data for anchor entity " + createTarget.getAnchor());
                }
                if (createTarget.isAfterAnchor())
                {
                    return bottomElement;
                }
                else
                {
                    return bottomElement.getTopElement().getPreviousElement();
                }
            }
        }

        /// <summary>
        /// Reports whether the insertion point of createTarget falls inside pasteRange. It walks
        /// boundary elements from the upper bound towards the lower bound and looks for the element
        /// that marks the point.
        /// </summary>
        internal bool doesInclude(PasteRange pasteRange, CreateTarget createTarget)
        {
            LifeLineImpl.BoundaryElement upperElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeUpperElement();
            LifeLineImpl.BoundaryElement lowerElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeLowerElement();

            Entity anchorEntity;
            bool isAfterAnchor;
            bool createTargetAfterAnchor;
            // Without an anchor, the container's flag serves both as the direction and as the
            // top/bottom selector. With an anchor the wanted element is the anchor's bottom when
            // inserting after it and its top when inserting before it, hence the negation.
            if (createTarget.getAnchor() == null)
            {
                anchorEntity = createTarget.getContainer();
                isAfterAnchor = createTarget.isAfterAnchor();
                createTargetAfterAnchor = isAfterAnchor;
            }
            else
            {
                anchorEntity = createTarget.getAnchor();
                isAfterAnchor = !createTarget.isAfterAnchor();
                createTargetAfterAnchor = createTarget.isAfterAnchor();
            }
            // The walk assumes lowerElement can be reached from upperElement through next links on
            // the same lifeline.
            for (LifeLineImpl.BoundaryElement current = upperElement; current != lowerElement; )
            {
                LifeLineImpl.BoundaryElement next = current.getNextBoundaryElement();
                // Insert-after targets match on the current element, which covers the upper bound
                // but not the lower one. Insert-before targets match on the next element, which
                // covers the lower bound but not the upper one.
                if (createTargetAfterAnchor)
                {
                    if (current.getEntity() == anchorEntity && current.isTopNotBottom() == isAfterAnchor)
                    {
                        return true;
                    }
                }
                else
                {
                    if (next.getEntity() == anchorEntity && next.isTopNotBottom() == isAfterAnchor)
                    {
                        return true;
                    }
                }
                current = next;
            }
            return false;
        }

        /// <summary>
        /// True only when the entity's whole bracket lies strictly inside the range. With upper
        /// number 1 and lower number 6, an entity spanning 2..5 is included, but one spanning 1..4
        /// is not.
        /// </summary>
        internal bool doesInclude(PasteRange pasteRange, Entity entity)
        {
            LifeLineImpl.BoundaryElement upperElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeUpperElement();
            LifeLineImpl.BoundaryElement lowerElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeLowerElement();
            // Throws if the entity has no table entry or sits on a different lifeline than the
            // range's upper bound.
            LifeLineImpl.BottomElement bottomElement = getBottomElementSecure(entity, upperElement.getLifeLineImpl());
            LifeLineImpl.TopElement topElement = bottomElement.getTopElement();
            return upperElement.getNumber() < topElement.getNumber()
                && lowerElement.getNumber() > bottomElement.getNumber();
        }

        /// <summary>
        /// Scans from the upper bound, stopping before the lower bound, for the first place where
        /// something can be created in container. Returns null if the scanned part holds neither
        /// the container's top nor the bottom of any direct child of the container.
        /// </summary>
        public CreateTarget findTargetByContainer(PasteRange pasteRange, Entity container)
        {
            LifeLineImpl.BoundaryElement upperElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeUpperElement();
            LifeLineImpl.BoundaryElement lowerElement
                = (LifeLineImpl.BoundaryElement)pasteRange.getRangeLowerElement();
            for (LifeLineImpl.BoundaryElement current1 = upperElement; current1 != lowerElement; current1 = current1.getNextBoundaryElement())
            {
                // Reaching the container's top puts the insertion at the start of its contents:
                // before its first child when the next element opens one. Otherwise the next
                // element is the container's own bottom, so the container is empty and the target
                // names only the container.
                if (current1.isTopNotBottom())
                {
                    if (current1.getEntity() == container)
                    {
                        LifeLineImpl.BoundaryElement next = current1.getNextBoundaryElement();
                        if (next != null && next.isTopNotBottom())
                        {
                            return new CreateTarget(container, next.getEntity(), false);
                        }
                        return new CreateTarget(container);
                    }
                }
                else
                {
                    // A bottom element whose entity's parent is the container puts the target just
                    // after that child.
                    Entity entityParent = current1.getEntity().getParent();
                    if (entityParent == container)
                    {
                        return new CreateTarget(container, current1.getEntity(), true);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the entity's top or bottom element. lifelineIndex must be the position in
        /// myLifelines of the lifeline that holds the entity; a mismatch throws even though the
        /// element exists.
        /// </summary>
        public LifeLineElement getLifeLineElement(Entity entity, bool topNotBottom, int lifelineIndex)
        {
            LifeLineImpl.BottomElement bottomElement = (LifeLineImpl.BottomElement)myEntity2BottomElement[entity];
            if (bottomElement == null)
            {
                throw new Exception(
                    "Cannot find data for container entity " + entity);
            }

            if (myLifelines[lifelineIndex] != bottomElement.getLifeLine())
            {
                throw new Exception("Element found, but on wrong lifeline");
            }

            if (topNotBottom)
            {
                return bottomElement.getTopElement();
            }
            else
            {
                return bottomElement;
            }
        }

        /// <summary>
        /// Narrows pasteRange to the part bounded by destinationBoundary's own top and bottom
        /// elements. An end is kept unchanged when InteractionModelHelper.IsNested holds for that
        /// end's entity and the boundary. Returns null when a scan reaches the lower end without
        /// finding the element it needs; a null destinationBoundary leaves both ends as they are.
        /// </summary>
        private PasteRange getLimitedRange(PasteRange pasteRange, Entity destinationBoundary)
        {
            LifeLineElement upperElement = pasteRange.getRangeUpperElement();
            LifeLineElement lowerElement = pasteRange.getRangeLowerElement();
            LifeLineImpl.BoundaryElement upperLifelineElement
                = (LifeLineImpl.BoundaryElement)upperElement;
            LifeLineImpl.BoundaryElement lowerLifelineElement
                = (LifeLineImpl.BoundaryElement)lowerElement;
            LifeLineImpl.BoundaryElement resultUpperElement;
            LifeLineImpl.BoundaryElement resultLowerElement;
            if (destinationBoundary == null)
            {
                resultUpperElement = upperLifelineElement;
                resultLowerElement = lowerLifelineElement;
            }
            else
            {
                LifeLineImpl.BoundaryElement current = upperLifelineElement;

                if (InteractionModelHelper.IsNested(upperLifelineElement.getEntity(), destinationBoundary))
                {
                    resultUpperElement = upperLifelineElement;
                }
                else
                {
                    // Steps forward until current is the boundary's top element; current then
                    // becomes the starting point of the bottom search below.
                    for (;
                        !current.isTopNotBottom() || current.getEntity() != destinationBoundary;
                        current = current.getNextBoundaryElement())
                    {
                        if (current == lowerLifelineElement)
                        {
                            return null;
                        }
                    }
                    resultUpperElement = current;
                }

                if (InteractionModelHelper.IsNested(lowerLifelineElement.getEntity(), destinationBoundary))
                {
                    resultLowerElement = lowerLifelineElement;
                }
                else
                {
                    // Continues from where the first step stopped, or from the upper end when that
                    // end was kept, until it reaches the boundary's bottom element.
                    for (;
                        current.isTopNotBottom() || current.getEntity() != destinationBoundary;
                        current = current.getNextBoundaryElement())
                    {
                        if (current == lowerLifelineElement)
                        {
                            return null;
                        }
                    }
                    resultLowerElement = current;
                }
            }

            return new PasteRange(resultUpperElement, resultLowerElement, this);
        }

        /// <summary>
        /// Turns a boundary element into the CreateTarget for the point just below it. Each case
        /// mirrors a branch of getLifeLineElementBeforePoint: a top followed by a top, a top
        /// followed by its own bottom, or a bottom.
        /// </summary>
        public CreateTarget getCreateTargetAfterPoint(LifeLineElement lineElementForAnchor)
        {
            LifeLineImpl.BoundaryElement boundaryElement
                = (LifeLineImpl.BoundaryElement)lineElementForAnchor;
            // A top element opens its entity, so the point lies at the start of that entity's
            // contents, before the next child if there is one.
            if (boundaryElement is LifeLineImpl.TopElement)
            {
                Entity toplevelEntity = boundaryElement.getEntity();
                LifeLineImpl.BoundaryElement next = boundaryElement.getNextBoundaryElement();
                if (next is LifeLineImpl.TopElement)
                {
                    Entity nextEntity = next.getEntity();
                    return new CreateTarget(toplevelEntity, nextEntity, false);
                }
                else if (next is LifeLineImpl.BottomElement)
                {
                    return new CreateTarget(toplevelEntity);
                }
                else
                {
                    throw new Exception("Bad lifeline element " + next);
                }
            }
            else if (boundaryElement is LifeLineImpl.BottomElement)
            {
                // After a bottom element the point is inside the parent entity, just after the
                // entity that was closed.
                Entity entity = boundaryElement.getEntity();
                return new CreateTarget(entity.getParent(), entity, true);
            }
            else
            {
                throw new Exception("Bad lifeline element " + boundaryElement);
            }
        }

        /// <summary>
        /// The returned condition accepts elements on the entity's lifeline at or below the
        /// entity's bottom element.
        /// </summary>
        public LifelineSatisfyCondition getAfterEntitySatisfyCondition(
            Entity entity)
        {
            LifeLineImpl.BottomElement bottomElement = (LifeLineImpl.BottomElement)myEntity2BottomElement[entity];
            return new AfterEntitySatisfyCondition(bottomElement);
        }

        private class AfterEntitySatisfyCondition : LifelineSatisfyCondition
        {
            private readonly LifeLineImpl.BottomElement myBottomElement;

            internal AfterEntitySatisfyCondition(LifeLineImpl.BottomElement bottomElement)
            {
                myBottomElement = bottomElement;
            }

            /// <summary>
            /// Comparing elements from different lifelines is rejected, because numbers only order
            /// elements within one lifeline.
            /// </summary>
            public bool isSatisfied(LifelineElementTraceable elementTraceable)
            {
                if (elementTraceable.getLifeLine() != myBottomElement.getLifeLine())
                {
                    throw new ArgumentException("Unexpected lifeline");
                }
                // Equal numbers count as satisfied, so the bottom element itself passes: with
                // bottom number 4, elements 4 and 5 satisfy the condition but 3 does not.
                return myBottomElement.getNumber() <= elementTraceable.getNumber();
            }
        }

        /// <summary>
        /// Built from the element just above the insertion point, so every element below that point
        /// on the same lifeline satisfies the condition.
        /// </summary>
        public LifelineSatisfyCondition getNotEarlierThanTargetSatisfyCondition(CreateTarget createTarget)
        {
            LifelineElementTraceable elementTraceable = (LifelineElementTraceable)getLifeLineElementBeforePoint(createTarget);
            return new NotEarlierThanTargetSatisfyCondition(elementTraceable);
        }

        private class NotEarlierThanTargetSatisfyCondition : LifelineSatisfyCondition
        {
            private readonly LifelineElementTraceable myBeforeTargetElement;

            internal NotEarlierThanTargetSatisfyCondition(LifelineElementTraceable beforeTargetElement)
            {
                myBeforeTargetElement = beforeTargetElement;
            }

            public bool isSatisfied(LifelineElementTraceable elementTraceable)
            {
                if (elementTraceable.getLifeLine() != myBeforeTargetElement.getLifeLine())
                {
                    throw new ArgumentException("Unexpected lifeline");
                }
                // The comparison is strict, so the element just above the target fails: if that
                // element is numbered 3, only numbers 4 and above pass.
                return myBeforeTargetElement.getNumber() < elementTraceable.getNumber();
            }

            public override string ToString()
            {
                return "NotEarlierThanTargetSatisfyCondition for " + myBeforeTargetElement;
            }
        }

        /// <summary>
        /// Looks up the entity's bottom element and checks that it belongs to lifeLineImpl,
        /// throwing if the entity is unknown or on another lifeline.
        /// </summary>
        private LifeLineImpl.BottomElement getBottomElementSecure(Entity entity, LifeLineImpl lifeLineImpl)
        {
            LifeLineImpl.BottomElement bottomElement = (LifeLineImpl.BottomElement)
                myEntity2BottomElement[entity];
            if (bottomElement == null)
            {
                throw new Exception(
                    "Cannot find lifeline element for entity " + entity);
            }
            if (lifeLineImpl != bottomElement.getLifeLineImpl())
            {
                throw new Exception(
                    "Entity and paste range are from different lifelines");
            }
            return bottomElement;
        }

        /// <summary>
        /// Does all its work in the constructor. It first traverses every lifeline, then runs the
        /// deferred runnables, and then aligns the tops and bottoms of all lifelines. The runnables
        /// have to wait until every lifeline is traversed, because a message can target a lifeline
        /// later in the list whose elements are not yet in the table.
        /// </summary>
        internal class FillInputSession
        {
            internal FillInputSession(IList lifeLinesEntities, Hashtable entity2BottomElement, Entity ignoredEntity)
            {
                myEntity2BottomElement = entity2BottomElement;
                // An invocation specification is ignored as given. An execution specification is
                // replaced by its send invocation from InteractionModelHelper. Any other metaclass
                // leaves myIgnoredEntity null. The ignored invocation still gets boundary elements
                // but adds no message constraint.
                if (ignoredEntity != null)
                {
                    if ("SD20_Int_InvocationSpecification".Equals(
                        ignoredEntity.getUniqueName().getMetaclass()))
                    {
                        myIgnoredEntity = ignoredEntity;
                    }
                    else if ("SD20_ExecutionSpecification".Equals(
                        ignoredEntity.getUniqueName().getMetaclass()))
                    {
                        myIgnoredEntity = InteractionModelHelper.GetSendInvocation(ignoredEntity);
                    }
                }
                myResultLifelines = new ArrayList(lifeLinesEntities.Count);
                IList topElementList = new ArrayList(lifeLinesEntities.Count);
                IList bottomElementList = new ArrayList(lifeLinesEntities.Count);
                foreach (Entity lifeLine in lifeLinesEntities)
                {
                    // Each lifeline gets its own LifeLineImpl, so element numbering restarts at 0
                    // for every lifeline.
                    LifeLineImpl lifelineImpl = new LifeLineImpl("<LifeLine" + lifeLine + ">");
                    LifeLineImpl.BottomElement bottomElement = traverseLifeLine(lifeLine, lifelineImpl);
                    myResultLifelines.Add(lifelineImpl);
                    topElementList.Add(bottomElement.getTopElement());
                    bottomElementList.Add(bottomElement);
                }
                // Runnables run in the order they were registered, which follows lifeline order
                // and then depth-first element order within each lifeline.
                for (int i = 0; i < myResolveRunnables.Count; i++)
                {
                    Runnable rr = (Runnable)myResolveRunnables[i];
                    rr.run();
                }
                // All lifeline tops share one horizontal constraint and all lifeline bottoms
                // another. These are added after the runnables, and setHorizontalConstraint allows
                // only one constraint per element.
                new HorizontalConstraintImpl(topElementList);
                new HorizontalConstraintImpl(bottomElementList);
            }

            internal IList getResultLifelines()
            {
                return myResultLifelines;
            }

            private LifeLineImpl.BottomElement traverseLifeLine(
                Entity lifeLine, LifeLineImpl lifeLineImpl)
            {
                LifeLineImpl.TopElement topElement
                    = lifeLineImpl.addTopLifeLineElement(lifeLine);
                Entity start = lifeLine;
                // Only children of these six metaclasses become elements; other children of the
                // lifeline get no entries and no table entry.
                EntityEnumeration children
                    = ModelSearchHelper.Children(
                    start,
                    "SD20_ExecutionSpecification",
                    "SD20_Int_InvocationSpecification",
                    "SD20_Int_MountingRegion",
                    "SD20_InteractionConstraint",
                    "SD20_ActionExecutionSpecification",
                    "SD20_StateInvariant");
                traverseLifeLineBracketChildren(children, lifeLineImpl);
                LifeLineImpl.BottomElement bottomElement
                    = lifeLineImpl.addBottomLifeLineElement(topElement);
                myEntity2BottomElement[lifeLine] = bottomElement;
                return bottomElement;
            }

            /// <summary>
            /// Only these three metaclasses are descended into. The other three traversed
            /// metaclasses get a top element immediately followed by its bottom.
            /// </summary>
            private bool isLifelineElementBracket(Entity element)
            {
                string className = element.getUniqueName().getMetaclass();
                if ("SD20_ExecutionSpecification".Equals(className)
                    || "SD20_Int_InvocationSpecification".Equals(className)
                    || "SD20_Int_MountingRegion".Equals(className))
                {
                    return true;
                }
                return false;
            }

            private void traverseLifeLineElement(
                Entity lifeLineElement, LifeLineImpl lifeLineImpl)
            {
                // The top is appended before the children, so their numbers fall strictly between
                // this entity's top and bottom numbers. doesInclude and the satisfy conditions
                // depend on that ordering.
                LifeLineImpl.TopElement topElement
                    = lifeLineImpl.addTopLifeLineElement(lifeLineElement);
                // go into nested element
                if (isLifelineElementBracket(lifeLineElement))
                {
                    Entity start = lifeLineElement;
                    EntityEnumeration children
                        = ModelSearchHelper.Children(
                        start,
                        "SD20_ExecutionSpecification",
                        "SD20_Int_InvocationSpecification",
                        "SD20_Int_MountingRegion",
                        "SD20_InteractionConstraint",
                        "SD20_ActionExecutionSpecification",
                        "SD20_StateInvariant");
                    traverseLifeLineBracketChildren(children, lifeLineImpl);
                }
                LifeLineImpl.BottomElement bottomElement
                    = lifeLineImpl.addBottomLifeLineElement(topElement);
                // Registered before the message and mounting-region handling, so the table already
                // holds this entity when a runnable or MRRunnable later looks it up.
                myEntity2BottomElement[lifeLineElement] = bottomElement;

                // A message with an Entity destination leads to a deferred constraint. A synchCall
                // aligns both ends with the destination's elements; any other messageSort only
                // orders this top before the destination's top.
                if ("SD20_Int_InvocationSpecification".Equals(lifeLineElement.getUniqueName().getMetaclass()))
                {
                    if (lifeLineElement == myIgnoredEntity)
                    {
                        return;
                    }
                    Entity message = InteractionModelHelper.GetInvocationMessage(lifeLineElement);
                    if (message != null)
                    {
                        // The as cast gives null for a destination that is not an Entity, and such
                        // messages add no constraint.
                        Entity destination = message.Destination as Entity;
                        if (destination != null)
                        {
                            if ("synchCall".Equals(
                                lifeLineElement.getPropertyValue("messageSort")))
                            {
                                myResolveRunnables.Add(new SynchRunnable(
                                    destination, myEntity2BottomElement,
                                    topElement, bottomElement));
                            }
                            else
                            {
                                myResolveRunnables.Add(new AsynchRunnable(
                                    destination, myEntity2BottomElement,
                                    topElement));
                            }
                        }
                    }
                }
                else if ("SD20_Int_MountingRegion".Equals(lifeLineElement.getUniqueName().getMetaclass()))
                {
                    // Regions of the same frame share one list and one MRRunnable. The runnable is
                    // registered with the first region and reads the list only when it runs, so
                    // regions found later on other lifelines are included.
                    Entity frame = InteractionModelHelper.GetFrameForMountingRegion(lifeLineElement);
                    if (frame != null)
                    {
                        IList regionList
                            = (IList)myFrame2listOfMountingRegions[frame];
                        if (regionList == null)
                        {
                            IList regions = new ArrayList(3);
                            myResolveRunnables.Add(new MRRunnable(regions, myEntity2BottomElement));
                            myFrame2listOfMountingRegions[frame] = regions;
                            regionList = regions;
                        }
                        regionList.Add(lifeLineElement);
                    }
                }
            }

            /// <summary>
            /// Recurses through traverseLifeLineElement for each child in enumeration order, which
            /// fixes the element order on the lifeline.
            /// </summary>
            private void traverseLifeLineBracketChildren(
                EntityEnumeration childElements, LifeLineImpl lifeLineImpl)
            {
                while (childElements.hasMoreElements())
                {
                    Entity childElement = childElements.next();
                    traverseLifeLineElement(childElement, lifeLineImpl);
                }
            }

            /// <summary>
            /// A step that is queued during traversal and executed once all lifelines and the table
            /// are complete.
            /// </summary>
            internal interface Runnable
            {
                void run();
            }

            /// <summary>
            /// Orders the top of a non-synchCall invocation before the top of the destination's
            /// element.
            /// </summary>
            class AsynchRunnable : Runnable
            {
                private readonly Entity myDestination;
                private readonly Hashtable myEntity2BottomElement;
                private readonly LifeLineImpl.TopElement myTopElement;

                internal AsynchRunnable(
                    Entity destination, Hashtable entity2BottomElement,
                    LifeLineImpl.TopElement topElement)
                {
                    myDestination = destination;
                    myEntity2BottomElement = entity2BottomElement;
                    myTopElement = topElement;
                }

                public void run()
                {
                    // The destination is resolved only now, when every lifeline has been
                    // traversed.
                    LifeLineImpl.BottomElement destinationBottomElement
                        = (LifeLineImpl.BottomElement)myEntity2BottomElement[myDestination];
                    // No table entry means the destination is not among the traversed elements, so
                    // no constraint is added.
                    if (destinationBottomElement == null)
                    {
                        // Not traversed lifeline
                        return;
                    }
                    LifeLineImpl.TopElement destinationTopElement
                        = destinationBottomElement.getTopElement();

                    if (myTopElement.getLifeLine() == destinationTopElement.getLifeLine())
                    {
                        // the same lifeline - no synchronization
                        return;
                    }
                    // The constraint registers itself as an after-constraint of the sender's top
                    // and a before-constraint of the destination's top, with a minimum slope of 0.
                    new OrderingConstraintImpl(myTopElement, destinationTopElement);
                }
            }

            /// <summary>
            /// For a synchCall, aligns the invocation's bottom with the destination's bottom and
            /// its top with the destination's top, each pair in its own horizontal constraint.
            /// </summary>
            class SynchRunnable : Runnable
            {
                private readonly Entity myDestination;
                private readonly Hashtable myEntity2BottomElement;
                private readonly LifeLineImpl.TopElement myTopElement;
                private readonly LifeLineImpl.BottomElement myBottomElement;

                internal SynchRunnable(
                    Entity destination, Hashtable entity2BottomElement,
                    LifeLineImpl.TopElement topElement,
                    LifeLineImpl.BottomElement bottomElement)
                {
                    myDestination = destination;
                    myEntity2BottomElement = entity2BottomElement;
                    myTopElement = topElement;
                    myBottomElement = bottomElement;
                }

                public void run()
                {
                    LifeLineImpl.BottomElement destinationBottomElement
                        = (LifeLineImpl.BottomElement)myEntity2BottomElement[myDestination];
                    if (destinationBottomElement == null)
                    {
                        // Not traversed lifeline
                        return;
                    }
                    LifeLineImpl.TopElement destinationTopElement
                        = destinationBottomElement.getTopElement();

                    if (myTopElement.getLifeLine() == destinationTopElement.getLifeLine())
                    {
                        // the same lifeline - no synchronization
                        return;
                    }

                    // Each of these elements may hold only one horizontal constraint, so an
                    // element already aligned elsewhere makes this throw.
                    new HorizontalConstraintImpl(
                        new LifeLineImpl.BoundaryElement[]
                        {myBottomElement, destinationBottomElement});
                    new HorizontalConstraintImpl(
                        new LifeLineImpl.BoundaryElement[]
                        {myTopElement, destinationTopElement});
                }
            }

            /// <summary>
            /// Aligns the tops of all mounting regions of one frame in one horizontal constraint
            /// and their bottoms in another.
            /// </summary>
            class MRRunnable : Runnable
            {
                private readonly IList myCreatedList;
                private readonly Hashtable myEntity2BottomElement;

                internal MRRunnable(IList createdList, Hashtable entity2BottomElement)
                {
                    myCreatedList = createdList;
                    myEntity2BottomElement = entity2BottomElement;
                }

                public void run()
                {
                    IList topElementList = new ArrayList(myCreatedList.Count);
                    IList bottomElementList = new ArrayList(myCreatedList.Count);
                    for (int i = 0; i < myCreatedList.Count; i++)
                    {
                        Entity lifeLineElement = (Entity)myCreatedList[i];
                        LifeLineImpl.BottomElement bottomElement = (LifeLineImpl.BottomElement)myEntity2BottomElement[lifeLineElement];
                        // Regions without a table entry are skipped, so the constraints only cover
                        // regions that have elements.
                        if (bottomElement != null)
                        {
                            LifeLineImpl.TopElement topElement = bottomElement.getTopElement();
                            topElementList.Add(topElement);
                            bottomElementList.Add(bottomElement);
                        }
                    }
                    new HorizontalConstraintImpl(topElementList);
                    new HorizontalConstraintImpl(bottomElementList);
                }
            }

            /// <summary>
            /// The same Hashtable as the outer class's myEntity2BottomElement; the session fills it
            /// and the runnables read it.
            /// </summary>
            private readonly Hashtable myEntity2BottomElement;
            /// <summary>
            /// Filled during traversal and drained only after every lifeline has been traversed.
            /// </summary>
            private readonly ArrayList myResolveRunnables = new ArrayList();
            private readonly IList myResultLifelines;
            /// <summary>
            /// Maps each frame to the list of its mounting-region entities; the list is shared with
            /// that frame's MRRunnable.
            /// </summary>
            private readonly Hashtable myFrame2listOfMountingRegions = new Hashtable();
            /// <summary>
            /// Null unless the constructor received an invocation or an execution specification
            /// with a send invocation.
            /// </summary>
            private readonly Entity myIgnoredEntity;
        }

        /// <summary>
        /// Places its elements at the same vertical level. Creating it is enough to take effect,
        /// because the constructor attaches it to each element.
        /// </summary>
        private class HorizontalConstraintImpl : HorizontalConstraint
        {
            private readonly IList myLifeLineElementsList;

            internal HorizontalConstraintImpl(IList boundaryElementsList)
            {
                // The list is copied, so later changes to the caller's list do not affect the
                // constraint.
                myLifeLineElementsList = new ArrayList(boundaryElementsList);
                for (int i = 0; i < boundaryElementsList.Count; i++)
                {
                    LifeLineImpl.BoundaryElement boundaryElement
                        = (LifeLineImpl.BoundaryElement)boundaryElementsList[i];
                    boundaryElement.setHorizontalConstraint(this);
                }
            }

            internal HorizontalConstraintImpl(LifeLineImpl.BoundaryElement[] lifeLineElements)
            {
                myLifeLineElementsList = new ArrayList();
                for (int i = 0; i < lifeLineElements.Length; i++)
                {
                    myLifeLineElementsList.Add(lifeLineElements[i]);
                    lifeLineElements[i].setHorizontalConstraint(this);
                }
            }

            public IList getLifeLineElementsList()
            {
                return myLifeLineElementsList;
            }

            /// <summary>
            /// Both notifications are accepted and ignored.
            /// </summary>
            public void elementIsResolved(LifeLineElement lifeLineElement)
            {
            }

            public void elementIsViolated(LifeLineElement lifeLineElement)
            {
            }
        }

        /// <summary>
        /// Requires the before element to come no later than the after element; the minimum slope
        /// is 0.
        /// </summary>
        private class OrderingConstraintImpl : OrderingConstraint
        {
            private readonly LifeLineElement myBeforeLifeLineElement;
            private readonly LifeLineElement myAfterLifeLineElement;

            internal OrderingConstraintImpl(
                LifeLineImpl.BoundaryElement beforeLifeLineElement
                , LifeLineImpl.BoundaryElement afterLifeLineElement)
            {
                myBeforeLifeLineElement = beforeLifeLineElement;
                myAfterLifeLineElement = afterLifeLineElement;
                // Each side records the constraint under the opposite relation: the earlier
                // element gets it as an after-constraint and the later one as a before-constraint.
                beforeLifeLineElement.addAfterConstraints(this); // assymetric!
                afterLifeLineElement.addBeforeConstraints(this);
            }

            public LifeLineElement getBeforeElement()
            {
                return myBeforeLifeLineElement;
            }

            public LifeLineElement getAfterElement()
            {
                return myAfterLifeLineElement;
            }

            public int getMinSlopeValue()
            {
                return 0;
            }

            public void setInvalid(bool invalid)
            {
            }
        }

        /// <summary>
        /// Shared constraint bookkeeping for boundary elements: one optional horizontal constraint,
        /// plus lists of ordering constraints that are created on first use.
        /// </summary>
        private abstract class LifeLineElementAdapter : LifelineElementTraceable, LifeLineElement
        {
            private HorizontalConstraint myHorizontalConstraint;
            private IList myBeforeConstraintList;
            private IList myAfterConstraintList;

            public abstract LifeLine getLifeLine();

            public abstract Entity getEntityAfterElement();

            public abstract int getNumber();

            public abstract LifelineElementTraceable getPreviousElement();

            public abstract LifelineElementTraceable getNextElement();

            public abstract bool isTopNotBottom();


            public int getPointOffset()
            {
                throw new Exception();
            }

            public int getSize()
            {
                throw new Exception();
            }

            public HorizontalConstraint getHorizontalConstraint()
            {
                return myHorizontalConstraint;
            }

            internal void setHorizontalConstraint(
                HorizontalConstraint horizontalConstraint)
            {
                // Only one horizontal constraint per element; passing null is always accepted and
                // clears any constraint already set.
                if (myHorizontalConstraint != null && horizontalConstraint != null)
                {
                    throw new Exception("horizontal constraint is already set");
                }
                myHorizontalConstraint = horizontalConstraint;
            }

            internal void addBeforeConstraints(OrderingConstraint orderingConstraint)
            {
                if (myBeforeConstraintList == null)
                {
                    myBeforeConstraintList = new ArrayList();
                }
                myBeforeConstraintList.Add(orderingConstraint);
            }

            internal void addAfterConstraints(OrderingConstraint orderingConstraint)
            {
                if (myAfterConstraintList == null)
                {
                    myAfterConstraintList = new ArrayList();
                }
                myAfterConstraintList.Add(orderingConstraint);
            }

            /// <summary>
            /// Returns an enumerator over a fresh empty list when nothing was added, so callers
            /// never receive null.
            /// </summary>
            public IEnumerator beforeConstraints()
            {
                if (myBeforeConstraintList == null)
                {
                    return (new ArrayList()).GetEnumerator();
                }
                return myBeforeConstraintList.GetEnumerator();
            }

            public IEnumerator afterConstraints()
            {
                if (myAfterConstraintList == null)
                {
                    return (new ArrayList()).GetEnumerator();
                }
                return myAfterConstraintList.GetEnumerator();
            }

            public LifeLineElement_Position getPosition()
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// A doubly linked list of boundary elements for one lifeline. Each element's number is the
        /// count of elements before it, so numbers give the vertical order within the lifeline.
        /// </summary>
        private class LifeLineImpl : LifeLine
        {
            private LifeLineImpl.BoundaryElement myFirstElement;
            private LifeLineImpl.BoundaryElement myLastElement;
            private int mySize;
            private readonly string myName;

            internal LifeLineImpl(string name)
            {
                myName = name;
            }

            public LifeLineIterator iterator()
            {
                return new LifeLineIteratorImpl(myFirstElement);
            }

            internal TopElement addTopLifeLineElement(Entity entity)
            {
                // mySize is read before addElementToList increments it, so the first element gets
                // 0 and each later element gets its position.
                TopElement topElement = new TopElement(entity, this, mySize);
                addElementToList(topElement);
                return topElement;
            }

            internal BottomElement addBottomLifeLineElement(TopElement topElement)
            {
                BottomElement bottomElement = new BottomElement(topElement, this, mySize);
                addElementToList(bottomElement);
                return bottomElement;
            }

            internal BoundaryElement getPreviousElement(BoundaryElement boundaryElement)
            {
                return boundaryElement.prevElement;
            }

            public override string ToString()
            {
                return "LL'" + myName + "'";
            }

            /// <summary>
            /// Elements are only appended at the tail, never inserted in the middle or removed, so
            /// numbers always agree with link order.
            /// </summary>
            private void addElementToList(BoundaryElement boundaryElement)
            {
                if (myLastElement == null)
                {
                    myLastElement = boundaryElement;
                    myFirstElement = boundaryElement;
                    boundaryElement.prevElement = null;
                    boundaryElement.nextElement = null;
                }
                else
                {
                    boundaryElement.prevElement = myLastElement;
                    boundaryElement.nextElement = null;
                    myLastElement.nextElement = boundaryElement;
                    myLastElement = boundaryElement;
                }
                mySize++;
            }

            private class LifeLineIteratorImpl : LifeLineIterator
            {
                private LifeLineImpl.BoundaryElement myCurrentElement;

                internal LifeLineIteratorImpl(LifeLineImpl.BoundaryElement firstElement)
                {
                    myCurrentElement = firstElement;
                }

                public int nextClueValue()
                {
                    throw new Exception();
                }

                /// <summary>
                /// Returns the current element and advances in finally. Calling it after hasNext
                /// reports false dereferences the null current element and throws.
                /// </summary>
                public LifeLineElement nextElement()
                {
                    try
                    {
                        return myCurrentElement;
                    }
                    finally
                    {
                        myCurrentElement = myCurrentElement.nextElement;
                    }
                }

                public bool hasNext()
                {
                    return myCurrentElement != null;
                }
            }

            /// <summary>
            /// One endpoint of an entity's bracket on a lifeline, with a fixed number and links to
            /// its neighbours.
            /// </summary>
            internal abstract class BoundaryElement : LifeLineElementAdapter
            {
                internal BoundaryElement(LifeLineImpl lifelineImpl, int number)
                {
                    myLifelineImpl = lifelineImpl;
                    myNumber = number;
                }

                public override LifeLine getLifeLine()
                {
                    return myLifelineImpl;
                }

                public LifeLineImpl getLifeLineImpl()
                {
                    return myLifelineImpl;
                }

                public override LifelineElementTraceable getPreviousElement()
                {
                    return prevElement;
                }

                public override LifelineElementTraceable getNextElement()
                {
                    return nextElement;
                }

                public BoundaryElement getPreviousBoundaryElement()
                {
                    return prevElement;
                }

                public BoundaryElement getNextBoundaryElement()
                {
                    return nextElement;
                }

                public override int getNumber()
                {
                    return myNumber;
                }

                public abstract override bool isTopNotBottom();

                internal abstract Entity getEntity();

                private readonly LifeLineImpl myLifelineImpl;
                /// <summary>
                /// Set only by LifeLineImpl.addElementToList; null at the tail and the head
                /// respectively.
                /// </summary>
                internal LifeLineImpl.BoundaryElement nextElement;
                internal LifeLineImpl.BoundaryElement prevElement;
                private readonly int myNumber;
            }

            /// <summary>
            /// Marks where its entity starts on the lifeline; the entity after this point is the
            /// entity itself.
            /// </summary>
            internal class TopElement : BoundaryElement
            {
                private readonly Entity myEntity;

                internal TopElement(Entity entity, LifeLineImpl lifelineImpl, int number)
                    : base(lifelineImpl, number)
                {
                    myEntity = entity;
                }

                public override bool isTopNotBottom()
                {
                    return true;
                }

                internal override Entity getEntity()
                {
                    return myEntity;
                }

                public override string ToString()
                {
                    return "[TopOf(" + getEntity() + ")" + getNumber() + "]";
                }

                public override Entity getEntityAfterElement()
                {
                    return myEntity;
                }
            }

            /// <summary>
            /// Marks where its entity ends. It takes its entity from the paired top element, and
            /// the entity after this point is that entity's parent.
            /// </summary>
            internal class BottomElement : BoundaryElement
            {
                private readonly TopElement myTopElement;

                internal BottomElement(TopElement topElement, LifeLineImpl lifelineImpl, int number)
                    : base(lifelineImpl, number)
                {
                    myTopElement = topElement;
                }

                public override bool isTopNotBottom()
                {
                    return false;
                }

                internal override Entity getEntity()
                {
                    return myTopElement.getEntity();
                }

                internal TopElement getTopElement()
                {
                    return myTopElement;
                }

                public override Entity getEntityAfterElement()
                {
                    return getEntity().getParent();
                }

                public override string ToString()
                {
                    return "[BottomOf(" + getEntity() + ")" + getNumber() + "]";
                }
            }
        }
    }
}
