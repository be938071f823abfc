/*
 * Builds and maintains a layout model of a sequence diagram's interaction, mirroring each diagram
 * node and link with a layout object stored in one hashtable keyed by diagram element. The
 * constructor can read the root node's children once, then appends an anchor lifeline whose first
 * and last elements join the shared top-line and bottom-line constraints that every real lifeline
 * also joins. Later diagram changes arrive through processEvents, which hands them to a
 * short-lived AddRemoveElementsProcessor. That processor handles removed links before removed
 * nodes, then added nodes before added links, and finally reorders the bracket containers it
 * touched. While reading or updating, State reports construction as incomplete, and callers look
 * layout objects up through SDModelLmObjectsResolver.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Alien;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using IDiagramNode = Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode;
using IDiagramElement = Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement;
using IDiagramLink = Elrevia.Together.Diagram.Basics.Diagram.IDiagramLink;
using IDiagramElementContainerSet = Elrevia.Together.Diagram.Basics.Diagram.IDiagramElementContainerSet;
using IDiagramDrawing = Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
    /**
     * Represents a layout model of a given interaction element.
     */
    class SDLayoutModel
    {
        /// <summary>
        /// The drawing being modelled. Its DiagramReference must be non-null, as the constructor
        /// checks, and its RootDiagramNode decides which nodes count as top-level.
        /// </summary>
        readonly IDiagramDrawing myDiagram;


        /// <summary>
        /// Single lookup from diagram element (node or link) to its layout object: lifeline,
        /// bracket, frame, found invocation, message, mounting link, bad element or alien. Every
        /// add path stores here and every remove path deletes here, so a missing key means the
        /// element was never modelled or was rejected. The resolver wraps this same instance, so
        /// its lookups see updates at once.
        /// </summary>
        readonly Hashtable myDiagramElement2lmElement = new Hashtable();

        /// <summary>
        /// Real lifelines in the order they were added, plus the anchor lifeline that the
        /// constructor appends.
        /// </summary>
        readonly IList myLifeLinesArray = new ArrayList();
        /// <summary>
        /// Read-only wrapper handed out by getLifeLinesList. ArrayList.ReadOnly wraps rather than
        /// copies, so the wrapper reflects later adds and removes on myLifeLinesArray.
        /// </summary>
        readonly IList myLifeLinesArrayImmutable;
		/// <summary>
		/// Holds top-level frames and found invocations whose entities are owned by the
		/// interaction; nested ones go to their parent LMFrame instead.
		/// </summary>
		readonly LMFrameContainer myRootFramesContainer = new LMFrameContainer();
		readonly LmObjectsResolver myLmObjectsResolver;

        /// <summary>
        /// Nodes and links kept on the diagram but not placed in the layout: lifelines, frames or
        /// invocations whose entity is not owned by the interaction, and a second mounting link
        /// onto an already linked region. Each one also sits in the hashtable, so removal can find
        /// it.
        /// </summary>
        readonly IList myBadElements = new ArrayList();
        /// <summary>
        /// Construction flag, false only while initialFill or processEvents is running.
        /// </summary>
        readonly State myState = new State();
        readonly LmOwner myLmOwner;
        readonly LmAlienElement_Factory myAlienElementfactory;

        /// <summary>
        /// Shared constraint that collects the first element of each lifeline, anchor included.
        /// Each collected element also points back to it through setHorizontalConstraint.
        /// </summary>
        readonly HorizontalConstraintImpl myTopLineConstraint
            = new HorizontalConstraintImpl("topline");

        /// <summary>
        /// Counterpart of myTopLineConstraint for the last element of each lifeline.
        /// </summary>
        readonly HorizontalConstraintImpl myBottomLineConstraint
            = new HorizontalConstraintImpl("bottomline");
        /// <summary>
        /// Cached interaction entity, resolved lazily by InteractionEntity and cleared by
        /// resetInteractionEntity.
        /// </summary>
        private Elrevia.Together.OpenAPI3.Model.Elements.Entity myInteractionEntity;

        /**
         * @param readInitialData if true - immediately reads the interaction, if false - you must do this manually later.
         * Do not let other threads to operate on the read model while initial reading
         */
        internal SDLayoutModel(IDiagramDrawing diagram, bool readInitialData)
        {
            myDiagram = diagram;

            // Fails early because the interaction entity is later resolved from this reference,
            // and the ownership checks need it.
            if (myDiagram.DiagramReference == null) throw new System.Exception("Cannot get diagram entity");
            myAlienElementfactory = new LmAlienElement_Factory();
            myLmOwner = new LmOwnerImpl();


            // The wrapper is created before any lifeline is added and tracks the underlying list
            // from then on.
            myLifeLinesArrayImmutable = ArrayList.ReadOnly(myLifeLinesArray);
            myLmObjectsResolver = new SDModelLmObjectsResolver(myDiagramElement2lmElement);
            // Reading happens before the anchor lifeline is added. With readInitialData true the
            // anchor therefore ends up after all real lifelines; with false it is first, and
            // lifelines added later follow it.
            if (readInitialData)
                initialFill();


            // The anchor lifeline is never put into the hashtable, so no diagram event can reach
            // removeLifeLine for it. Its first and last elements are wired into the top and bottom
            // constraints the same way addLifeLine wires real ones.
            LMFakeLifeLine anchorsGenerator = new LMFakeLifeLine(300);
            myLifeLinesArray.Add(anchorsGenerator);
            myTopLineConstraint.getLifeLineElementsList().Add(
                anchorsGenerator.getFirstLifeLineElement());
            anchorsGenerator.getFirstLifeLineElement().setHorizontalConstraint(myTopLineConstraint);
            myBottomLineConstraint.getLifeLineElementsList().Add(
                anchorsGenerator.getLastLifeLineElement());
            anchorsGenerator.getLastLifeLineElement().setHorizontalConstraint(myBottomLineConstraint);
        }

        /// <summary>
        /// Applies one batch of diagram changes and reports whether the model changed. Removals run
        /// links first, so messages and mounting links are detached before removeBracket checks
        /// that call occurrences have no messages left. Additions run nodes first, so link ends
        /// already resolve to layout objects when links are classified. Any non-null added
        /// collection, even an empty one, makes the result true. The construction flag is restored
        /// in finally even when a step throws.
        /// </summary>
        public bool processEvents(ICollection removed, ICollection added,
            ICollection reshaped)
        {
            bool doneAnything = false;
            myState.setConstructionCompleted(false);
            try
            {
                // A fresh processor is created for each batch, so its set of containers to reorder
                // starts empty.
                AddRemoveElementsProcessor addRemoveElementsProcessor = new AddRemoveElementsProcessor(this);
                if (removed != null && removed.Count > 0)
                {
                    ArrayList removedNodes = new ArrayList();
                    ArrayList removedLinks = new ArrayList();

                    IEnumerator removedIter = removed.GetEnumerator();
                    // Elements are split first so that every removed link can be handled before
                    // any removed node.
                    while (removedIter.MoveNext()) {
                        IDiagramElement element = (IDiagramElement) removedIter.Current;
                        if (element is IDiagramNode) {
                            removedNodes.Add(element);
                        } else {
                            // Any element that is not a node is cast to a link; the direct cast
                            // throws if it is neither.
                            IDiagramLink diagramLink = (IDiagramLink) element;
                            removedLinks.Add(diagramLink);
                        }
                    }

                    IEnumerator linksIter = removedLinks.GetEnumerator();
                    while (linksIter.MoveNext())
                    {
                        IDiagramLink diagramLink = (IDiagramLink) linksIter.Current;
                        doneAnything |= addRemoveElementsProcessor.processRemovedLink(diagramLink);
                    }

                    IEnumerator removedNodesIter = removedNodes.GetEnumerator();
                    while (removedNodesIter.MoveNext())
                    {
                        IDiagramNode diagramNode = (IDiagramNode) removedNodesIter.Current;
                        doneAnything |= addRemoveElementsProcessor.processRemovedNode(diagramNode);
                    }
                }
                if (added != null) {
                    ArrayList addedNodes = new ArrayList();
                    ArrayList addedLinks = new ArrayList();

                    // Additions are split the same way, so added nodes are mapped before any added
                    // link looks up its ends.
                    IEnumerator addedNodesIter = added.GetEnumerator();
                    while (addedNodesIter.MoveNext())
                    {
                        IDiagramElement element = (IDiagramElement) addedNodesIter.Current;
                        if (element is IDiagramNode) {
                            addedNodes.Add(element);
                        } else {
                            addedLinks.Add(element as IDiagramLink);
                        }
                    }
                    doneAnything |= addRemoveElementsProcessor.processAddedNodes(addedNodes);
                    doneAnything |= addRemoveElementsProcessor.processAddedLinks(addedLinks);
                    doneAnything = true;
                }
				// This runs for every batch, including removal-only ones. When no bracket was
				// added under an existing container the recorded set is empty and nothing is
				// reordered.
				addRemoveElementsProcessor.reorderContainers();
				return doneAnything;
            }
            finally
            {
                myState.setConstructionCompleted(true);
            }
        }

        /// <summary>
        /// Lookups go straight to the live hashtable; unmapped elements give null.
        /// </summary>
        public LmObjectsResolver getLmObjectsResolver()
        {
            return myLmObjectsResolver;
        }

        /// <summary>
        /// Builds a new input view over this model on every call.
        /// </summary>
        public SDVerticalLayoutInput getSDVerticalLayoutInput()
        {
            return new SDVerticalLayoutInputImpl(this);
        }

        public IList getLifeLinesList()
        {
            return myLifeLinesArrayImmutable;
        }

        public LMFrameContainer getRootFrameContainer()
        {
            return myRootFramesContainer;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see bad elements as they are added and
        /// removed.
        /// </summary>
        public IList getBadElementsList()
        {
            return myBadElements;
        }

        /// <summary>
        /// Links both directions: the container lists the bracket and the bracket points to its
        /// container. Removal undoes both, through the container list's Remove and
        /// setContainer(null).
        /// </summary>
        private void addBracketToContainer(LMLifeLineBracket lifeLineBracket, LMBracketContainer bracketContainer)
        {
            bracketContainer.getChildBracketsList().Add(lifeLineBracket);
            lifeLineBracket.setContainer(bracketContainer);
        }


        /// <summary>
        /// Returns the same State object for the model's whole lifetime, so a reference taken once
        /// keeps reflecting the construction flag.
        /// </summary>
        public State getState()
        {
            return myState;
        }


        /// <summary>
        /// Reads the diagram once. Only direct children of the root node are enumerated; nested
        /// content is reached through readBrackets and readFrameChildren. Nodes are handled first
        /// and links are collected for a second pass, so every message or mounting link finds its
        /// source and destination already mapped. The processor's return values are ignored here.
        /// </summary>
        private void initialFill()
        {
            myState.setConstructionCompleted(false);
            try
            {
                AddRemoveElementsProcessor srElementsProcessor = new AddRemoveElementsProcessor(this);
                ArrayList links = new ArrayList();

                IEnumerator childrenIter = ((IDiagramElement) myDiagram.RootDiagramNode).ElementContainer.
                    getDiagramElements().GetEnumerator();
                while (childrenIter.MoveNext())
                {
                    IDiagramElement element = (IDiagramElement) childrenIter.Current;
                    if (element is IDiagramNode) {
                        srElementsProcessor.processAddedNode(element as IDiagramNode);
                    } else {
                        links.Add(element);
                    }
                }

                IEnumerator iterator = links.GetEnumerator();
                while (iterator.MoveNext())
                {
                    IDiagramLink link = (IDiagramLink)iterator.Current;
                    srElementsProcessor.processAddedLink(link);
                }
                srElementsProcessor.reorderContainers();
            }
            finally
            {
                myState.setConstructionCompleted(true);
            }
        }


        /// <summary>
        /// Resolved on first access from the diagram reference and then cached. The add paths
        /// compare entity parents against it by reference; resetInteractionEntity clears the cache
        /// so that the next access resolves it again.
        /// </summary>
        Entity InteractionEntity
        {
            get {
                if (myInteractionEntity == null)
                {
                    myInteractionEntity = InteractionModelHelper.GetInteraction(myDiagram.DiagramReference);
                }
                return myInteractionEntity;
            }
        }

        internal void resetInteractionEntity()
        {
            myInteractionEntity = null;
        }

        /// <summary>
        /// Reports whether the model is between updates. It starts true, so a model built with
        /// readInitialData false reports complete at once.
        /// </summary>
        public class State
        {
            private bool myConstructionCompleted = true;

            public bool isConstructionCompleted()
            {
                return myConstructionCompleted;
            }

            /// <summary>
            /// Internal so that only this model toggles it, around initialFill and processEvents.
            /// </summary>
            internal void setConstructionCompleted(bool constructionCompleted)
            {
                myConstructionCompleted = constructionCompleted;
            }

            ///  <summary>
            ///  Creates a new instance of State
            /// </summary>
            public State()
            {
            }
        }

        /// <summary>
        /// Per-batch worker that performs every add and remove on the owning model's hashtable,
        /// lists and constraints. Add methods classify diagram elements by their entity's metaclass
        /// string; remove methods dispatch on the type of the mapped layout object. It also records
        /// bracket containers that gained children, so reorderContainers can sort them once at the
        /// end of the batch.
        /// </summary>
        private class AddRemoveElementsProcessor
        {
            readonly SDLayoutModel myLayoutModel;
            /// <summary>
            /// Containers that received a bracket through processAddedNode; reorderContainers
            /// empties it.
            /// </summary>
            Hashset myPossibleUnorderedContainers = new Hashset();

            internal AddRemoveElementsProcessor(SDLayoutModel layoutModel)
            {
                myLayoutModel = layoutModel;
            }

            /// <summary>
            /// Adds nodes in collection order. A node whose parent node appears later in the same
            /// collection is reached while the parent is still unmapped, so it becomes an alien.
            /// The result is true if any single add reported a change.
            /// </summary>
            internal bool processAddedNodes(ArrayList addedNodes)
            {
                bool doneAnything = false;

                IEnumerator nodesIter = addedNodes.GetEnumerator();
                while (nodesIter.MoveNext()) {
                    IDiagramNode diagramNode = (IDiagramNode) nodesIter.Current;
                    doneAnything |= processAddedNode(diagramNode);
                }
                return doneAnything;
            }

            /// <summary>
            /// Same pattern for links. processAddedLink throws on a link that is already mapped, so
            /// a duplicate aborts the whole batch instead of being skipped.
            /// </summary>
            internal bool processAddedLinks(IList addedLinks)
            {
                bool doneAnything = false;

                IEnumerator linksIter = addedLinks.GetEnumerator();
                while (linksIter.MoveNext()) {
                    IDiagramLink diagramLink = (IDiagramLink) linksIter.Current;
                    doneAnything |= processAddedLink(diagramLink);
                }
                return doneAnything;
            }

            /// <summary>
            /// Classifies one node and maps it, returning false without change when the node is
            /// already mapped. Nodes with no entity, a non-node parent, an unmapped parent, or a
            /// parent mapped to neither a bracket container nor a frame become aliens. Directly
            /// under the root, the metaclass picks lifeline, frame or found invocation; under a
            /// bracket container, the container builds the child bracket; under a frame,
            /// addChildToFrame decides. For example, an SD20_Lifeline node whose parent is the root
            /// becomes an LMLifeLine and the method returns true.
            /// </summary>
            internal bool processAddedNode(IDiagramNode diagramNode)
            {
                if (myLayoutModel.myDiagramElement2lmElement.Contains(diagramNode))
                    return false;
                Entity nodeEntity = ((IDiagramElement) diagramNode).ElementEntity;
                if (nodeEntity == null) {
                    return addAlienNode(diagramNode);
                }
                IDiagramElement parentDiagramElement = ((IDiagramElement) diagramNode).Parent;
                // Reference comparison: only nodes placed directly on the root diagram node count
                // as top-level.
                if ((object) parentDiagramElement == (object) myLayoutModel.myDiagram.RootDiagramNode) {
                    String nodeMetaclass = ((Element) nodeEntity).getUniqueName().getMetaclass();
                    if ("SD20_Lifeline".Equals(nodeMetaclass)) {
                        addLifeLine(diagramNode);
                        return true;
                    } else if ("SD20_CombinedFragment".Equals(nodeMetaclass) || "SD20_InteractionOperand".Equals(nodeMetaclass) || "SD20_InteractionUse".Equals(nodeMetaclass)) {
                        // A null parent frame sends the frame to the root container and requires
                        // its entity to be owned by the interaction.
                        LMFrame frame = addFrame(diagramNode, nodeEntity, null);
                        return frame != null;
                    } else if ("SD20_Int_InvocationSpecification".Equals(nodeMetaclass)) {
                        LMFoundInvocationOccurence invocation = addFoundInvocationOccurence(diagramNode, nodeEntity, null);
                        return invocation != null;
                    } else {
                        return addAlienNode(diagramNode);
                    }
                } else if (!(parentDiagramElement is IDiagramNode)) {
                    // A parent that is not a node, including a null parent, makes the child an
                    // alien.
                    return addAlienNode(diagramNode);
                } else {
                    IDiagramNode parentDiagramNode = (IDiagramNode) parentDiagramElement;
                    // The parent must already be mapped; when it is not, the child is kept only as
                    // an alien.
                    Object parentLMObject = myLayoutModel.myDiagramElement2lmElement[parentDiagramNode];
                    if (parentLMObject == null) {
                        return addAlienNode(diagramNode);
                    } else if (parentLMObject is LMBracketContainer) {
                        LMBracketContainer parentLMBracketContainer = (LMBracketContainer) parentLMObject;
                        LMLifeLineBracket lmLifeLineBracket;
                        // The container decides whether this node is a valid child bracket. A null
                        // answer leaves the node unmapped and reports no change.
                        lmLifeLineBracket = parentLMBracketContainer.createChildBracketInstance(diagramNode, nodeEntity);
                        if (lmLifeLineBracket == null)
                            return false;
                        parentLMBracketContainer.getChildBracketsList().Add(lmLifeLineBracket);
                        // readBrackets reorders after a full read, whereas a single insertion only
                        // marks the container so that reorderContainers sorts it once per batch.
                        addPossibleUnorderedContainter(parentLMBracketContainer);
                        lmLifeLineBracket.setContainer(parentLMBracketContainer);
                        myLayoutModel.myDiagramElement2lmElement[diagramNode] = lmLifeLineBracket;
                        return true;
                    } else if (parentLMObject is LMFrame) {
                        LMFrame parentLMFrame = (LMFrame) parentLMObject;
                        return addChildToFrame(parentLMFrame, diagramNode, nodeEntity);
                    } else {
                        return addAlienNode(diagramNode);
                    }
                }
            }

            /// <summary>
            /// Aliens are mapped so that a later removal finds and disposes them. This path always
            /// reports a change.
            /// </summary>
            internal bool addAlienNode(IDiagramNode diagramNode)
            {
                LmAlienElement alien = myLayoutModel.myAlienElementfactory.createAlienNode(diagramNode);
                myLayoutModel.myDiagramElement2lmElement[diagramNode] = alien;
                return true;
            }

            /// <summary>
            /// Creates a lifeline for a top-level lifeline node, and throws on a second add for the
            /// same node. The lifeline is mapped and listed, its nested brackets are read
            /// recursively, and its first and last elements join the shared top and bottom
            /// constraints.
            /// </summary>
            internal LMLifeLine addLifeLine(IDiagramNode lifeLineNode)
            {
                Entity lifeLineEntity = ((IDiagramElement) lifeLineNode).ElementEntity;

                Object oldLmObject = myLayoutModel.myDiagramElement2lmElement[lifeLineNode];
                if (oldLmObject != null)
                {
                    string error = "Lifeline diagram element already added to model: " + lifeLineNode;
                    throw new Exception(error);
                }
                else
                {
                    // Ownership is compared by reference with the cached interaction entity. A
                    // mismatch keeps the node as a bad node and returns null instead of throwing.
                    if ((object) ((Element) lifeLineEntity).getParent() != (object) myLayoutModel.InteractionEntity)
                    {
                        addBadNode(lifeLineNode);
                        return null;
                    }
                    LMLifeLine lmLifeLine = new LMLifeLine(lifeLineNode, LmBracketsMetamodel.LIFE_LINE_META_OBJECT, myLayoutModel.myLmOwner);
                    myLayoutModel.myDiagramElement2lmElement[lifeLineNode] = lmLifeLine;
                    myLayoutModel.myLifeLinesArray.Add(lmLifeLine);
                    // LIFE_LINE_META_OBJECT decides which child entities may become brackets of a
                    // lifeline; children it rejects are left unmapped.
                    readBrackets(lifeLineNode, lmLifeLine, LmBracketsMetamodel.LIFE_LINE_META_OBJECT);
                    myLayoutModel.myTopLineConstraint.getLifeLineElementsList().Add(lmLifeLine.getFirstLifeLineElement());
                    lmLifeLine.getFirstLifeLineElement().setHorizontalConstraint(myLayoutModel.myTopLineConstraint);
                    myLayoutModel.myBottomLineConstraint.getLifeLineElementsList().Add(lmLifeLine.getLastLifeLineElement());
                    lmLifeLine.getLastLifeLineElement().setHorizontalConstraint(myLayoutModel.myBottomLineConstraint);
                    return lmLifeLine;
                }
            }

            /// <summary>
            /// Routes a node nested in a frame. The three frame metaclasses go to addFrame with
            /// this parent, found invocations go to addFoundInvocationOccurence, and anything else
            /// becomes an alien. Because a parent frame is passed, nested frames and invocations
            /// skip the interaction-ownership check.
            /// </summary>
            private bool addChildToFrame(LMFrame parentLMFrame, IDiagramNode diagramNode, Entity nodeEntity)
            {
                String nodeMetaclass = ((Element) nodeEntity).getUniqueName().getMetaclass();
                if ("SD20_CombinedFragment".Equals(nodeMetaclass) || "SD20_InteractionUse".Equals(nodeMetaclass) || "SD20_InteractionOperand".Equals(nodeMetaclass))
                {
                    LMFrame child = addFrame(diagramNode, nodeEntity, parentLMFrame);
                    return child != null;
                }
                else if ("SD20_Int_InvocationSpecification".Equals(nodeMetaclass))
                {
                    LMFoundInvocationOccurence invocation = addFoundInvocationOccurence(diagramNode, nodeEntity, parentLMFrame);
                    return invocation != null;
                }
                else
                {
                    return addAlienNode(diagramNode);
                }
            }

            /// <summary>
            /// Creates a frame for a combined fragment, interaction use or interaction operand,
            /// attaches it, and reads its nested nodes; a second add for the same node throws.
            /// Top-level frames (parentFrame null) must have an entity owned by the interaction or
            /// they become bad nodes. An unknown metaclass returns null and leaves the node
            /// unmapped. For example, a top-level SD20_InteractionUse owned by the interaction
            /// becomes an LMInteractionOccurence inside the root container.
            /// </summary>
            private LMFrame addFrame(IDiagramNode frameNode, Entity frameEntity, LMFrame parentFrame)
            {
                Object oldLmObject = myLayoutModel.myDiagramElement2lmElement[frameNode];
                if (oldLmObject != null)
                {
                    String error = "Frame gde element already added to model: " + frameNode;
                    throw new Exception(error);
                }
                else
                {
                    if (parentFrame == null && (object) ((Element) frameEntity).getParent() != (object) myLayoutModel.InteractionEntity)
                    {
                        addBadNode(frameNode);
                        return null;
                    }
                    LMFrame newFrame;
                    String metaclass = ((Element) frameEntity).getUniqueName().getMetaclass();
                    if ("SD20_CombinedFragment".Equals(metaclass))
                    {
                        newFrame = new LMCombinedFragment(frameNode);
                    }
                    else if ("SD20_InteractionUse".Equals(metaclass))
                    {
                        newFrame = new LMInteractionOccurence(frameNode);
                    }
                    else if ("SD20_InteractionOperand".Equals(metaclass))
                    {
                        newFrame = new LMInteractionOperand(frameNode);
                    }
                    else
                    {
                        return null;
                    }
                    // The frame is mapped and attached before its children are read, so those
                    // children find it as their parent frame.
                    myLayoutModel.myDiagramElement2lmElement[frameNode] = newFrame;
                    if (parentFrame == null)
                        myLayoutModel.myRootFramesContainer.addChildFrame(newFrame);
                    else
                        parentFrame.addChildFrame(newFrame);
                    readFrameChildren(frameNode, newFrame);
                    return newFrame;
                }
            }

            /// <summary>
            /// Only child nodes that have an entity are routed through addChildToFrame. Nodes
            /// without an entity and child links are not mapped here, and the results of the adds
            /// are not checked.
            /// </summary>
            private void readFrameChildren(IDiagramNode frameNode, LMFrame lmFrame)
            {
                IDiagramElementContainerSet childrenElementsSet = ((IDiagramElement) frameNode).ElementContainer;
                IEnumerator iter = childrenElementsSet.getDiagramElements().GetEnumerator();
                while (iter.MoveNext())
                {
                    Object childGdeElementObject = iter.Current;
                    if (childGdeElementObject is IDiagramNode)
                    {
                        IDiagramNode childGdeNode = (IDiagramNode) childGdeElementObject;
                        Entity childEntity = ((IDiagramElement) childGdeNode).ElementEntity;
                        if (childEntity != null)
                        {
                            addChildToFrame(lmFrame, childGdeNode, childEntity);
                        }
                    }
                }
            }

            /// <summary>
            /// Creates an LMFoundInvocationOccurence under the root container or a parent frame. It
            /// follows the same duplicate, ownership and unknown-metaclass rules as addFrame, but
            /// has no children to read.
            /// </summary>
            private LMFoundInvocationOccurence addFoundInvocationOccurence(IDiagramNode invocationNode, Entity invocationEntity, LMFrame parentFrame)
            {
                Object oldLmObject = myLayoutModel.myDiagramElement2lmElement[invocationNode];
                if (oldLmObject != null)
                {
                    String error = "Found invocation gde element already added to model: " + invocationNode;
                    throw new Exception(error);
                }
                else
                {
                    if (parentFrame == null && (object) ((Element) invocationEntity).getParent() != (object) myLayoutModel.InteractionEntity)
                    {
                        addBadNode(invocationNode);
                        return null;
                    }
                    LMFoundInvocationOccurence newInvocation;
                    String metaclass = ((Element) invocationEntity).getUniqueName().getMetaclass();
                    if ("SD20_Int_InvocationSpecification".Equals(metaclass))
                    {
                        newInvocation = new LMFoundInvocationOccurence(invocationNode, null);
                    }
                    else
                    {
                        return null;
                    }
                    myLayoutModel.myDiagramElement2lmElement[invocationNode] = newInvocation;
                    if (parentFrame == null)
                        myLayoutModel.myRootFramesContainer.addChildFoundInvocation(newInvocation);
                    else
                        parentFrame.addChildFoundInvocation(newInvocation);
                    return newInvocation;
                }
            }

            /// <summary>
            /// A bad node is held in both the bad list and the hashtable, so removeBadElement has
            /// to clear both.
            /// </summary>
            private LMBadElement.Node addBadNode(IDiagramNode diagramNode)
            {
                LMBadElement.Node badNode = new LMBadElement.Node(diagramNode);
                myLayoutModel.myBadElements.Add(badNode);
                myLayoutModel.myDiagramElement2lmElement[diagramNode] = badNode;
                return badNode;
            }

            /// <summary>
            /// Walks a node's child nodes depth-first. Each child whose entity the meta object
            /// accepts becomes a bracket under bracketContainer, and the walk recurses with that
            /// child's own meta object. A child that is already mapped throws; children without an
            /// entity, rejected by the meta object, or for which createChildBracket returns null
            /// are skipped. Each call reorders its container after its loop, even when the node has
            /// no sub-elements. Reordering therefore runs bottom-up: deepest brackets first, the
            /// starting container last.
            /// </summary>
            private void readBrackets(IDiagramNode diagramNode, LMBracketContainer bracketContainer, BracketMetaObject bracketMetaObject)
            {
                IDiagramElementContainerSet subElements = ((IDiagramElement) diagramNode).ElementContainer;
                if (subElements != null)
                {
                    IEnumerator elemsEnum = subElements.getDiagramElements().GetEnumerator();
                    while (elemsEnum.MoveNext())
                    {
                        Object elementObject = elemsEnum.Current;
                        if (elementObject is IDiagramNode)
                        {
                            IDiagramNode childGdeNode = (IDiagramNode) elementObject;
                            Entity childEntity = ((IDiagramElement) childGdeNode).ElementEntity;
                            if (childEntity != null)
                            {
                                BracketMetaObject childLmMetaObject = bracketMetaObject.getChildBracketMetaObject(childEntity);
                                if (childLmMetaObject != null)
                                {
                                    if (myLayoutModel.myDiagramElement2lmElement[childGdeNode] != null)
                                        throw new Exception("IDiagramNode already added to model");
                                    LMLifeLineBracket lifeLineBracket = childLmMetaObject.createChildBracket(childGdeNode, myLayoutModel.myLmOwner);
                                    if (lifeLineBracket != null)
                                    {
                                        myLayoutModel.addBracketToContainer(lifeLineBracket, bracketContainer);
                                        myLayoutModel.myDiagramElement2lmElement[childGdeNode] = lifeLineBracket;
                                        readBrackets(childGdeNode, lifeLineBracket, childLmMetaObject);
                                    }
                                }
                            }
                        }
                    }
                }
                bracketContainer.reorderAfterReading();
            }

            /// <summary>
            /// Classifies one link and maps it; a link that is already mapped throws. Links without
            /// an entity or with an unknown metaclass become aliens. Message and return links need
            /// one end mapped to a send end and the other to a receive end. Any other pairing
            /// returns false and leaves the link unmapped, so a later removal of it reports no
            /// change. Mounting links need a mounting region at the source and a frame at the
            /// destination.
            /// </summary>
            internal bool processAddedLink(IDiagramLink diagramLink)
            {
                if (myLayoutModel.myDiagramElement2lmElement[diagramLink] != null)
                    throw new Exception("IDiagramLink already added");
                Entity linkEntity = ((IDiagramElement) diagramLink).ElementEntity;
                if (linkEntity == null)
                {
                    return addedAlienLink(diagramLink);
                }
                String metaclass = ((Element) linkEntity).getUniqueName().getMetaclass();
                if ("SD20_Message".Equals(metaclass) || "SD20_return".Equals(metaclass))
                {
                    IDiagramElement sourceElement = diagramLink.Source;
                    IDiagramElement destinationElement = diagramLink.Destination;

                    Object lmSource = myLayoutModel.myDiagramElement2lmElement[sourceElement];
                    Object lmDestination = myLayoutModel.myDiagramElement2lmElement[destinationElement];

                    bool lmSourceIsReceive;
                    LMReceiveMessageEnd lmReceiveMessageEnd;
                    LMSendMessageEnd lmSendMessageEnd;
                    // The flag is true when the link is drawn from the send end to the receive
                    // end, and false when it is drawn the other way round. It later separates call
                    // messages from return messages.
                    if (lmDestination is LMReceiveMessageEnd && lmSource is LMSendMessageEnd)
                    {
                        lmSourceIsReceive = true;
                        lmReceiveMessageEnd = (LMReceiveMessageEnd)lmDestination;
                        lmSendMessageEnd = (LMSendMessageEnd)lmSource;
                    }
                    else if (lmSource is LMReceiveMessageEnd && lmDestination is LMSendMessageEnd)
                    {
                        lmSourceIsReceive = false;
                        lmReceiveMessageEnd = (LMReceiveMessageEnd)lmSource;
                        lmSendMessageEnd = (LMSendMessageEnd)lmDestination;
                    }
                    else
                    {
                        return false;
                    }

                    LMMessage lmMessage;
                    LMCallMessage lmCallMessage;
                    LMMessageEnd_Positioning sendPositioning = lmSendMessageEnd.getPositioning();
                    LMMessageEnd_Positioning receivePositioning = lmReceiveMessageEnd.getPositioning();
                    // A floating send end marks a found message. Its receive end must still be
                    // horizontally positioned, otherwise the method returns false.
                    if (sendPositioning is LMMessageEnd_FloatingPositioning)
                    {
                        LMMessageEnd_FloatingPositioning sendFloating = (LMMessageEnd_FloatingPositioning)sendPositioning;
                        if (!(receivePositioning is LMReceiveMessageEnd_HorizontalPositioning))
                            return false;
                        LMReceiveMessageEnd_HorizontalPositioning receiveHorizontal = (LMReceiveMessageEnd_HorizontalPositioning)receivePositioning;
                        LMFoundMessage lmFoundMessage = new LMFoundMessage(diagramLink, lmSourceIsReceive);
                        lmFoundMessage.setSendMessageEnd(lmSendMessageEnd, sendFloating);
                        lmFoundMessage.setReceiveMessageEnd(lmReceiveMessageEnd, receiveHorizontal);
                        lmMessage = lmFoundMessage;
                        lmCallMessage = null;
                    }
                    else
                    {
                        // Otherwise both ends must be horizontally positioned; any other
                        // positioning returns false.
                        if (!(sendPositioning is LMSendMessageEnd_HorizontalPositioning))
                            return false;
                        if (!(receivePositioning is LMReceiveMessageEnd_HorizontalPositioning))
                            return false;
                        String messageSortStr = ((PropertyMap) linkEntity).getPropertyValue("messageSort");
                        // Only the exact value synchCall counts as synchronous. For example,
                        // asynchCall, reply or a missing value (null) all make isAsynch true.
                        bool isAsynch = !"synchCall".Equals(messageSortStr);
                        LMSendMessageEnd_HorizontalPositioning sendHorizontal = (LMSendMessageEnd_HorizontalPositioning)sendPositioning;
                        LMReceiveMessageEnd_HorizontalPositioning receiveHorizontal = (LMReceiveMessageEnd_HorizontalPositioning)receivePositioning;
                        // Both ends on the same non-null lifeline make a self message, whatever
                        // the direction; two null lifelines do not count as the same lifeline.
                        if ((object) sendHorizontal.getLifeLine() == (object) receiveHorizontal.getLifeLine() && receiveHorizontal.getLifeLine() != null)
                        {
                            LMSelfMessage selfMessage = new LMSelfMessage(diagramLink, lmSourceIsReceive, isAsynch);
                            selfMessage.setSendMessageEnd(lmSendMessageEnd, sendHorizontal);
                            selfMessage.setReceiveMessageEnd(lmReceiveMessageEnd, receiveHorizontal);
                            lmMessage = selfMessage;
                            lmCallMessage = null;
                        }
                        else
                        {
                            // Between different lifelines, direction decides. Send-to-receive
                            // links become call messages, which also need vertically constrained
                            // positioning on both ends; receive-to-send links become return
                            // messages.
                            if (lmSourceIsReceive)
                            {
                                if (!(sendPositioning is LMMessageEnd_VerticalConstraintedPositioning))
                                    return false;
                                if (!(receivePositioning is LMMessageEnd_VerticalConstraintedPositioning))
                                    return false;
                                LMMessageEnd_VerticalConstraintedPositioning sendVertical = (LMMessageEnd_VerticalConstraintedPositioning)sendPositioning;
                                LMMessageEnd_VerticalConstraintedPositioning receiveVertical = (LMMessageEnd_VerticalConstraintedPositioning)receivePositioning;
                                if (isAsynch)
                                {
                                    lmCallMessage = new LMCallMessageAsynch(diagramLink);
                                }
                                else
                                {
                                    lmCallMessage = new LMCallMessageSynch(diagramLink);
                                }
                                lmCallMessage.setSendMessageEnd(lmSendMessageEnd, sendVertical, sendHorizontal);
                                lmCallMessage.setReceiveMessageEnd(lmReceiveMessageEnd, receiveVertical, receiveHorizontal);
                                lmMessage = lmCallMessage;
                            }
                            else
                            {
                                lmCallMessage = null;
                                LMReturnMessage lmReturnMessage = new LMReturnMessage(diagramLink, isAsynch);
                                lmReturnMessage.setSendMessageEnd(lmSendMessageEnd, sendHorizontal);
                                lmReturnMessage.setReceiveMessageEnd(lmReceiveMessageEnd, receiveHorizontal);
                                lmMessage = lmReturnMessage;
                            }
                        }
                    }
                    // Both ends list the message, matching removeMessageLink, which removes it
                    // from both ends before resetting them.
                    lmReceiveMessageEnd.addMessage(lmMessage);
                    lmSendMessageEnd.addMessage(lmMessage);
                    if (lmCallMessage != null)
                    {
                        // Only call messages become layout constraints; removeMessageLink turns
                        // this off before detaching the message.
                        lmCallMessage.becomeLayoutConstraint(true);
                    }
                    myLayoutModel.myDiagramElement2lmElement[diagramLink] = lmMessage;
                    return true;
                }
                else if ("SD20_Int_MountingLink".Equals(metaclass))
                {
                    IDiagramElement sourceElement = diagramLink.Source;
                    IDiagramElement destinationElement = diagramLink.Destination;

                    Object lmSource = myLayoutModel.myDiagramElement2lmElement[sourceElement];
                    Object lmDestination = myLayoutModel.myDiagramElement2lmElement[destinationElement];

                    if (!(lmSource is LMMountingRegion))
                    {
                        return false;
                    }
                    if (!(lmDestination is LMFrame))
                    {
                        return false;
                    }
                    LMMountingRegion mountingRegion = (LMMountingRegion)lmSource;
                    LMFrame frame = (LMFrame)lmDestination;
                    // A region holds at most one mounting link. A second one is recorded as a bad
                    // link and still reports a change.
                    if (mountingRegion.getMountingLink() != null)
                    {
                        addBadLink(diagramLink);
                        return true;
                    }

                    // The link is wired in four directions so that each side can reach the other;
                    // removeMountingLink undoes all four.
                    LMMountingLink mountingLink = new LMMountingLink(diagramLink);
                    mountingLink.setMountingRegion(mountingRegion);
                    mountingLink.setFrame(frame);
                    mountingRegion.setMountLink(mountingLink);
                    frame.addMountingLink(mountingLink);
                    myLayoutModel.myDiagramElement2lmElement[diagramLink] = mountingLink;
                    return true;
                }
                else
                {
                    return addedAlienLink(diagramLink);
                }
            }

            /// <summary>
            /// Unclassified links are mapped as aliens so that a later removal can dispose them.
            /// </summary>
            private bool addedAlienLink(IDiagramLink diagramLink)
            {
                LmAlienElement alien = myLayoutModel.myAlienElementfactory.createAlienLink(diagramLink);
                myLayoutModel.myDiagramElement2lmElement[diagramLink] = alien;
                return true;
            }

            /// <summary>
            /// Bad links are listed and mapped, like bad nodes.
            /// </summary>
            private LMBadElement.Link addBadLink(IDiagramLink diagramLink)
            {
                LMBadElement.Link badLink = new LMBadElement.Link(diagramLink);
                myLayoutModel.myBadElements.Add(badLink);
                myLayoutModel.myDiagramElement2lmElement[diagramLink] = badLink;
                return badLink;
            }

            /// <summary>
            /// Undoes whatever processAddedNode mapped for the node, dispatching on the layout
            /// object's type. An unmapped node returns false, and a mapped object of an unexpected
            /// type throws. A bracket is torn down recursively and then dropped from its container,
            /// which must be set.
            /// </summary>
            public bool processRemovedNode(IDiagramNode diagramNode)
            {
                Object element = myLayoutModel.myDiagramElement2lmElement[diagramNode];
                if (element == null)
                    return false;
                if (element is LMLifeLine)
                {
                    LMLifeLine lmLifeLine = (LMLifeLine)element;
                    removeLifeLine(lmLifeLine);
                    return true;
                }
                else if (element is LMFrame)
                {
                    LMFrame lmFrame = (LMFrame)element;
                    removeFrame(lmFrame);
                    return true;
                }
                else if (element is LMFoundInvocationOccurence)
                {
                    LMFoundInvocationOccurence invocationOccurence = (LMFoundInvocationOccurence)element;
                    removeFoundInvocationOccurence(invocationOccurence);
                    return true;
                }
                else if (element is LMLifeLineBracket)
                {
                    LMLifeLineBracket lifeLineBracket = (LMLifeLineBracket)element;
                    LMBracketContainer container = lifeLineBracket.getContainer();
                    if (container == null)
                        throw new Exception("Container is null");
                    removeBracket(lifeLineBracket);
                    container.getChildBracketsList().Remove(lifeLineBracket);
                    return true;
                }
                else if (element is LMBadElement.Node)
                {
                    LMBadElement.Node badNode = (LMBadElement.Node)element;
                    removeBadElement(badNode);
                    return true;
                }
                else if (element is LmAlienElement)
                {
                    LmAlienElement alien = (LmAlienElement)element;
                    alien.dispose();
                    myLayoutModel.myDiagramElement2lmElement.Remove(diagramNode);
                    return true;
                }
                else
                {
                    throw new Exception("Remove " + element + ": unknown element");
                }
            }

            /// <summary>
            /// Tears a lifeline down in reverse of addLifeLine. Every bracket subtree is removed
            /// and the child list is cleared. The first and last elements then leave the top and
            /// bottom constraints and lose their back-references. Finally the lifeline leaves the
            /// hashtable and the lifeline list.
            /// </summary>
            private void removeLifeLine(LMLifeLine lmLifeLine)
            {
                // remove all of the participating brackets
                if (!lmLifeLine.getChildBracketsList().isEmpty())
                {
                    // removeBracket does not change this list, so the list is walked directly and
                    // cleared once after the loop.
                    IEnumerator bracketsIter = lmLifeLine.getChildBracketsList().GetEnumerator();
                    while (bracketsIter.MoveNext())
                    {
                        LMLifeLineBracket lifeLineBracket = (LMLifeLineBracket)bracketsIter.Current;
                        removeBracket(lifeLineBracket);
                    }
                    lmLifeLine.getChildBracketsList().RemoveAll();
                }

                myLayoutModel.myTopLineConstraint.getLifeLineElementsList().Remove(lmLifeLine.getFirstLifeLineElement());
                lmLifeLine.getFirstLifeLineElement().setHorizontalConstraint(null);
                myLayoutModel.myBottomLineConstraint.getLifeLineElementsList().Remove(lmLifeLine.getLastLifeLineElement());
                lmLifeLine.getLastLifeLineElement().setHorizontalConstraint(null);

                IDiagramNode lifeLineGDENode = lmLifeLine.getDiagramNode();
                myLayoutModel.myDiagramElement2lmElement.Remove(lifeLineGDENode);
                myLayoutModel.myLifeLinesArray.Remove(lmLifeLine);
            }

            /// <summary>
            /// Removes the frame's mounting links and its own mapping, then lets the frame delete
            /// itself.
            /// </summary>
            private void removeFrame(LMFrame lmFrame)
            {
                disposeFrameBranch(lmFrame);
                lmFrame.delete();
            }

            private void disposeFrameBranch(LMFrame lmFrame)
            {
                // The links are copied out first because removeMountingLink calls the frame's
                // removeMountingLink, which changes the sequence being walked.
                IList mountingLinks = new ArrayList();

                IEnumerator mountingLinksIter = lmFrame.mountingLinks();
                while (mountingLinksIter.MoveNext())
                {
                    Object mOb = mountingLinksIter.Current;
                    mountingLinks.Add(mOb);
                }

                IEnumerator iter = mountingLinks.GetEnumerator();
                while (iter.MoveNext())
                {
                    LMMountingLink link = (LMMountingLink)iter.Current;
                    removeMountingLink(link);
                }

                {
                    IDiagramNode lifeLineGDENode = lmFrame.getDiagramNode();
                    myLayoutModel.myDiagramElement2lmElement.Remove(lifeLineGDENode);
                }
            }

            private void removeFoundInvocationOccurence(LMFoundInvocationOccurence lmFoundInvocationOccurence)
            {
                // The node is read before delete so that its mapping can still be removed
                // afterwards.
                IDiagramNode invocationGDENode = lmFoundInvocationOccurence.getDiagramNode();
                lmFoundInvocationOccurence.delete();
                myLayoutModel.myDiagramElement2lmElement.Remove(invocationGDENode);
            }

            /// <summary>
            /// Removes a bracket subtree depth-first, copying the children into a separate list
            /// before recursing and then clearing the child list. Call occurrences must have no
            /// messages left at either boundary or this throws, which is why processEvents removes
            /// links before nodes. No-time brackets assert they have no links, and a mounting
            /// region removes its own mounting link. Finally the bracket is unmapped and its
            /// container pointer cleared; removing it from the container's list is left to the
            /// caller.
            /// </summary>
            private void removeBracket(LMLifeLineBracket lifeLineBracket)
            {
                if (!lifeLineBracket.getChildBracketsList().isEmpty())
                {
                    ArrayList childBrackets = new ArrayList();

                    IEnumerator ie = lifeLineBracket.getChildBracketsList().GetEnumerator();
                    while (ie.MoveNext())
                    {
                        Object child = (Object)ie.Current;
                        childBrackets.Add(child);
                    }

                    IEnumerator iter = childBrackets.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        LMLifeLineBracket childBracket = (LMLifeLineBracket)iter.Current;
                        removeBracket(childBracket);
                    }
                    lifeLineBracket.getChildBracketsList().RemoveAll();
                }

                if (lifeLineBracket is LMGenCallOccurence)
                {
                    LMGenCallOccurence lmGenCallOccurence = (LMGenCallOccurence)lifeLineBracket;
                    IList topMessages = lmGenCallOccurence.getTopBoundaryLifeLineElement().getLMMessagesList();
                    IList bottomMessages = lmGenCallOccurence.getBottomBoundaryLifeLineElement().getLMMessagesList();
                    // Top and bottom messages are gathered only to be counted. For example, one
                    // message still at the top boundary and none at the bottom gives a count of 1
                    // and the exception.
                    ArrayList allMessages = new ArrayList(topMessages.Count + bottomMessages.Count);
                    var iterator = topMessages.GetEnumerator();
                    while (iterator.MoveNext())
                    {
                        var topMessage = iterator.Current;
                        allMessages.Add(topMessage);
                    }
                    iterator = bottomMessages.GetEnumerator();
                    while (iterator.MoveNext())
                    {
                        var bottomMessage = iterator.Current;
                        allMessages.Add(bottomMessage);
                    }
                    if (allMessages.Count != 0)
                        throw new Exception("there are still messages");
                }
                else if (lifeLineBracket is LMNoTimeBracketGen)
                {
                    LMNoTimeBracketGen lmNoTimeBracketGen = (LMNoTimeBracketGen)lifeLineBracket;
                    lmNoTimeBracketGen.assertHasNoLinks();
                }
                else if (lifeLineBracket is LMMountingRegion)
                {
                    LMMountingRegion mountingRegion = (LMMountingRegion)lifeLineBracket;
                    LMMountingLink mountingLink = mountingRegion.getMountingLink();
                    if (mountingLink != null)
                    {
                        removeMountingLink(mountingLink);
                    }
                }

                {
                    IDiagramNode lifeLineGDENode = lifeLineBracket.getDiagramNode();
                    myLayoutModel.myDiagramElement2lmElement.Remove(lifeLineGDENode);
                    lifeLineBracket.setContainer(null);
                }
            }

            /// <summary>
            /// Mirror of processRemovedNode for links: messages, mounting links, bad links and
            /// aliens each have their own teardown. Unmapped links return false, and unexpected
            /// types throw.
            /// </summary>
            public bool processRemovedLink(IDiagramLink diagramLink)
            {
                Object element = myLayoutModel.myDiagramElement2lmElement[diagramLink];
                if (element == null)
                    return false;
                if (element is LMMessage)
                {
                    LMMessage lmMessage = (LMMessage)element;
                    removeMessageLink(lmMessage);
                    return true;
                }
                else if (element is LMMountingLink)
                {
                    LMMountingLink mountingLink = (LMMountingLink)element;
                    removeMountingLink(mountingLink);
                    return true;
                }
                else if (element is LMBadElement.Link)
                {
                    LMBadElement.Link badLink = (LMBadElement.Link)element;
                    removeBadElement(badLink);
                    return true;
                }
                else if (element is LmAlienElement)
                {
                    LmAlienElement alien = (LmAlienElement)element;
                    alien.dispose();
                    myLayoutModel.myDiagramElement2lmElement.Remove(diagramLink);
                    return true;
                }
                else
                {
                    throw new Exception("Remove " + element + ": todo");
                }
            }

            /// <summary>
            /// Reverses the add steps in order: drop a call message's layout constraint, remove the
            /// message from both ends, reset both ends, then unmap the link.
            /// </summary>
            private void removeMessageLink(LMMessage lmMessage)
            {
                if (lmMessage == null)
                    throw new Exception("lmMessage=null");

                if (lmMessage is LMCallMessage)
                {
                    LMCallMessage lmCallMessage = (LMCallMessage)lmMessage;
                    if (lmCallMessage.isLayoutConstraint())
                        lmCallMessage.becomeLayoutConstraint(false);
                }
                lmMessage.getReceiveMessageEnd().removeMessage(lmMessage);
                lmMessage.getSendMessageEnd().removeMessage(lmMessage);
                lmMessage.resetReceiveMessageEnd();
                lmMessage.resetSendMessageEnd();
                myLayoutModel.myDiagramElement2lmElement.Remove(lmMessage.getDiagramLink());
            }

            /// <summary>
            /// Frame and region forget the link before the link forgets them, because both getters
            /// are needed first. The link is unmapped last.
            /// </summary>
            private void removeMountingLink(LMMountingLink lmMountingLink)
            {
                lmMountingLink.getFrame().removeMountingLink(lmMountingLink);
                lmMountingLink.getMountingRegion().setMountLink(null);
                lmMountingLink.setFrame(null);
                lmMountingLink.setMountingRegion(null);
                myLayoutModel.myDiagramElement2lmElement.Remove(lmMountingLink.getDiagramLink());
            }

            /// <summary>
            /// The list must hold the element only once. Remove drops only the first match, and any
            /// copy left behind makes this throw before the mapping is cleared.
            /// </summary>
            private void removeBadElement(LMBadElement badElement)
            {
                myLayoutModel.myBadElements.Remove(badElement);
                if (myLayoutModel.myBadElements.Contains(badElement))
                    throw new Exception("Cannot delete bad element from list");
                myLayoutModel.myDiagramElement2lmElement.Remove(badElement.getDiagramElement());
            }

            private void addPossibleUnorderedContainter(LMBracketContainer bracketContainer)
            {
                // Called only from processAddedNode's bracket branch.
                myPossibleUnorderedContainers.Add(bracketContainer);
            }

            /// <summary>
            /// Asks each recorded container to reorder its children, then empties the set so that a
            /// second call in the same batch does nothing.
            /// </summary>
            public void reorderContainers()
            {
                IEnumerator iterator = myPossibleUnorderedContainers.GetEnumerator();
                while (iterator.MoveNext())
                {
                    LMBracketContainer bracketContainer = (LMBracketContainer)iterator.Current;
                    bracketContainer.reorderChildBrackets();
                }
                myPossibleUnorderedContainers.Clear();
            }
        }

        /// <summary>
        /// Resolver that reads the model's own hashtable instance, not a copy of it.
        /// </summary>
        private class SDModelLmObjectsResolver : LmObjectsResolver
        {
            readonly Hashtable myTable;

            ///  <summary>
            ///  Creates a new instance of SDModelLmObjectsResolver
            /// </summary>
            internal SDModelLmObjectsResolver(Hashtable table)
            {
                myTable = table;
            }

            public Object getLmObject(IDiagramElement diagramElement)
            {
                return myTable[diagramElement];
            }
        }

        /// <summary>
        /// Creates the alien wrappers that the processor maps for nodes and links it does not
        /// model.
        /// </summary>
        private class LmAlienElement_Factory
        {
            internal LmAlienElement_Factory()
            {
            }

            public LmAlienElement createAlienNode(IDiagramNode diagramNode)
            {
                return new AlienNode(diagramNode);
            }

            public LmAlienElement createAlienLink(IDiagramLink diagramLink)
            {
                return new AlienLink(diagramLink);
            }
        }

        /// <summary>
        /// Owner handed to lifelines and created brackets. It always answers true to
        /// reorderAgainstModelNotDiagram.
        /// </summary>
        private class LmOwnerImpl : LmOwner
        {
            readonly bool myReorderAgainstModel;

            internal LmOwnerImpl()
            {
                myReorderAgainstModel = true;
            }

            public bool reorderAgainstModelNotDiagram()
            {
                return myReorderAgainstModel;
            }
        }

        /// <summary>
        /// Constraint over a set of lifeline elements, used once for tops and once for bottoms. The
        /// model adds and removes elements directly through getLifeLineElementsList.
        /// </summary>
        private class HorizontalConstraintImpl : HorizontalConstraint
        {
            readonly String myDebugName;
            readonly ArrayList myLifeLineElementsList = new ArrayList();

            ///  <summary>
            ///  Creates a new instance of HorizontalConstraintImpl
            ///  </summary>
            internal HorizontalConstraintImpl(String debugName)
            {
                myDebugName = debugName;
            }

            /// <summary>
            /// Returns the same list instance as getLifeLineElementsList.
            /// </summary>
            internal ArrayList getModifiableElementsList()
            {
                return myLifeLineElementsList;
            }

            public IList getLifeLineElementsList()
            {
                return myLifeLineElementsList;
            }

            /// <summary>
            /// Resolution and violation notices are accepted and ignored.
            /// </summary>
            public void elementIsResolved(LifeLineElement lifeLineElement)
            {
            }

            public void elementIsViolated(LifeLineElement lifeLineElement)
            {
            }

            /// <summary>
            /// A plain method, not an override of ToString. For the top constraint it returns
            /// [HorizontalConstraintImpl:topline].
            /// </summary>
            public String toString()
            {
                return "[HorizontalConstraintImpl:" + myDebugName + "]";
            }
        }
    }
}
