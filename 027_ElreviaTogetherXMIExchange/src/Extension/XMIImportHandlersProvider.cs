/*
 * Registers the import handler table under the extension type "XMI.ExtType.Import.Handlers" for
 * the group given to the constructor. Each entry maps an element, given by namespace prefix and
 * tag, to a handler type. An entry can also name a parent element, so the same tag can get a
 * different handler depending on where it is nested. Every call goes through the five-argument
 * addhandler. That method builds one RegistryItemDescriptor holding a TmpHandlerProvider, which
 * stores the handler's type rather than the instance created here. Each call adds a new
 * descriptor, so repeated keys such as UML Attribute, Parameter and Dependency produce separate
 * entries.
 */
using System;
using Elrevia.Together.XMIExchange.handlers;
using Elrevia.Together.XMIExchange.Registry;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.XMIExchange.Extension
{
    /// <summary>
    /// Summary description for XMIImportHandlersProvider.
    /// </summary>
    public class XMIImportHandlersProvider : XMIExtensionProviderBase
    {
        /// <summary>
        /// Passes the fixed extension type key and the caller's group to the base class, then fills
        /// the table; every entry is added before the constructor returns.
        /// </summary>
        public XMIImportHandlersProvider(String group) : base("XMI.ExtType.Import.Handlers", group)
        {
            //    XMI
            addhandler(null, "XMI.exporter", new XMIExporterHandler());
            // The "XMI." header tags carry a null namespace and no parent, so both parent fields
            // in their descriptors are null.
            addhandler(null, "XMI.exporterVersion", new XMIExporterVersionHandler());
            addhandler(null, "XMI.content", new XMIContentHandler());
            addhandler(null, "XMI.extensions", new XMIExtensionHandler());
            // The container tag and the single-extension tag map to the same handler type, so both
            // levels of nesting are processed alike.
            addhandler(null, "XMI.extension", new XMIExtensionHandler());

            // UML 1.3
            addhandler("UML", "Namespace.ownedElement", new XMINamespaceOwnedElementHandler());
            addhandler("UML", "Model", new XMIModelHandler());
            addhandler("UML", "Attribute", new XMIAttributeHandler());
            addhandler("UML", "Parameter", new XMIParameterHandler());
            // In the five-argument form, the first pair is the parent and the second is the child.
            // Here a UML Attribute nested inside AssociationEnd.qualifier gets IdrefHandler
            // instead of the XMIAttributeHandler registered without a parent.
            addhandler("UML", "AssociationEnd.qualifier", "UML", "Attribute", new IdrefHandler());
            // The bare Classifier tag uses the class handler; where Classifier appears inside
            // AssociationEnd or ClassifierRole, the parent-qualified entries below map it to
            // IdrefHandler instead.
            addhandler("UML", "Classifier", new XMIClassHandler()); // entire class
            addhandler("UML", "Classifier.feature", new XMIClassifierFeatureHandler());
            addhandler("UML", "AssociationClass", new XMIAssociationClassHandler());
            addhandler("UML", "ModelElement", new XMIModelElementHandler());
            // The parent tag here is the lowercase "comment", not the "Comment" tag registered
            // later with XMICommentHandler.
            addhandler("UML", "comment", "UML", "ModelElement", new IdrefHandler());
            addhandler("UML", "ModelElement.namespace", new XMIModelElementHandler());
            // These dotted Foundation.Core tags have no namespace prefix, so they are registered
            // with a null namespace.
            addhandler(null, "Foundation.Core.ModelElement", new IdrefHandler());
            addhandler(null, "Foundation.Core.Classifier", new IdrefHandler());
            addhandler(null, "Foundation.Core.Operation", new IdrefHandler());


            //TRANSITIONS
            addhandler("UML", "Transition.effect", "UML", "UninterpretedAction", new XMIUninterpredActionHandler());
            // Transition.effect chooses its handler by the kind of action nested in it:
            // UninterpretedAction and SendAction each get their own type.
            addhandler("UML", "Transition.effect", "UML", "SendAction", new XMISendActionHandler());
            addhandler("UML", "State.deferrableEvent", new XMIDefferedEventsHandler());
            // State.deferrableEvent has two entries: one for the element itself and one for a
            // Transition nested inside it, each with a different handler type.
            addhandler("UML", "State.deferrableEvent", "UML", "Transition", new XMIDefferedEventHandler());
            addhandler("UML", "State.internalTransition", new XMIInternalTransitionsHandler());
            addhandler("UML", "State.internalTransition", "UML", "Transition", new XMIInternalTransitionHandler());
            //Entry-Exit-DoActivity for states
            addhandler("UML", "State.entry", "UML", "UninterpretedAction", new XMIEntryInternalTransitionHandler());
            addhandler("UML", "State.entry", "UML", "SendAction", new XMIEntryInternalTransitionHandler());
            addhandler("UML", "State.entry", "UML", "CallAction", new XMIEntryInternalTransitionHandler());
            // The bare State.entry element gets a StubHandler, while the three action kinds nested
            // under it all go to the entry handler registered above.
            addhandler("UML", "State.entry", new StubHandler());

            addhandler("UML", "State.exit", "UML", "SendAction", new XMIExitInternalTransitionHandler());
            addhandler("UML", "State.exit", "UML", "CallAction", new XMIExitInternalTransitionHandler());
            addhandler("UML", "State.exit", "UML", "UninterpretedAction", new XMIExitInternalTransitionHandler());
            // Same pattern as State.entry: the three action kinds go to the exit handler, and the
            // bare element gets a stub.
            addhandler("UML", "State.exit", new StubHandler());

            addhandler("UML", "State.doActivity", "UML", "SendAction", new XMIDoActivityInternalTransitionHandler());
            addhandler("UML", "State.doActivity", "UML", "CallAction", new XMIDoActivityInternalTransitionHandler());
            addhandler("UML", "State.doActivity", "UML", "UninterpretedAction", new XMIDoActivityInternalTransitionHandler());
            // Same pattern again for doActivity, with the three action kinds mapped to the
            // do-activity handler.
            addhandler("UML", "State.doActivity", new StubHandler());
            //End_of_Transitions_(entry_exit_doActivity)
            addhandler("UML", "Partition", new XMIPartitionHandler());
            addhandler("UML", "Association.connection", new XMIAssociationConnectionHandler());
            addhandler("UML", "ModelElement.visibility", new XMIModelElementHandler());
            addhandler("UML", "ModelElement.isSpecification", new XMIModelElementHandler());
            addhandler("UML", "ModelElement.name", new XMIModelElementHandler());

            addhandler("UML", "ExtensionPoint", new XMIExtensionPointHandler());
            addhandler("UML", "AssociationEnd", new XMIAssociationEndHandler());
            addhandler("UML", "AssociationEnd.qualifier", new XMIAssociationEndQualifierHandler());
            addhandler("UML", "Multiplicity", new XMIMultiplicityHandler());
            // A Classifier nested in AssociationEnd, or in ClassifierRole on the next line, maps
            // to IdrefHandler rather than the top-level XMIClassHandler.
            addhandler("UML", "AssociationEnd", "UML", "Classifier", new IdrefHandler());
            addhandler("UML", "ClassifierRole", "UML", "Classifier", new IdrefHandler());
            addhandler("UML", "Attribute", new XMIAttributeHandler());
            addhandler("UML", "Operation", new XMIOperationHandler());
            // Interface, Actor, UseCase and Class all share XMIClassHandler, so they are built by
            // the same code path as the bare Classifier tag.
            addhandler("UML", "Interface", new XMIClassHandler());
            addhandler("UML", "Actor", new XMIClassHandler());
            addhandler("UML", "UseCase", new XMIClassHandler());
            addhandler("UML", "Class", new XMIClassHandler());
            addhandler("UML", "Dependency", new XMIDependencyHandler());
            addhandler("UML", "Collaboration.interaction", new XMICollaborationInteractionHandler());
            addhandler("UML", "Interaction", new XMIInteractionHandler());
            addhandler("UML", "CompositeState.subvertex", new XMICompositeStateSubvertexHandler());
            // Every state kind from here to SynchState shares XMIStateHandler; CompositeState and
            // ActionState get their own types below.
            addhandler("UML", "State", new XMIStateHandler());
            addhandler("UML", "SubmachineState", new XMIStateHandler());
            addhandler("UML", "SubactivityState", new XMIStateHandler());
            addhandler("UML", "SimpleState", new XMIStateHandler());
            addhandler("UML", "CallState", new XMIStateHandler());

            addhandler("UML", "Pseudostate", new XMIStateHandler());
            addhandler("UML", "FinalState", new XMIStateHandler());
            addhandler("UML", "StubState", new XMIStateHandler());
            addhandler("UML", "SynchState", new XMIStateHandler());
            // A CompositeState directly under StateMachine.top gets a stub, while a CompositeState
            // anywhere else gets XMICompositeStateHandler. StateMachine.top itself is registered
            // further down with XMIStateMachineTopHandler.
            addhandler("UML", "StateMachine.top", "UML", "CompositeState", new StubHandler());
            addhandler("UML", "CompositeState", new XMICompositeStateHandler());
            addhandler("UML", "ActionState", new XMIActionStateHandler());
            addhandler("UML", "SignalReceipt", new XMIActionStateHandler());
            addhandler("UML", "SignalSending", new XMIActionStateHandler());
            addhandler("UML", "Package", new XMIPackageHandler());
            addhandler("UML", "Diagram", new XMIDiagramHandler());
            addhandler("UML", "Association", new XMIAssociationHandler());
            addhandler("UML", "Subsystem", new XMISubsystemHandler());
            addhandler("UML", "Component", new XMIComponentHandler());
            addhandler("UML", "Node", new XMINodeHandler());
            addhandler("UML", "Parameter", new XMIParameterHandler());
            addhandler("UML", "Generalization", new XMIGeneralizationHandler());
            addhandler("UML", "Collaboration", new XMICollaborationHandler());
            addhandler("UML", "ClassifierRole", new XMIClassifierRoleHandler());
            addhandler("UML", "Action", new XMIActionHandler());
            // The parent pair here has a null namespace, matching the XMI.content entry at the top
            // of the table.
            addhandler(null, "XMI.content", "UML", "UninterpretedAction", new XMIActionHandler());
            addhandler("UML", "CallAction", new XMIActionHandler());
            addhandler("UML", "StateMachine", new XMIStateMachineHandler());
            addhandler("UML", "ActivityGraph", new XMIStateMachineHandler());
            addhandler("UML", "Event", new XMIEventHandler());
            addhandler("UML", "TimeEvent", new XMIEventHandler());
            addhandler("UML", "CallEvent", new XMIEventHandler());
            addhandler("UML", "SignalEvent", new XMIEventHandler());
            addhandler("UML", "ChangeEvent", new XMIEventHandler());
            addhandler("UML", "DataType", new XMIDataTypeHandler());
            addhandler("UML", "Stereotype", new XMIStereotypeHandler());
            addhandler("UML", "Dependency", new XMIDependencyHandler());
            addhandler("UML", "TaggedValue", new XMITaggedValueHandler());
            addhandler("UML", "DiagramElement", new XMIDiagramElementHandler());
            addhandler("UML", "BooleanExpression", new XMIExpressionHandler());
            addhandler("UML", "Message", new XMIMessageHandler());
            addhandler("UML", "Flow", new XMIFlowHandler());
            addhandler("UML", "Comment", new XMICommentHandler());
            addhandler("UML", "Boundary", new XMISystemBoundaryHandler());
            addhandler("UML", "Action.target", new XMIObjectSetExpressionHandler()); // is for action state
            addhandler("UML", "SendAction.signal", new XMISignalHandler());

            //NEW HANDLERS FOR BEHAVIORAL DIAGRAMS FROM XMI 1.1
            addhandler("UML", "StateMachine.top", new XMIStateMachineTopHandler());
            addhandler("UML", "StateMachine.transitions", new XMIStateMachineTransitionsHandler());
            addhandler("UML", "ActivityGraph.partition", new XMIActivityGraphPartitionHandler());
            addhandler("UML", "ObjectFlowState", new XMIStateHandler());

            //ACTION CONTENTS ACTIONSEQUENCE and UNINTERPRETEDACTION
            addhandler("UML", "State.deferrableEvent", "UML", "ActionSequence", new XMIActionHandler());
            addhandler("UML", "State.internalTransition", "UML", "ActionSequence", new XMIActionHandler());
            addhandler("UML", "ActionSequence", "UML", "ActionSequence", new XMIActionHandler());
            addhandler("UML", "Transition", "UML", "ActionSequence", new XMIActionHandler());
            // The bare Transition tag is registered separately from the
            // Transition-with-ActionSequence entry on the line above.
            addhandler("UML", "Transition", new XMITransitionHandler());
            addhandler("UML", "Guard", new XMIGuardHandler());
            addhandler("UML", "Constraint", new XMIConstrainthandler());

            // TemplateParameter
            addhandler("UML", "ModelElement.templateParameter", new StubHandler());
            addhandler("UML", "TemplateArgument", new XMITemplateArgumentHandler());
            addhandler("UML", "Binding", new XMIBindingHandler());
            addhandler("UML", "TemplateParameter", new XMITemplateParameterHandler());

            //XMI 1.2 (lowercase)
            addhandler("uml", "Model", new XMIModelHandler());
            addhandler("uml", "Package", new XMIPackageHandler());
            addhandler("uml", "Interface", new XMIClassHandler());
            addhandler("uml", "Class", new XMIClassHandler());
            addhandler("uml", "Attribute", new XMIAttributeHandler());
            addhandler("uml", "Operation", new XMIOperationHandler());
            addhandler("uml", "Parameter", new XMIParameterHandler());
            addhandler("uml", "AssociationClass", new XMIAssociationClassHandler());
            addhandler("uml", "Constraint", new XMIConstrainthandler());
            addhandler("uml", "DataType", new XMIDataTypeHandler());
        }

        /// <summary>
        /// The signature takes the parent pair first, but the stored array puts the child pair
        /// first: {nmspc, tag, p_nmspc, p_tag, provider}. Only handler.GetType() is kept, so a null
        /// handler throws NullReferenceException.
        /// </summary>
        private void addhandler(String p_nmspc, String p_tag, String nmspc, String tag, Object handler)
        {
            addItem(new RegistryItemDescriptor(new object[] {nmspc, tag, p_nmspc, p_tag, new TmpHandlerProvider(nmspc, tag, handler.GetType())}));
        }

        /// <summary>
        /// Registers an entry with no parent constraint: both parent fields become null.
        /// </summary>
        private void addhandler(String nmspc, String tag, Object handler)
        {
            addhandler(null, null, nmspc, tag, handler);
        }

        /// <summary>
        /// Registers with a null namespace and no parent, by forwarding to the three-argument form.
        /// </summary>
        private void addhandler(String tag, Object handler)
        {
            addhandler(null, tag, handler);
        }
    }
}
