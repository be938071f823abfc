using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

/// <summary>
/// This is an utility class, that defines the reg-class IDs for all UML metaclasses.
/// </summary>
namespace Elrevia.Together.OpenAPI3.Model.Elements
{
    /// <summary>
    /// These values are plain string constants compared by value, so changing any of them breaks
    /// lookups of elements already stored under the old string. Several constants share one value:
    /// LINK_REDEFINES and LINK_REDEFINES_20 are both "RedefinesLink20", and
    /// LINK_STATEMACHINE_CONTEXT equals LINK_TO_CONTEXT, so a switch on these values cannot list
    /// both names of a pair.
    /// </summary>
    public struct RegistrationClass
    {
	    //--- Container regclasses ---

		// Y2K new RegClasses/Metaclasses
		/// <summary> The Model element regclass. </summary>
		public const String MODEL = "Model";
		/// <summary> The Project element regclass. </summary>
		public const String PROJECT = "Project";

        /// <summary> The Class element regclass. </summary>
        public const String SC_CLASS = "rc:Class";
        /// <summary> The Interface element regclass. </summary>
        public const String SC_INTERFACE = "rc:Interface";
        /// <summary> The DispInterface element regclass. </summary>
        public const String SC_DISPINTERFACE = "rc:DispInterface";
        /// <summary> The Delegate element regclass. </summary>
        public const String SC_DELEGATE = "rc:Delegate";
        /// <summary> The Struct element regclass. </summary>
        public const String SC_STRUCT = "rc:Struct";
        /// <summary> The Enum element regclass. </summary>
        public const String SC_ENUM = "rc:Enum";
        /// <summary> The Union element regclass. </summary>
        public const String SC_UNION = "rc:Union";
        /// <summary> The Typedef element regclass. </summary>
        public const String SC_TYPEDEF = "rc:Typedef";
        /// <summary> The Module element regclass. </summary>
        public const String SC_MODULE = "rc:Module";
        /// <summary> The Namespace element regclass. </summary>
        public const String SC_NAMESPACE = "rc:Namespace";
        /// <summary> The ClassHelper element regclass. </summary>
        public const String SC_CLASS_HELPER = "rc:ClassHelper";
        /// <summary> The ClassOf element regclass. </summary>
        public const String SC_CLASSOF = "rc:ClassOf";
        /// <summary> The Operation element regclass. </summary>
        public const String SC_OPERATION = "rc:Operation";
        /// <summary> The Constructor element regclass. </summary>
        public const String SC_CONSTRUCTOR = "rc:Constructor";
        /// <summary> The Operator element regclass. </summary>
        public const String SC_OPERATOR = "rc:Operator";
        /// <summary> The Destructor element regclass. </summary>
        public const String SC_DESTRUCTOR = "rc:Destructor";
        /// <summary> The Indexer element regclass. </summary>
        public const String SC_INDEXER = "rc:Indexer";
        /// <summary> The Attribute element regclass. </summary>
        public const String SC_ATTRIBUTE = "rc:Attribute";
        /// <summary> The Property element regclass. </summary>
        public const String SC_PROPERTY = "rc:Property";
        /// <summary> The Event element regclass. </summary>
        public const String SC_EVENT = "rc:Event";
        /// <summary> The EnumValue element regclass. </summary>
        public const String SC_ENUM_VALUE = "rc:EnumValue";
        /// <summary> The PureAttribute element regclass. </summary>
        public const String SC_PURE_ATTRIBUTE = "rc:pure:Attribute";
        /// <summary> The Accessor element regclass. </summary>
        public const String SC_ACCESSOR = "rc:Accessor";
        /// <summary> The AssociationClass element regclass. </summary>
        public const String SC_ASSOCIATION_CLASS = "rc:AssociationClass";
        /// <summary> The AssociationClassLinkAspect element regclass. </summary>
        public const String SC_ASSOCIATION_CLASS_LINK_ASPECT = "rc:AssociationClassLinkAspect";

	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_CLASS_20 = "rc:design:Class20";
		/** @deprecated Use the metaclass constant */
	    public const String DESIGN_INTERFACE_20 = "rc:design:Interface20";
		/** @deprecated Use the metaclass constant */
	    public const String DESIGN_NAMESPACE_20 = "rc:design:Namespace20";
		/** @deprecated Use the metaclass constant */
	    public const String DESIGN_CONSTRUCTOR_20 = "rc:design:Constructor20";
		/** @deprecated Use the metaclass constant */
	    public const String DESIGN_OPERATION_20 = "rc:design:Operation20";
		/** @deprecated Use the metaclass constant */
	    public const String DESIGN_ATTRIBUTE_20 = "rc:design:Attribute20";
		/** @deprecated Use the metaclass constant */
		public const String ENUMERATION_20 = "Enumeration";
		/** @deprecated Use the metaclass constant */
		public const String ENUMERATION_LITERAL_20 = "EnumerationLiteral";
		/** @deprecated Use the metaclass constant */
		public const String DATA_TYPE_20 = "DataType";


		// Design model
	    //--- Container regclasses ---

	    /**@deprecated Use the metaclass constant*/

	    public const String DESIGN_CLASS = "rc:design:Class";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_INTERFACE = "rc:design:Interface";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_NAMESPACE = "rc:design:Namespace";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_CONSTRUCTOR = "rc:design:Constructor";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_OPERATION = "rc:design:Operation";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_ATTRIBUTE = "rc:design:Attribute";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_ASSOCIATION_CLASS = "rc:design:AssociationClass";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_ASSOCIATION_CLASS_LINK_ASPECT = "rc:design:AssociationClassLinkAspect";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_ASSOCIATION_CLASS_20 = "rc:design:AssociationClass20";
	    /** @deprecated Use the metaclass constant */
	    public const String DESIGN_ASSOCIATION_CLASS_LINK_ASPECT_20 = "rc:design:AssociationClassLinkAspect20";
		/** @deprecated Use the metaclass constant */
	    public const String DIAGRAM_DESIGN_CLASS = "rc:Design Class Diagram";
		/** @deprecated Use the metaclass constant */
	    public const String DIAGRAM_DESIGN_CLASSDEFAULT = "rc:Design Package Diagram";
		/** @deprecated Use the metaclass constant */
	    public const String SC_LINK_GENERALIZATION = "rc:sc:GeneralizationLink";
		/** @deprecated Use the metaclass constant */
	    public const String SC_LINK_IMPLEMENTATION = "rc:sc:ImplementationLink";
		/** @deprecated Use the metaclass constant */
	    public const String SC_LINK_ASSOCIATION = "rc:sc:AssociationLink";
		/** @deprecated Use the metaclass constant */
	    public const String SC_LINK_DEPENDENCY = "rc:sc:DependencyLink";

	    /** @deprecated Use the metaclass constant */

	    public const String LINK_ASSOCIATION = "rc:design:AssociationLink";
	    /** @deprecated Use the metaclass constant */
	    public const String LINK_GENERALIZATION = "rc:design:GeneralizationLink";
	    /** @deprecated Use the metaclass constant */
	    public const String LINK_IMPLEMENTATION = "rc:design:ImplementationLink";
	    /** @deprecated Use the metaclass constant */
	    public const String LINK_DEPENDENCY = "rc:design:DependencyLink";
		/** @deprecated Use the metaclass constant */
	    public const String LINK_REDEFINES = "RedefinesLink20";


        //------------------------------ UML ------------------------------
        //----- Container regclasses -----

        /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_CLASSDEFAULT = "Package Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_CLASS = "Class Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_USECASE = "Use Case Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_SEQUENCE = "rc:Sequence Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_COLLABORATION = "rc:Collaboration Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_STATECHART = "State Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_ACTIVITY = "Activity Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_COMPONENT = "Component Diagram";
                /** @deprecated Use the metaclass constant */
        public const String DIAGRAM_DEPLOYMENT = "Deployment Diagram";
                /** @deprecated Use the metaclass constant */
        public const String IMAGE_NODE = "Image Node";

        /// <summary>
        /// Some values carry an "rc:" prefix and some do not, so a lookup must use the exact
        /// string, prefix included.
        /// </summary>
        public const String LINK_IMAGE = "Image Link";
        public const String IMAGE_POINT = "Image Point";
        public const String NOTE = "Note";
        public const String OBJECT = "Object";

        // use case regclasses
        public const String ACTOR = "Actor";
        /// <summary>
        /// Many UML 1.x values contain spaces, such as "Use Case". Code that splits regclass
        /// strings on whitespace would cut these apart.
        /// </summary>
        public const String USECASE = "Use Case";
        public const String EXTENSIONPOINT = "Extension Point";
        public const String SYSTEMBOUNDARY = "System Boundary";

        // statechart regclasses
		public const String STATE = "State"; 
		/// <summary>
		/// START and END are the 1.x state kinds. In 2.0 they become PSEUDO_STATE_INITIAL_20 and
		/// FINAL_20, which are different strings, so a check for one never matches the other.
		/// </summary>
		public const String START = "Start State";
		public const String END = "End State";
		
		/// <summary>
		/// HISTORY has a single 1.x value, while 2.0 splits history into deep and shallow
		/// pseudostates.
		/// </summary>
		public const String HISTORY = "History";
		public const String INTERNAL_TRANSITION = "Internal Transition";
		public const String DEFERRED_EVENT = "Deferred Event";
		/// <summary>
		/// In 1.x one "Synchronization Bar" value covers both fork and join. In 2.0 they are
		/// separate values, both as pseudostates and as activity nodes.
		/// </summary>
		public const String FORKJOIN = "Synchronization Bar";

        // activity regclasses
		public const String ACTIVITY = "Activity"; 
		// the rectangle in the Activity diagram with action inside. UML2.0 compliant modeling only. UML2.0 MM copliant no regclass
		public const String DECISION = "Decision";
		// not UML Metamodel compliant element. Was there in order to depict the stereotype <<decision>>, could happen for backward com- patibility only
		public const String SIGNALRECEIPT = "Signal Receipt";
		// In order to represent the event of the Signal receive
		public const String SIGNALSEND = "Signal Sending";
		// In order to represent the event of the Signal send
		public const String SWIMLANE = "Swimlane";

        // component regclasses (using class regclasses for package, class, interface
        public const String SUBSYSTEM = "Subsystem";

        // deployment
        public const String COMPONENT = "Component";
		/// <summary>
		/// NODE and NODE_20 are distinct strings, so a check for deployment nodes must test both to
		/// cover both notations.
		/// </summary>
		public const String NODE = "Node";
		public const String ACTIVATION = "Activation";
		/// <summary>
		/// STATEMENTBLOCK keeps the identifier name STATEMENTBLOCK but its stored value is
		/// "Conditional Block". Match on the value, not the name.
		/// </summary>
		public const String STATEMENTBLOCK = "Conditional Block";

		// CPF
		public const String PATTERN = "Pattern"; // template elements (parameterizable model)

		// interaction
        public const String INTERACTION_CONTAINER = "Interaction Container";
        /// <summary>
        /// The container link and the container itself differ only by the " Link" suffix, so a
        /// prefix match on the container string also hits the link.
        /// </summary>
        public const String INTERACTION_CONTAINER_LINK = "Interaction Container Link";

        //----- link regclasses -------
        public const String LINK_NOTE = "Note Link";
        /// <summary>
        /// UML 1.x link regclasses end in " Link", but LINK_TRANSITION and LINK_OBJECTFLOW do not,
        /// so the suffix cannot be used to tell a link from a node.
        /// </summary>
        public const String LINK_EXTENDS = "Extends Link";
        public const String LINK_INCLUDES = "Includes Link";
		public const String LINK_MESSAGE = "Message Link";
        public const String LINK_RETURN = "Return Link";
		public const String LINK_COLLABORATION = "Collaboration Link";
		/// <summary>
		/// LINK_TRANSITION is "Transition", while the 2.0 form is "TransitionLink20". The two are
		/// different values.
		/// </summary>
		public const String LINK_TRANSITION = "Transition";
		public const String LINK_OBJECTFLOW = "Object Flow";
		
		/// <summary>
		/// LINK_PATTERN has no spaces, unlike the other 1.x links around it.
		/// </summary>
		public const String LINK_PATTERN = "DesignPatternLink"; // parameterizable model: links between the template element and the parameter element

        //------------- 2.0 ------------
        //----- container regclasses -----

        //informal publishing 23.09.03 new RegClasses 
        public const String DIAGRAM_DESIGN_CLASS_20 = "rc:Design Class Diagram 20";
        /// <summary>
        /// The 2.0 design diagrams keep the "rc:" prefix and spaces and append " 20". Other 2.0
        /// diagrams use CamelCase with "20" and no prefix.
        /// </summary>
        public const String DIAGRAM_DESIGN_CLASSDEFAULT_20 = "rc:Design Package Diagram 20";
		/// <summary>
		/// Unlike STATE_20, the statechart diagram value has no space before "20".
		/// </summary>
		public const String DIAGRAM_STATECHART_20 = "StateDiagram20";

        /// <summary>
        /// These three 2.0 diagram values are CamelCase and differ from their 1.x forms by more
        /// than a suffix.
        /// </summary>
        public const String DIAGRAM_ACTIVITY_20 = "ActivityDiagram20";
        public const String DIAGRAM_COMPONENT_20 = "ComponentDiagram20";
        public const String DIAGRAM_DEPLOYMENT_20 = "DeploymentDiagram20";

        // informal publishing 23.09.03 new RegClasses 
        public const String DIAGRAM_USECASE_20 = "UseCaseDiagram20";
        /// <summary>
        /// The composite structure diagram has no 1.x counterpart in this struct.
        /// </summary>
        public const String DIAGRAM_COMPOSITE_STRUCTURE_20 = "CompositeStructureDiagram20";
        /// <summary>
        /// The sequence and communication diagram values have no "rc:" prefix, while their 1.x
        /// forms DIAGRAM_SEQUENCE and DIAGRAM_COLLABORATION do.
        /// </summary>
        public const String DIAGRAM_SEQUENCE_20 = "SequenceDiagram20";
        /// <summary>
        /// DIAGRAM_COMMUNICATION_20 is the 2.0 counterpart of the 1.x collaboration diagram.
        /// </summary>
        public const String DIAGRAM_COMMUNICATION_20 = "CommunicationDiagram20";



        //----- link regclasses -----
        public const String LINK_GENERALIZATION_20 = "Generalization20";
        /// <summary>
        /// The association link value is "KernelAssociation20", not "Association20".
        /// </summary>
        public const String LINK_ASSOCIATION_20 = "KernelAssociation20";
        /// <summary>
        /// DEPENDENCY, IMPLEMENTATION and REALIZATION are kept as three separate values and are not
        /// aliases of one another.
        /// </summary>
        public const String LINK_DEPENDENCY_20 = "Dependency20";
        public const String LINK_IMPLEMENTATION_20 = "Implementation20";
        /// <summary>
        /// The realization link exists only in the 2.0 set. The 1.x set has no matching constant.
        /// </summary>
        public const String LINK_REALIZATION_20 = "Realization20";
        /// <summary>
        /// The 2.0 aspect value uses the "rc:design:" prefix, unlike the other 2.0 links beside it.
        /// </summary>
        public const String LINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT_20 = "rc:design:AssociationClassConnectorAspect20";

        // use case regclasses
        public const String ACTOR_20 = "Actor20";
        /// <summary>
        /// USECASE_20 is "UseCase20" with no space, while the 1.x USECASE is "Use Case".
        /// </summary>
        public const String USECASE_20 = "UseCase20";
        public const String EXTENSION_POINT_20 = "ExtensionPoint20";
        /// <summary>
        /// The constant is named subject classifier, but its stored value is "UseCaseClassifier20".
        /// </summary>
        public const String SUBJECT_CLASSIFIER_20 = "UseCaseClassifier20";
        /// <summary>
        /// BEHAVIOR_20 is "Behavior" with no "20" suffix, even though it sits in the 2.0 block.
        /// </summary>
        public const String BEHAVIOR_20 = "Behavior";
        /// <summary>
        /// The value is lower camel case "classifierBehavior", not capitalized like the
        /// neighbouring links.
        /// </summary>
        public const String LINK_BEHAVIOR_CLASSIFIER_20 = "classifierBehavior";
        /// <summary>
        /// The stored values drop the "s": "Extend20" and "Include20".
        /// </summary>
        public const String LINK_EXTENDS_20 = "Extend20";
        /// <summary>
        /// LINK_INCLUDES_20 is "Include20", not "Includes20".
        /// </summary>
        public const String LINK_INCLUDES_20 = "Include20";

        // statechart RegClasses
        public const String STATE_20 = "State20";
		/// <summary>
		/// STATE_MACHINE_20 is "StateMachine" with no "20" suffix.
		/// </summary>
		public const String STATE_MACHINE_20 = "StateMachine";
		/// <summary>
		/// Pseudostate values follow the pattern "rc:pseudostate:" plus a lower-case kind. The two
		/// point kinds are camel case: "entryPoint" and "exitPoint".
		/// </summary>
		public const String PSEUDO_STATE_INITIAL_20 = "rc:pseudostate:initial";
		/// <summary>
		/// The deep and shallow history values differ only in their last word.
		/// </summary>
		public const String PSEUDO_STATE_DEEP_HISTORY_20 = "rc:pseudostate:deephistory";
        /// <summary>
        /// Tests that compare these values exactly must keep the lower-case spelling.
        /// </summary>
        public const String PSEUDO_STATE_SHALLOW_HISTORY_20 = "rc:pseudostate:shallowhistory";
        /// <summary>
        /// Join and fork have separate pseudostate values.
        /// </summary>
        public const String PSEUDO_STATE_JOIN_20 = "rc:pseudostate:join";
        /// <summary>
        /// The fork pseudostate is distinct from the activity ForkNode20.
        /// </summary>
        public const String PSEUDO_STATE_FORK_20 = "rc:pseudostate:fork";
        /// <summary>
        /// The junction and choice pseudostates are two separate kinds.
        /// </summary>
        public const String PSEUDO_STATE_JUNCTION_20 = "rc:pseudostate:junction";
        /// <summary>
        /// The choice pseudostate is distinct from the activity DecisionNode20.
        /// </summary>
        public const String PSEUDO_STATE_CHOICE_20 = "rc:pseudostate:choice";
        /// <summary>
        /// The entry point pseudostate value is distinct from the entry point reference below.
        /// </summary>
        public const String PSEUDO_STATE_ENTRY_POINT_20 = "rc:pseudostate:entryPoint";
        /// <summary>
        /// The exit point value ends in camel case "exitPoint".
        /// </summary>
        public const String PSEUDO_STATE_EXIT_POINT_20 = "rc:pseudostate:exitPoint";
        /// <summary>
        /// The terminate pseudostate is distinct from FINAL_20.
        /// </summary>
        public const String PSEUDO_STATE_TERMINATE_20 = "rc:pseudostate:terminate";
		/// <summary>
		/// Connection point references use the "rc:cpreference:" prefix, not "rc:pseudostate:".
		/// </summary>
		public const String ENTRY_POINT_REFERENCE_20 = "rc:cpreference:entryPoint";
        /// <summary>
        /// This pairs with ENTRY_POINT_REFERENCE_20 above.
        /// </summary>
        public const String EXIT_POINT_REFERENCE_20 = "rc:cpreference:exitPoint";
		/// <summary>
		/// REGION_20 keeps the "20" suffix.
		/// </summary>
		public const String REGION_20 = "Region20";
		/// <summary>
		/// INTERNAL_TRANSITION_20 is CamelCase, while the 1.x value has a space.
		/// </summary>
		public const String INTERNAL_TRANSITION_20 = "InternalTransition20";
        /// <summary>
        /// The value is "FinalState20", not "Final20".
        /// </summary>
        public const String FINAL_20 = "FinalState20";

		/// <summary>
		/// LINK_TRANSITION_20 ends in "Link20".
		/// </summary>
		public const String LINK_TRANSITION_20 = "TransitionLink20"; 
		/// <summary>
		/// LINK_EFFECT is lower case with no suffix.
		/// </summary>
		public const String LINK_EFFECT = "effect";
		
        // activity regclasses
        public const String ACTIVITY_20 = "Activity20";
        /// <summary>
        /// The partition and parameter values do not follow one pattern: one has no "20" suffix and
        /// the other does.
        /// </summary>
        public const String ACTIVITY_PARTITION_20 = "ActivityPartition";
        /// <summary>
        /// The stored value is "ActivityParameterNode20".
        /// </summary>
        public const String ACTIVITY_PARAMETER_20 = "ActivityParameterNode20";
        /// <summary>
        /// ACTION_20 is "Action20".
        /// </summary>
        public const String ACTION_20 = "Action20";
        /// <summary>
        /// The initial node value is "InitialNode20".
        /// </summary>
        public const String ACTIVITY_INITIAL_20 = "InitialNode20";
        /// <summary>
        /// The activity final node value is "ActivityFinalNode20".
        /// </summary>
        public const String ACTIVITY_FINAL_20 = "ActivityFinalNode20";
        /// <summary>
        /// The constant name is spelled ACTIVITY_DESICION_20, while its value is "DecisionNode20".
        /// Refer to it by the identifier exactly as spelled.
        /// </summary>
        public const String ACTIVITY_DESICION_20 = "DecisionNode20";
        /// <summary>
        /// The merge node value is "MergeNode20".
        /// </summary>
        public const String ACTIVITY_MERGE_20 = "MergeNode20";
        /// <summary>
        /// The fork node value is "ForkNode20".
        /// </summary>
        public const String ACTIVITY_FORK_20 = "ForkNode20";
        /// <summary>
        /// The join node value is "JoinNode20".
        /// </summary>
        public const String ACTIVITY_JOIN_20 = "JoinNode20";
        /// <summary>
        /// The flow final node value is "FlowFinalNode20", which is distinct from
        /// ActivityFinalNode20.
        /// </summary>
        public const String ACTIVITY_FLOW_FINAL_20 = "FlowFinalNode20";
		/// <summary>
		/// LINK_CONTROL_FLOW_20 is "ControlFlow20".
		/// </summary>
		public const String LINK_CONTROL_FLOW_20 = "ControlFlow20";
		/// <summary>
		/// The three pin values share the "Pin20" ending.
		/// </summary>
		public const String INPUT_PIN_20 = "InputPin20";
        /// <summary>
        /// The output pin value is "OutputPin20".
        /// </summary>
        public const String OUTPUT_PIN_20 = "OutputPin20";
        /// <summary>
        /// The value pin value is "ValuePin20".
        /// </summary>
        public const String VALUE_PIN_20 = "ValuePin20";
        /// <summary>
        /// The 2.0 object flow value is "ObjectFlow20", while the 1.x value is "Object Flow".
        /// </summary>
        public const String LINK_OBJECT_FLOW_20 = "ObjectFlow20";
		/// <summary>
		/// The data store node value is "DataStoreNode20".
		/// </summary>
		public const String DATASTORE_20 = "DataStoreNode20";
        /// <summary>
        /// The central buffer node value is "CentralBufferNode20".
        /// </summary>
        public const String CENTRAL_BUFFER_20 = "CentralBufferNode20";
        /// <summary>
        /// The instance specification value is "InstanceSpecification20".
        /// </summary>
        public const String INSTANCE_SPECIFICATION_20 = "InstanceSpecification20";
        /// <summary>
        /// SLOT_20 is "Slot20".
        /// </summary>
        public const String SLOT_20 = "Slot20";
        // activity actions regclasses
        public const String ACCEPT_EVENT_ACTION_20 = "AcceptEventAction20";
        /// <summary>
        /// The time event action value is "AcceptTimeEventAction20".
        /// </summary>
        public const String ACCEPT_TIME_EVENT_ACTION_20 = "AcceptTimeEventAction20";
        /// <summary>
        /// The send signal action value is "SendSignalAction20".
        /// </summary>
        public const String SEND_SIGNAL_ACTION_20 = "SendSignalAction20";
        /// <summary>
        /// The constant is named OBJECT_NODE_20, but its value is "AnonymousObjectNode20".
        /// </summary>
        public const String OBJECT_NODE_20 = "AnonymousObjectNode20";
        // link regclass for container/contained activity nodes UML 2.0
        public const String LINK_CONTAINED_NODE_20 = "containedNode";

        // deployment RegClasses
		public const String NODE_20 = "Node20";
        /// <summary>
        /// The deployment specification value is "DeploymentSpecification20".
        /// </summary>
        public const String DEPLOYMENT_SPECIFICATION_20 = "DeploymentSpecification20";
        /// <summary>
        /// DEVICE_20 is "Device20".
        /// </summary>
        public const String DEVICE_20 = "Device20";
        /// <summary>
        /// The execution environment value is "ExecutionEnvironment20".
        /// </summary>
        public const String EXECUTION_ENVIRONMENT_20 = "ExecutionEnvironment20";
        /// <summary>
        /// ARTIFACT_20 is "Artifact20".
        /// </summary>
        public const String ARTIFACT_20 = "Artifact20";

		/// <summary>
		/// The deployment link value is "Deployment20".
		/// </summary>
		public const String LINK_DEPLOYMENT_20 = "Deployment20";
		/// <summary>
		/// The communication path link value is "CommunicationPath20".
		/// </summary>
		public const String LINK_COMMUNICATION_PATH_20 = "CommunicationPath20";
		/// <summary>
		/// The manifestation link value is "Manifestation20".
		/// </summary>
		public const String LINK_MANIFESTATION_20 = "Manifestation20";


		// component behavior diagram
		// component regclasses  - singular only
		public const String COMPONENT_20 = "Component20";
		/// <summary>
		/// PORT_20 is "Port20".
		/// </summary>
		public const String PORT_20 = "Port20";
		/// <summary>
		/// The required interface link value is "RequiredInterface20".
		/// </summary>
		public const String LINK_REQUIRED_INTERFACE_20 = "RequiredInterface20";
		/// <summary>
		/// The delegation connector value carries the "rc:" prefix and a lower-case start.
		/// </summary>
		public const String LINK_DELEGATION_CONNECTOR_20 = "rc:delegationConnector20";
		/// <summary>
		/// The provided interface link value is "ProvidedInterface20".
		/// </summary>
		public const String LINK_PROVIDED_INTERFACE_20 = "ProvidedInterface20";


		// collaboration (former enhanced interaction) diagram
		// regclasses
		public const String COLLABORATION_20 = "Collaboration20";
		/// <summary>
		/// The collaboration occurrence value is "CollaborationOccurrence20".
		/// </summary>
		public const String COLLABORATION_OCCURRENCE_20 = "CollaborationOccurrence20";
		/// <summary>
		/// PART_20 is "Part20".
		/// </summary>
		public const String PART_20 = "Part20";

		/// <summary>
		/// The owning classifier link value is "CollaborationOccurrenceOwningClassifierLink20".
		/// </summary>
		public const String LINK_OWNING_CLASSIFIER_20 = "CollaborationOccurrenceOwningClassifierLink20";
		/// <summary>
		/// This value is a colon-separated path, not a simple name.
		/// </summary>
		public const String LINK_COLLABORATION_OCCURRENCE_TYPE_20 = "UML20:Collaborations:CollaborationOccurrence:+type";
		/// <summary>
		/// The instantiates link value is "InstantiatesLink20".
		/// </summary>
		public const String LINK_INSTANTIATES_20 = "InstantiatesLink20";
		/// <summary>
		/// The connector value is lower case with the "rc:" prefix.
		/// </summary>
		public const String LINK_CONNECTOR_20 = "rc:connector20";
		/// <summary>
		/// The role binding link value is "RoleBindingLink20".
		/// </summary>
		public const String LINK_ROLE_BINDING_20 = "RoleBindingLink20";
		/// <summary>
		/// The collaboration role link value is "CollaborationRoleLink20".
		/// </summary>
		public const String LINK_COLLABORATION_ROLE_20 = "CollaborationRoleLink20";


        /// <summary>
        /// The activity link values end in "Link".
        /// </summary>
        public const String LINK_ENTRY_ACTIVITY = "EntryActivityLink";
        /// <summary>
        /// The exit activity link value is "ExitActivityLink".
        /// </summary>
        public const String LINK_EXIT_ACTIVITY = "ExitActivityLink";
        /// <summary>
        /// The do activity link value is "DoActivityLink".
        /// </summary>
        public const String LINK_DO_ACTIVITY = "DoActivityLink";
		/// <summary>
		/// These three values are lower-case single words.
		/// </summary>
		public const String LINK_SUBMACHINE = "submachine";
		/// <summary>
		/// LINK_ENTRY is "entry".
		/// </summary>
		public const String LINK_ENTRY = "entry";
		/// <summary>
		/// LINK_EXIT is "exit".
		/// </summary>
		public const String LINK_EXIT = "exit";
		/// <summary>
		/// The selection behavior link value is "SelectionBehaviorLink".
		/// </summary>
		public const String LINK_SELECTION_BEHAVIOR = "SelectionBehaviorLink";
		/// <summary>
		/// The transformation behavior link value is "TransformationBehaviorLink".
		/// </summary>
		public const String LINK_TRANSFORMATION_BEHAVIOR = "TransformationBehaviorLink";

		/// <summary>
		/// LINK_TYPE is "TypeLink".
		/// </summary>
		public const String LINK_TYPE = "TypeLink"; 
		/// <summary>
		/// LINK_CONSTRAINT is "ConstraintLink".
		/// </summary>
		public const String LINK_CONSTRAINT = "ConstraintLink"; 
		/// <summary>
		/// The raised exception link value is "RaisedExceptionLink".
		/// </summary>
		public const String LINK_RAISED_EXCEPTION = "RaisedExceptionLink"; 
		
        /// <summary>
        /// These two values are the same strings as LINK_TO_CONTEXT and LINK_TO_SPECIFICATION
        /// below.
        /// </summary>
        public const String LINK_STATEMACHINE_CONTEXT = "SD20_Interaction_LinkToContext";
        /// <summary>
        /// This value equals LINK_TO_SPECIFICATION.
        /// </summary>
        public const String LINK_STATEMACHINE_SPECIFICATION = "SD20_Interaction_LinkToSpecification";

		
		// AssociationClass
		public const String LINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT = "rc:design:AssociationClassConnectorAspect";
		/// <summary>
		/// This is the "rc:sc:" variant of the design connector aspect above.
		/// </summary>
		public const String SC_LINK_ASSOCIATION_CLASS_CONNECTOR_ASPECT = "rc:sc:AssociationClassConnectorAspect";
		
		// Constraint
		public const String CONSTRAINT = "Constraint";
		/// <summary>
		/// LINK_SEMANTIC is "SemanticLink".
		/// </summary>
		public const String LINK_SEMANTIC = "SemanticLink";
		/// <summary>
		/// VALUE_SPECIFICATION has no "20" suffix.
		/// </summary>
		public const String VALUE_SPECIFICATION = "ValueSpecification";
		
		// New END LINK
		public const String LINK_ASSOCIATION_END = "rc:design:association_end";
		/** @deprecated Use the metaclass constant */
		public const String LINK_ASSOCIATION_END_20 = "rc:design:association_end_20";
		/// <summary>
		/// The "rc:" variant has no "design:" segment.
		/// </summary>
		public const String SC_LINK_ASSOCIATION_END = "rc:association_end";
		
		/// <summary>
		/// PARAMETER is "Parameter".
		/// </summary>
		public const String PARAMETER = "Parameter";
		
		
		// DefiningFeature 
		
		
		public const String LINK_DEFINING_FEATURE_20 = "DefiningFeatureLink20";
		
		// RedefinedFeatures
		public const String LINK_REDEFINES_20 = "RedefinesLink20";
		
		
		
		// Subsetting
		public const String LINK_SUBSETS_20 = "SubsetsLink20";
		/// <summary>
		/// The client and supplier subsets links are separate from LINK_SUBSETS_20.
		/// </summary>
		public const String LINK_CLIENT_SUBSETS_20 = "ClientSubsetsLink20";
		/// <summary>
		/// The supplier subsets link value is "SupplierSubsetsLink20".
		/// </summary>
		public const String LINK_SUPPLIER_SUBSETS_20 = "SupplierSubsetsLink20";


        #region SequenceDiagram 2.0

        /// <summary>
        /// Sequence 2.0 values use the "SD20_" prefix. Some constants are spelled OCCURENCE, while
        /// their values use Specification or Use.
        /// </summary>
        public const String COMBINED_FRAGMENT = "SD20_CombinedFragment";
		/// <summary>
		/// The constant is named EXECUTION_OCCURENCE, but its value is
		/// "SD20_ExecutionSpecification".
		/// </summary>
		public const String EXECUTION_OCCURENCE = "SD20_ExecutionSpecification";
		/// <summary>
		/// The invocation occurrence value is "SD20_Int_InvocationSpecification".
		/// </summary>
		public const String INT_INVOCATION_OCCURENCE = "SD20_Int_InvocationSpecification";
		/// <summary>
		/// The message argument value is "SD20_Int_Message_Argument".
		/// </summary>
		public const String INT_MESSAGE_ARGUMENT = "SD20_Int_Message_Argument";
		/// <summary>
		/// The mounting link value is "SD20_Int_MountingLink".
		/// </summary>
		public const String INT_MOUNTING_LINK = "SD20_Int_MountingLink";
		/// <summary>
		/// The mounting region value is "SD20_Int_MountingRegion".
		/// </summary>
		public const String INT_MOUNTING_REGION = "SD20_Int_MountingRegion";
		/// <summary>
		/// INTERACTION is "SD20_Interaction".
		/// </summary>
		public const String INTERACTION = "SD20_Interaction";
		/// <summary>
		/// The interaction constraint value is "SD20_InteractionConstraint".
		/// </summary>
		public const String INTERACTION_CONSTRAINT = "SD20_InteractionConstraint";
		/// <summary>
		/// The constant is named INTERACTION_OCCURENCE, but its value is "SD20_InteractionUse".
		/// </summary>
		public const String INTERACTION_OCCURENCE = "SD20_InteractionUse";
		/// <summary>
		/// The interaction operand value is "SD20_InteractionOperand".
		/// </summary>
		public const String INTERACTION_OPERAND = "SD20_InteractionOperand";
		/// <summary>
		/// LIFELINE is "SD20_Lifeline".
		/// </summary>
		public const String LIFELINE = "SD20_Lifeline";
		/// <summary>
		/// MESSAGE is "SD20_Message".
		/// </summary>
		public const String MESSAGE = "SD20_Message";
		/// <summary>
		/// RETURN ends in lower-case "return".
		/// </summary>
		public const String RETURN = "SD20_return";
		/// <summary>
		/// The constant is named COMMUNICATION, but its value is the link
		/// "SD20_Int_CommunicationLink".
		/// </summary>
		public const String COMMUNICATION = "SD20_Int_CommunicationLink";
		/// <summary>
		/// The state invariant value is "SD20_StateInvariant".
		/// </summary>
		public const String STATE_INVARIANT = "SD20_StateInvariant";
		/// <summary>
		/// The action execution specification value is "SD20_ActionExecutionSpecification".
		/// </summary>
		public const String ACTION_EXECUTION_SPECIFICATION = "SD20_ActionExecutionSpecification";
        /// <summary>
        /// This value has no "SD20_" prefix.
        /// </summary>
        public const String LINK_FROM_DIAGRAM_TO_INTERACTION = "SequenceDiagram20_LinkToInteraction";
        /** @deprecated Use the metaclass constant */
        public const String OPERATOR_HOLDER = "SD20_Int_OperatorHolder";
        /** @deprecated Use the metaclass constant */
        public const String LINK_TO_STATE_OR_REGION = "SD20_StateInvariant_LinkToStateOrRegion";
        /** @deprecated Use the metaclass constant */
        public const String LINK_TO_DECOMPOSITION = "SD20_Lifeline_LinkToDecomposition";
        /** @deprecated Use the metaclass constant */
        public const String LINK_TO_CONNECTABLE_ELEMENT = "SD20_Lifeline_LinkToConnectableElement";
        /** @deprecated Use the metaclass constant */
        public const String LINK_TO_SIGNATURE_NAMED_ELEMENT = "SD20_Message_LinkToSignatureNamedElement";
        /** @deprecated Use the metaclass constant */
        public const String LINK_TO_CONTEXT = "SD20_Interaction_LinkToContext";
		/** @deprecated Use the metaclass constant */
		public const String LINK_TO_SPECIFICATION = "SD20_Interaction_LinkToSpecification";
		/** @deprecated Use the metaclass constant */
		public const String LINK_TO_INTERACTION = "SD20_InteractionUse_LinkToInteraction";
		#endregion
	}
}
