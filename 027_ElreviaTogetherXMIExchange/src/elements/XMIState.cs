/*
 * Converts state-machine and activity-diagram vertices between model entities and XMI 1.1 UML
 * state elements. For export, the writer/entity constructor runs init. init first collects the
 * entity's children into inner states, swimlane partitions, inner objects and outgoing, internal
 * and deferred transitions, then picks the UML tag name and pseudostate kind from the metaclass.
 * writeXMI11Element then writes the tag, and writeXMI11Content writes the collected children. For
 * import, setProperties records the kind attribute, createRwiElement turns tag name plus kind into
 * a metaclass and creates the entity, and setEntityProperties restores orientation and history
 * depth. getMetaclass gives the same mapping without throwing.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;
namespace Elrevia.Together.XMIExchange.elements
{
    public class XMIState : XMIElementImpl
    {
        public const System.String STATE = "State";
        public const System.String STATE_ENTRY = "State.entry";
        public const System.String STATE_EXIT = "State.exit";
        public const System.String STATE_DEFERRABLEEVENT = "State.deferrableEvent";
        public const System.String STATE_INTERNALTRANSITION = "State.internalTransition";
        public const System.String STATE_DOACTIVITY = "State.doActivity";
        public const System.String STATE_STATEMACHINE = "State.stateMachine";
        public const System.String STATEVERTEX_INCOMING = "StateVertex.incoming";
        public const System.String STATEVERTEX_OUTGOING = "StateVertex.outgoing";
        public const System.String SIMPLESTATE = "SimpleState";
        public const System.String PSEUDOSTATE = "Pseudostate";
        public const System.String FINALSTATE = "FinalState";
        public const System.String COMPOSITESTATE = "CompositeState";
        public const System.String SUBMACHINESTATE = "SubmachineState";
        public const System.String SUBACTIVITYSTATE = "SubactivityState";
        public const System.String OBJECTFLOWSTATE = "ObjectFlowState";
        public const System.String CALLSTATE = "CallState";
        public const System.String STUBSTATE = "StubState";
        public const System.String SYNCHSTATE = "SynchState";
        public const System.String STATEVERTEX = "StateVertex";
        public const System.String COMPOSITESTATE_SUBVERTEX = "CompositeState.subvertex";

        public const System.String KIND = "kind";
        public const System.String KIND_INITIAL = "initial";
        public const System.String KIND_JOIN = "join";
        public const System.String KIND_FORK = "fork";
        public const System.String KIND_BRANCH = "branch";
        public const System.String KIND_CHOICE = "choice";
        public const System.String KIND_SHALLOWHISTORY = "shallowHistory";
        public const System.String KIND_DEEPHISTORY = "deepHistory";
        public const System.String KIND_JUNCTION = "junction";
        /// <summary>
        /// Value of the orientation property that triggers an extra tagged value on export.
        /// </summary>
        public static readonly System.String VERTICAL = "vertical";

        public const System.String TYPE_STATE = "State";
        /// <summary>
        /// Raw transition entities, not wrappers; only their model ids are written as references.
        /// </summary>
        private System.Collections.ArrayList myOutgoingTransitions;
        /// <summary>
        /// Collectors for internal transitions, deferred events, nested vertices and nested
        /// objects, rebuilt on every collectElements call.
        /// </summary>
        private XMIElementCollector myInternalTransitionCollector;
        private XMIElementCollector myDeferredEventCollector;
        private XMIElementCollector myInnerStates;
        private XMIElementCollector myInnerObjects;
        private System.Collections.ArrayList myPartitions;
        /// <summary>
        /// Display name written in the name attribute; myName instead holds the UML tag name, such
        /// as "SimpleState".
        /// </summary>
        private System.String myNameAtt;
        /// <summary>
        /// Pseudostate kind, set by init on export or by setProperties on import; createRwiElement
        /// needs it for pseudostates.
        /// </summary>
        private System.String myKind;
        /// <summary>
        /// True only when a "State" entity has inner states or objects; it controls whether
        /// subvertex and namespace content is written.
        /// </summary>
        private bool myIsComposite;
        private bool myIsDiagram;
        private System.String myViewStyle;

        public override System.String getRegClass()
        {
            return "xmi:state";
        }
        /// <summary>
        /// Subclasses clear this to stop writeXMI11Element from emitting the state tag while still
        /// running the inherited base write.
        /// </summary>
        protected internal bool needWrite = true;
        /// <summary>
        /// The parameterless and name-only constructors skip init, so the collections stay null and
        /// myKind is set only through setProperties.
        /// </summary>
        public XMIState()
        {
        }

        public XMIState(System.String name)
        {
            this.myName = name;
        }

        public XMIState(XMLWriter writer, Elrevia.Together.OpenAPI3.Model.Elements.Entity element, XMIDiagram diagram) : base(writer, element, diagram)
        {
            init();
        }

        public override void  writeXMI11Element()
        {
            // The base write runs before both guards, so it happens even when the state tag itself
            // is suppressed.
            base.writeXMI11Element();
            if (!needWrite)
                return ;
            // States that fail this compatibility check are skipped entirely after the base write.
            if (!isRoseCompatible())
                return ;

            // The element is recorded as exported under its id before any output is written.
            XMI11Export.addExportedElement(myElement, myID);
            Diagnostic.print("Writing out XMIState " + myElement.getPropertyValue(XMIPropertySet.NAME));

            myWriter.writeStartTag("UML", myName);
            myWriter.writeAttribute("xmi.id", myID);
            // Uses the display name, not myName, which is the tag.
            myWriter.writeAttribute("name", myNameAtt, true);
            myWriter.writeAttribute("visibility", visibilityValue());
            myWriter.writeAttribute("isSpecification", isSpecificationValue());

            // Only pseudostates carry the kind attribute, for example kind="initial" for a start
            // state.
            if (PSEUDOSTATE.Equals(myName))
            {
                myWriter.writeAttribute(KIND, myKind);
            }

            // A stereotype is written for every tag except pseudostates and final states; those
            // two get one only outside the restricted export mode checked here.
            if ((!PSEUDOSTATE.Equals(myName) && !FINALSTATE.Equals(myName)) || !(XMI11Export.isRoseSpecificExport()))
                writeStereotype();

            myWriter.writeCloseBrasket();
            writeXMI11Content();
            myWriter.writeEndTag("UML", myName);
            // After the tag closes, a vertical orientation is not written inline. It is handed to
            // XMI11Export as a tagged value keyed by this state's id.
            System.String orientation = myElement.getPropertyValue("$orientation");
            if (orientation != null && VERTICAL.Equals(orientation))
            {
                XMITaggedValue myVerticalTag = new XMITaggedValue(myWriter, myID, VERTICAL, "");
                XMI11Export.addTaggedValue(myVerticalTag);
            }
        }

        /// <summary>
        /// Sets the display name written in the name attribute, not the tag name in myName.
        /// </summary>
        public virtual void  setName(System.String str)
        {
            myNameAtt = str;
        }

        public override Elrevia.Together.OpenAPI3.Model.Elements.Entity createRwiElement(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent)
        {
            System.String metaclass = null;
            // All three plain-state tags map to one metaclass; whether the state is composite is
            // worked out again from its children on a later export.
            if (SIMPLESTATE.Equals(myName) || COMPOSITESTATE.Equals(myName) || TYPE_STATE.Equals(myName))
            {
                metaclass = TYPE_STATE;
            }
            else if (PSEUDOSTATE.Equals(myName))
            {
                Diagnostic.print("XMIState, createRwi parent: " + parent.getUniqueName().getMetaclass() + " " + parent.getUniqueName().getName());
                Diagnostic.print("XMIState, createRwi kind " + myKind + " Pass=" + (XMI11Import.getPass()));

                // Kind drives the mapping: "fork" and "join" both become "Synchronization Bar",
                // and "branch", "choice" and "junction" all become "Decision".
                if (KIND_JOIN.Equals(myKind) || KIND_FORK.Equals(myKind))
                {
                    metaclass = "Synchronization Bar";
                }
                else if (KIND_INITIAL.Equals(myKind))
                {
                    metaclass = "Start State";
                }
                else if (KIND_BRANCH.Equals(myKind) || KIND_CHOICE.Equals(myKind) || KIND_JUNCTION.Equals(myKind))
                {
                    metaclass = "Decision";
                }
                else if (KIND_SHALLOWHISTORY.Equals(myKind))
                {
                    // Both history kinds map to "History"; the deep flag is restored afterwards in
                    // setEntityProperties.
                    metaclass = "History";
                }
                else if (KIND_DEEPHISTORY.Equals(myKind))
                {
                    metaclass = "History";
                }
            }
            else if (FINALSTATE.Equals(myName))
            {
                metaclass = "End State";
            }

            // Reached for tag names not listed above, and for a pseudostate whose kind is null or
            // unrecognised.
            if (metaclass == null)
            {
                throw new XMIException("xmi.import.error.cannot.create", myName);
            }

            myElement = XMIImportUtils.createChildThrow(metaclass, null, parent);
            if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
            else
                Diagnostic.print("Failed to create RwiElement");
            return myElement;
        }

        /// <summary>
        /// Same mapping as createRwiElement, but anything unmatched yields "State" instead of an
        /// exception.
        /// </summary>
        public override System.String getMetaclass()
        {
            System.String retVal = TYPE_STATE;
            if (SIMPLESTATE.Equals(myName) || COMPOSITESTATE.Equals(myName) || TYPE_STATE.Equals (myName))
            {
                retVal = TYPE_STATE;
            }
            else if (PSEUDOSTATE.Equals(myName))
            {
                if (KIND_JOIN.Equals(myKind) || KIND_FORK.Equals(myKind))
                {
                    retVal = "Synchronization Bar";
                }
                else if (KIND_INITIAL.Equals(myKind))
                {
                    retVal = "Start State";
                }
                else if (KIND_BRANCH.Equals(myKind) || KIND_CHOICE.Equals(myKind) || KIND_JUNCTION.Equals(myKind))
                {
                    retVal = "Decision";
                }
                else if (KIND_SHALLOWHISTORY.Equals(myKind))
                {
                    retVal = "History";
                }
                else if (KIND_DEEPHISTORY.Equals(myKind))
                {
                    retVal = "History";
                }
            }
            else if (FINALSTATE.Equals(myName))
            {
                retVal = "End State";
            }
            return retVal;
        }

        public override void  setEntityProperties()
        {
            base.setEntityProperties();

            // The kind comes from the parsed XMI attributes; when it is absent, or the entity is
            // not created yet, nothing is adjusted.
            System.String kind = getAttributeValue(KIND);
            if (myElement != null && kind != null)
            {
                if ("Synchronization Bar".Equals(myElement.getUniqueName().getMetaclass()))
                {
                    if (KIND_JOIN.Equals(kind) || KIND_FORK.Equals(kind))
                    {
                        Diagnostic.print("XMIState, setting shapeType Synchronization Bar");
                        // Imported join and fork bars are forced to horizontal orientation.
                        setPropertySilent("$orientation", "horizontal");
                        Diagnostic.print("New shapeType = " + myElement.getUniqueName().getMetaclass());
                    }
                }

                // The start state and decision branches below only log; no property changes are
                // made for them.
                if ("Start State".Equals(myElement.getUniqueName().getMetaclass()))
                {
                    if (KIND_INITIAL.Equals(kind))
                    {
                        Diagnostic.print("XMIState, setting shapeType Start State");
                        Diagnostic.print("New shapeType = " + myElement.getUniqueName().getMetaclass());
                    }
                }

                if ("Decision".Equals(myElement.getUniqueName().getMetaclass()))
                {
                    if (KIND_BRANCH.Equals(kind) || KIND_CHOICE.Equals(kind) || KIND_JUNCTION.Equals(kind))
                    {
                        Diagnostic.print("XMIState, setting shapeType Decision");
                        Diagnostic.print("New shapeType = " + myElement.getUniqueName().getMetaclass());
                    }
                }

                if ("History".Equals(myElement.getUniqueName().getMetaclass()))
                {
                    if (KIND_SHALLOWHISTORY.Equals(kind))
                    {
                        Diagnostic.print("XMIState, setting shapeType History");
                        Diagnostic.print("New shapeType = " + myElement.getUniqueName().getMetaclass());
                    }

                    if (KIND_DEEPHISTORY.Equals(kind))
                    {
                        Diagnostic.print("XMIState, setting shapeType History");
                        // A "History" entity covers both kinds, so only the deep kind sets the
                        // DEEP property to true; shallow history leaves it untouched.
                        setPropertySilent(XMIPropertySet.DEEP, BooleanUtil.toPropertyValue(true));
                        Diagnostic.print("New shapeType = " + myElement.getUniqueName().getMetaclass());
                    }
                }
            }
        }

        public override void  setProperties(System.Collections.Hashtable attributes)
        {
            base.setProperties(attributes);

            // A missing kind key yields null and keeps any earlier myKind.
            System.String theValue = (System.String) attributes[KIND];
            if (theValue != null)
            {
                this.myKind = theValue;
            }
        }

        public virtual System.String getStateName()
        {
            return myNameAtt;
        }

        public virtual void  setStateName(System.String name)
        {
            myNameAtt = name;
        }

        /// <summary>
        /// Depends on collectElements having built the collections, which happens only for objects
        /// made with the writer/entity constructor.
        /// </summary>
        protected internal virtual void  writeXMI11Content()
        {
            if (myIsComposite)
            {
                Diagnostic.print("STATE: is Composite State, name = " + myName);

                // Nested vertices are written first, then the content of each swimlane partition,
                // all inside one subvertex element.
                myWriter.writeStartTag("UML", COMPOSITESTATE_SUBVERTEX, true);

                myInnerStates.write(myWriter);

                for (int i = 0; i < myPartitions.Count; i++)
                {
                    // Entries that are not XMIPartition instances are skipped.
                    if (myPartitions[i] is XMIPartition)
                    {
                        ((XMIPartition) myPartitions[i]).writeXMI11Content();
                    }
                }
                myWriter.writeEndTag("UML", COMPOSITESTATE_SUBVERTEX);

                // Inner objects are wrapped in an unnamed Namespace element whose id comes from
                // getDiagramElementID for the inner-object collector.
                if (!(myInnerObjects.isEmpty()))
                {
                    myWriter.writeStartTag("UML", "ModelElement.namespace", true);
                    myWriter.writeStartTag("UML", "Namespace");
                    myWriter.writeAttribute("xmi.id", XMI11Export.getDiagramElementID(myInnerObjects));
                    myWriter.writeAttribute("name", "");
                    myWriter.writeCloseBrasket();

                    myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
                    myInnerObjects.write(myWriter);
                    myWriter.writeEndTag("UML", "Namespace.ownedElement");

                    myWriter.writeEndTag("UML", "Namespace");
                    myWriter.writeEndTag("UML", "ModelElement.namespace");
                }
            }
            else
            {
                Diagnostic.print("STATE: is NOT Composite State, name = " + myName);
            }

            // Outgoing transitions are written only as idref references; the transitions
            // themselves are registered with XMI11Export during collection.
            if (myOutgoingTransitions.Count != 0)
            {
                myWriter.writeStartTag("UML", STATEVERTEX_OUTGOING, true);

                for (int i = 0; i < myOutgoingTransitions.Count; i++)
                {
                    // Only the element name of each reference changes between export modes; the
                    // idref is the same.
                    if (XMI11Export.isUnisysExport())
                    {
                        myWriter.writeStartTag("Behavioral_Elements.State_Machines.Transition");
                        myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(myOutgoingTransitions[i]));
                        myWriter.writeCloseBrasket(true);
                    }
                    else
                    {
                        myWriter.writeStartTag("UML", "Transition");
                        myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(myOutgoingTransitions[i]));
                        myWriter.writeCloseBrasket(true);
                    }
                }
                myWriter.writeEndTag("UML", STATEVERTEX_OUTGOING);
            }

            // Deferred events and internal transitions each get a wrapper element only when the
            // collector is not empty.
            if (!(myDeferredEventCollector.isEmpty()))
            {
                myWriter.writeStartTag("UML", STATE_DEFERRABLEEVENT, true);
                myDeferredEventCollector.write(myWriter);
                myWriter.writeEndTag("UML", STATE_DEFERRABLEEVENT);
            }

            if (!(myInternalTransitionCollector.isEmpty()))
            {
                myWriter.writeStartTag("UML", STATE_INTERNALTRANSITION, true);
                myInternalTransitionCollector.write(myWriter);
                myWriter.writeEndTag("UML", STATE_INTERNALTRANSITION);
            }
        }

        protected internal virtual void  collectElements()
        {
            Diagnostic.print("STATE " + myNameAtt + ": collecting Elements");
            // Fresh collections are created on each call, so calling it again discards everything
            // collected before.
            myOutgoingTransitions = new System.Collections.ArrayList(10);
            myInternalTransitionCollector = new XMIElementCollector(true);
            myDeferredEventCollector = new XMIElementCollector(true);
            myInnerStates = new XMIElementCollector(true);
            myInnerObjects = new XMIElementCollector(true);
            myPartitions = new System.Collections.ArrayList(10);

            Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration entities = myElement.childEntities();
            while (entities.hasMoreElements())
            {
                System.Object child = entities.nextElement();
                Elrevia.Together.OpenAPI3.Model.Elements.Entity entity;
                System.String entityType;

                // References are unwrapped, so the referenced entity is classified by its own
                // metaclass.
                if (child is Elrevia.Together.OpenAPI3.Model.Elements.Reference)
                {
                    entity = ((Elrevia.Together.OpenAPI3.Model.Elements.Reference) child).getEntity();
                }
                else
                {
                    entity = (Elrevia.Together.OpenAPI3.Model.Elements.Entity) child;
                }

                entityType = entity.getUniqueName().getMetaclass();

                Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, next Entity " + entityType);


                // State-like children are wrapped in new XMIState objects whose constructors
                // collect their own children, which builds the nested tree recursively.
                if ("State".Equals(entityType) || "Start State".Equals(entityType) || "End State".Equals(entityType) || "Decision".Equals(entityType) || "Synchronization Bar".Equals(entityType) || "History".Equals(entityType))
                {
                    Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, inner State found " + (entity.getPropertyValue(XMIPropertySet.NAME)));
                    myInnerStates.addXMIElement(new XMIState(myWriter, entity, myDiagram));
                }
                else if ("Activity".Equals(entityType))
                {
                    Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, inner Action State found " + (entity.getPropertyValue(XMIPropertySet.NAME)));

                    myInnerStates.addXMIElement(new XMIActionState(myWriter, entity, myDiagram));
                }
                else if ("Signal Receipt".Equals(entityType) || "Signal Sending".Equals(entityType))
                {
                    // Signal vertices are exported only in the specific export mode checked here;
                    // otherwise they are recorded as incompatible under this state.
                    if (!(XMI11Export.isTCCSpecificExport()))
                    {
                        XMI11Export.addIncompatibleElement(entity, myElement);
                    }
                    else
                    {
                        Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, inner Action State found " + (entity.getPropertyValue(XMIPropertySet.NAME)));
                        myInnerStates.addXMIElement(new XMIActionState(myWriter, entity, myDiagram));
                    }
                }
                else if ("Swimlane".Equals(entityType))
                {
                    myPartitions.Add(new XMIPartition(myWriter, entity, myDiagram));
                }
                else if ("Object".Equals(entityType))
                {
                    Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, inner Object found " + (entity.getPropertyValue(XMIPropertySet.NAME)));
                    myInnerObjects.addXMIElement(new XMIClassifierRole(myWriter, entity, myDiagram));
                }
                else if ("Transition".Equals(entityType))
                {
                    Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, Transition found " + (entity.getPropertyValue(XMIPropertySet.NAME)));

                    // Each transition is registered globally to be written as a full element and
                    // is also kept here so writeXMI11Content can reference it.
                    XMI11Export.addTransition(new XMITransition(myWriter, entity, myDiagram));

                    myOutgoingTransitions.Add(entity);
                }
                else if ("Object Flow".Equals(entityType))
                {
                    // Object flows follow the same mode rule as signals.
                    if (!(XMI11Export.isTCCSpecificExport()))
                    {
                        XMI11Export.addIncompatibleElement(entity, myElement);
                    }
                    else
                    {
                        XMI11Export.addFlow(new XMIFlow(myWriter, entity, myDiagram));
                    }
                }
                else if ("Internal Transition".Equals(entityType))
                {
                    // Internal transitions and deferred events are both wrapped as XMITransition,
                    // but in the restricted export mode they are reported as incompatible instead.
                    if (XMI11Export.isRoseSpecificExport())
                    {
                        XMI11Export.addIncompatibleElement(entity, myElement);
                    }
                    else
                    {
                        Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, internal transition found " + (entity.getPropertyValue(XMIPropertySet.NAME)));

                        myInternalTransitionCollector.addXMIElement(new XMITransition(myWriter, entity, myDiagram));
                    }
                }
                else if ("Deferred Event".Equals(entityType))
                {
                    if (XMI11Export.isRoseSpecificExport())
                    {
                        XMI11Export.addIncompatibleElement(entity, myElement);
                    }
                    else
                    {
                        Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, deferred event found " + (entity.getPropertyValue(XMIPropertySet.NAME)));

                        myDeferredEventCollector.addXMIElement(new XMITransition(myWriter, entity, myDiagram));
                    }
                }
                else
                {
                    // Children of any other metaclass are only logged and are left out of the
                    // export.
                    Diagnostic.print("STATE " + myNameAtt + ": collecting Elements, UNKNOWN found " + (entity.getPropertyValue(XMIPropertySet.NAME)));
                }
            }
        }

        private void init()
        {
            System.String entityType = myElement.getUniqueName().getMetaclass();
            myIsComposite = false;
            myIsDiagram = false;

            // The display name is read before collection so that the collection log lines can show
            // it.
            myNameAtt = myElement.getPropertyValue(XMIPropertySet.NAME);

            // Children must be collected before the type is chosen, because the composite test
            // below checks the inner collectors. For example, a "State" with one "Start State"
            // child becomes CompositeState.
            collectElements();
            Diagnostic.print("STATE " + myNameAtt + ": type " + entityType);

            if ("State".Equals(entityType))
            {
                Diagnostic.print("STATE " + myNameAtt + ": type State ");

                if (!myInnerStates.isEmpty() || !myInnerObjects.isEmpty())
                {
                    Diagnostic.print("STATE " + myNameAtt + ": has inner States of Objects ");

                    myName = COMPOSITESTATE;
                    myIsComposite = true;
                }
                else
                {
                    myName = SIMPLESTATE;
                }
            }
            else if ("Start State".Equals(entityType))
            {
                myName = PSEUDOSTATE;
                myKind = KIND_INITIAL;
            }
            else if ("Decision".Equals(entityType))
            {
                myName = PSEUDOSTATE;
                myKind = KIND_BRANCH;
            }
            else if ("History".Equals(entityType))
            {
                myName = PSEUDOSTATE;
                // History depth comes from the DEEP property: when it is true the kind is
                // deepHistory, otherwise shallowHistory.
                if (myElement.hasPropertyValue(XMIPropertySet.DEEP, BooleanUtil.toPropertyValue(true)))
                {
                    myKind = KIND_DEEPHISTORY;
                }
                else
                {
                    myKind = KIND_SHALLOWHISTORY;
                }
            }
            else if ("End State".Equals(entityType))
            {
                myName = FINALSTATE;
            }
            else if ("Synchronization Bar".Equals(entityType))
            {
                // On export, every synchronization bar is given the kind "join".
                myName = PSEUDOSTATE;
                myKind = KIND_JOIN;
                System.String orientation = myElement.getPropertyValue("$orientation");
                if (orientation != null && "$orientation".Equals(orientation))
                {
                    myViewStyle = "SyncItem, Horizontal=0,";
                }
                else
                {
                    myViewStyle = "SyncItem, Horizontal=1,";
                }
            }
            else
            {
                // Every other metaclass, including "Activity" and the signal vertices, falls back
                // to the generic "State" tag; XMIActionState replaces this afterwards.
                myName = TYPE_STATE;
            }

            if (myIsComposite)
            {
                myID = XMI11Export.getModelID(myElement);
            }
            else
            {
                myID = XMI11Export.getModelID(myElement);
            }

            // Runs only after myName and myID have been assigned.
            writeTaggedValues();

            Diagnostic.print("STATE: name " + myName);
        }
    }
}
