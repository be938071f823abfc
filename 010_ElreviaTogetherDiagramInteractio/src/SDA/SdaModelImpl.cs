using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.SDA.Events;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA
{
    /// <summary>
    /// Defines the access to the Object-Model for Sequence Diagrams . It allows the creation, removal, read and
    /// write access of all model elements. An instance can be obtained via the method <em>getModel</em>  of class
    /// SdaDocument. The SdaModel is the container for all objects. It contains also the
    /// method to obtain the factory object, which is able to create all kinds of object of the SDA-Object-Model.
    /// </summary>
    public class SdaModelImpl : Elrevia.Together.OpenAPI3.SDA.SdaModel
    {
        private SdaFactory sdaFactory;
        private ReferenceCollection correspondingDiagram;
        private Hashtable correspondingTable;
        private IList initialMessages = new ArrayList();

        /// <summary>
        /// SDA PACKAGE INTERNAL CONSTRUCTOR. Creates a new instance from an existing Together.OpenAPI3.Model class. This constructor initializes the
        /// model after the setting of the correspondingDiagram.
        /// </summary>
        /// <param name="diagram">Correspondig model class containing all necessary information to built up the model.</param>
        internal SdaModelImpl(ReferenceCollection diagram) : this(diagram, true)
        {
        }

        /// <summary>
        /// SDA PACKAGE INTERNAL CONSTRUCTOR. Creates a new instance from an existing Together.OpenAPI3.Model class. This constructor allows to
        /// turn off the initialization of the model. This is required, e.g. to distinguish between an existing instance and a pending one.
        /// </summary>
        /// <param name="diagram">Correspondig model class containing all necessary information to built up the model.</param>
        /// <param name="initialize">Switch by which the initialization of the new instance is de-/activated.</param>
        internal SdaModelImpl(ReferenceCollection diagram, bool initialize)
        {
            // Must be set before initializeModel, which reads the diagram.
            correspondingDiagram = diagram;
            if (initialize)
            {
                // Skipped when initialize is false, leaving the model with no objects and no
                // initial messages.
                initializeModel();
            }
        }

        /// <summary>
        /// Returns the corresponding SDA-Model object for a given object node.
        /// </summary>
        /// <param name="objectNode">The object node of the sequence diagram.</param>
        /// <returns>For the given model element the corresponding SDA-Model element is returned if it exists or null otherwise.</returns>
        /// <seealso cref="SdaObject"/>
        public SdaObject getObject(Entity objectNode)
        {
            return correspondingTable[objectNode] as SdaObject;
        }

        /// <summary>
        /// This method returns an iterator over all initial messages of a given sequence diagram. Initial messages are messages
        /// that where declared in the sequence diagram without being sent as reaction to a method call from another message.
        /// </summary>
        /// <returns>Enumerator over the list of initial messages of the SdaModel.</returns>
        public IEnumerator initialProcessingEvents()
        {
            return initialMessages.GetEnumerator();
        }

        /// <summary>
        /// Obtains the corresponding SDA-Model processing-event node for each given model node. Element types can be
        /// Activation, Message, Message Link or Dynamic Object.
        /// </summary>
        /// <param name="element">This parameter allows to query this method for each valid model element. Activation, 
        /// Activation Empty, Message Link, Message, Embeddable Dynamic Object, Dynamic Object and Doubled Link are 
        /// valid arguments.</param>
        /// <returns>For the given model element the corresponding SDA-Model element is returned if it exists or null
        /// otherwise.</returns>
        /// <seealso cref="SdaProcessingEvent"/>
        public SdaProcessingEvent getProcessingEvent(Element element)
        {
            // Map old elements to the respective event.
            if ("Activation".Equals(element.getUniqueName().getMetaclass()))
            {
                //an Activation with a PredecessorUin is mapped through its predecessor
                String predProp = element.getPropertyValue("@PredecessorUin");
                if (predProp != null)
                {
                    Element pred = ModelAccess.getInstance().findElement(predProp);
                    if (pred != null)
                    {
                        // An Activation that names a predecessor resolves to the predecessor's
                        // event. If the predecessor cannot be found, the lookup falls through to
                        // the Activation itself.
                        return correspondingTable[pred] as SdaProcessingEvent;
                    }
                }
            }

            // Objects share this table with events, so an Object node gives null here because of
            // the "as" cast.
            return correspondingTable[element] as SdaProcessingEvent;
        }

        /// <summary>
        /// Obtains the factory object, which can be used to create object of the SDA-Object-Model.
        /// </summary>
        public SdaFactory Factory
        {
            get
            {
                // Created on first access and reused for the life of this model.
                if (sdaFactory == null)
                {
                    sdaFactory = new SdaFactoryImpl(this);
                }
                return sdaFactory;
            }
        }

        /// <summary>
        /// Returns the diagram this model was built from.
        /// </summary>
        /// <returns>Together.OpenAPI3.Model diagram object.</returns>
        public ReferenceCollection CorrespondingDiagram
        {
            get { return correspondingDiagram; }
        }

        /// <summary>
        /// PACKAGE METHOD. Adds a mapping between the corresponding Together.OpenAPI3.Model
        /// elements and the SDA-Object-Model class instances to the row table of elements.
        /// </summary>
        /// <param name="element">An element of a <em>SequenceDiagram</em></param>
        /// <param name="sdaElement">The corresponding SDA-Object-Model class instance</param>
        public void addCorrespondingPair(Element element, Object sdaElement)
        {
            // The table is created on the first pair, so a model built with initialize false has
            // none until something is added.
            if (correspondingTable == null)
            {
                correspondingTable = new Hashtable();
            }
            // The indexer overwrites an existing mapping for the same element instead of throwing,
            // so the last pair added wins.
            correspondingTable[element] = sdaElement;
        }

        /// <summary>
        /// PACKAGE METHOD. Adds a message to the initialMessages list.
        /// </summary>
        /// <param name="sdaMessage">SdaMessage which is added to the collection of initial messages</param>
        public void addInitialMessage(SdaMessage sdaMessage)
        {
            if (initialMessages == null)
            {
                initialMessages = new ArrayList();
            }
            // Duplicates are not checked. The list keeps insertion order, which for a built model
            // is the chain order.
            initialMessages.Add(sdaMessage);
        }

        /// <summary>
        /// PRIVATE METHOD. Initializes the model based on the read UML-Diagram and
        /// fills all instance varibles with the corresponding data.
        /// </summary>
        private void initializeModel()
        {
            ReferenceEnumeration refs = correspondingDiagram.references();
            Together.OpenAPI3.Model.Elements.Entity objNode;
            SdaObject sdaObject;
            while (refs.hasMoreElements())
            {//iterate all Refernces and search for Objects
                objNode = refs.next().getEntity();
                // All objects are registered before any message, because building a message looks
                // up its source and destination objects in the table.
                if ("Object".Equals(objNode.getUniqueName().getMetaclass()))
                {//add all objects of diagram to SdaModel
                    sdaObject = new SdaObjectImpl(objNode);
                    addCorrespondingPair(objNode, sdaObject);
                }
            }
            //add all messages of diagram to SdaModel and build up event lists
            IList chain = InteractionModelUtil.GetChainSequence(correspondingDiagram);
            // With no chain sequence the model holds only objects and has no initial messages.
            if (chain != null)
            {//if chain sequence is found, it is used to build the modell
                foreach (Reference refMessage in chain)
                {
                    Entity messageNode = refMessage.getEntity();
                    Entity src = InteractionModelUtil.FindParentByMetaclass(messageNode.Source as Entity, "Object", false);
                    SdaObjectImpl srcObject = getObject(src) as SdaObjectImpl;
                    Entity dest = InteractionModelUtil.FindParentByMetaclass(messageNode.Destination as Entity, "Object", false);
                    SdaObjectImpl destObject = getObject(dest) as SdaObjectImpl;
                    SdaMessage sdaMessage = new SdaMessageImpl(messageNode, srcObject, destObject);//src Object in correspondingTable is not set, therefor do not use other ctr!
                    //add link to SdaModelTable
                    addCorrespondingPair(messageNode, sdaMessage);
                    addInitialMessage(sdaMessage);
                    // Each top-level message is resolved completely, down to its deepest nested
                    // event, before the next chain entry is read.
                    resolveSubEvents(refMessage, sdaMessage);
                }
            }
        }

        /// <summary>
        /// Resolve sub events, the two cases "message-link" and "conditional block" exist. 
        /// </summary>
        /// <param name="referenceEvent">The reference, which contains all subelements to be resolved.</param>
        /// <param name="sdaEvent">This parameter is the current SdaProcessingEvent containing the subelements.</param>
        private void resolveSubEvents(Reference referenceEvent, SdaProcessingEvent sdaEvent)
        {
            IList subEvents = getSubEvents(referenceEvent);
            foreach (Reference subEvent in subEvents)
            {
                Entity event_node = subEvent.getEntity();
                SdaProcessingEvent newEvent = null;
                String metaclass = event_node.getUniqueName().getMetaclass();
                if("Message Link".Equals(metaclass))
                {
                    Entity dest = InteractionModelUtil.FindParentByMetaclass(event_node.Destination as Entity, "Object", false);
                    SdaObjectImpl destObject = getObject(dest) as SdaObjectImpl;
                    // A nested message gets the enclosing event as its source instead of an
                    // object, which is how the call nesting is recorded.
                    newEvent = new SdaMessageImpl(event_node, sdaEvent as SdaProcessingEventImpl, destObject);
                }
                else 
                {
                    String stmt = event_node.getPropertyValue("@StatementType");
                    // A null statement type reaches the default branch without an exception. Any
                    // unlisted type leaves newEvent null.
                    switch (stmt)
                    {
                        case "case":
                            newEvent = new SdaCaseBlockImpl(event_node);
                            break;
                        case "catch":
                            newEvent = new SdaCatchBlockImpl(event_node);
                            break;
                        case "default":
                            newEvent = new SdaDefaultBlockImpl(event_node);
                            break;
                        case "while_post":
                            // "while_post" is the loop whose condition is checked after the body.
                            newEvent = new SdaIterationImpl(event_node, SdaEventType.DOWHILELOOP);
                            break;
                        case "while":
                            newEvent = new SdaIterationImpl(event_node, SdaEventType.WHILELOOP);
                            break;
                        case "for":
                            newEvent = new SdaIterationImpl(event_node, SdaEventType.FORLOOP);
                            break;
                        case "foreach":
                            newEvent = new SdaIterationImpl(event_node, SdaEventType.FOREACHLOOP);
                            break;
                        case "else":
                            newEvent = new SdaElseEventImpl(event_node);
                            break;
                        case "if":
                            newEvent = new SdaConditionalBranchingImpl(event_node);
                            break;
                        case "finally":
                            newEvent = new SdaFinallyBlockImpl(event_node);
                            break;
                        case "switch":
                            newEvent = new SdaSwitchBlockImpl(event_node);
                            break;
                        case "try":
                            newEvent = new SdaTryBlockImpl(event_node);
                            break;
                        default:
                            continue;
                    }
                }
                newEvent.ParentProcessingEvent = sdaEvent;

                addCorrespondingPair(event_node, newEvent);
                // Depth-first recursion, so the table is filled in document order, each event
                // followed by all of its descendants.
                resolveSubEvents(subEvent, newEvent);
            }
        }

        /// <summary>
        /// Parse all subelements of a given Reference to an IList.
        /// </summary>
        /// <param name="subj">Reference to be parsed</param>
        /// <returns>IList with all found sub elements.</returns>
        private IList getSubEvents(Reference subj)
        {
            ArrayList subEvents = new ArrayList();
            string metaclass = subj.getUniqueName().getMetaclass();
            if ("Message Link".Equals(metaclass))
            {//if the parent is a Message Link than the destination Activation is the parent for all messageLinks
                // For a Message Link the children are read from its destination Activation, not
                // from the link itself.
                subj = subj.Destination as Reference;
            }
            ReferenceEnumeration refs = subj.references();
            Reference sub;
            while (refs.hasMoreElements())
            {//all sub-elements of activations can only be created with CTX-menu
                sub = refs.next();
                metaclass = sub.getUniqueName().getMetaclass();
                // Only Message Links and Conditional Blocks become sub events. Any other child
                // reference is ignored here.
                if ("Message Link".Equals(metaclass) || "Conditional Block".Equals(metaclass))
                {
                    subEvents.Add(sub);
                }
            }
            // Activations listed under "Branched_Activations" contribute their own sub events to
            // this list, recursively, so parallel branches come out merged with the direct
            // children rather than as separate child events.
            if (subj.getEntity().getObjectPropertyValue("Branched_Activations") is IList branchedActivations)
            {
                Reference parallelActivation;
                foreach(Entity activationEntity in branchedActivations)
                {
                    // A branched activation with no reference in this diagram is skipped, along
                    // with everything beneath it.
                    parallelActivation = correspondingDiagram.FindReferenceForOrigin(activationEntity);
                    if (parallelActivation != null)
                    {
                        subEvents.AddRange(getSubEvents(parallelActivation));
                    }
                }
            }
            // Lists with zero or one entry need no ordering.
            if (subEvents.Count > 1)
            {
                // Sorting runs after the merge so direct and branched entries are ordered together
                // by RefOrderSorter. ArrayList.Sort is not stable, so entries the sorter ranks
                // equal may come out in any relative order.
                subEvents.Sort(new RefOrderSorter());
            }
            return subEvents;
        }
    }
}
