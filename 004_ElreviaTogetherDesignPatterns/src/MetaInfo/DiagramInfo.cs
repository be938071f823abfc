/*
 * Builds the diagram part of the pattern meta-information catalogue. The constructor passes the
 * PatternMetaInfo to the base class, then registers diagram kinds, containers, nodes and links
 * through inherited add methods. Each addContainer, addNode or addLink call returns a
 * PatternMetaMetaclass, which goes straight into a fill method. That method attaches string and
 * boolean properties with AddString and AddBoolean, and often ends with the shared description
 * properties. Many element kinds reuse one fill method, so they get identical property sets and
 * differ only by key. The class declares no fields; every registration goes through inherited
 * members, in the fixed order the constructor calls them.
 */
using System;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;

namespace Elrevia.Together.DesignPatterns.MetaInfo
{
	/// <summary>
	/// The property constants (NAME, STEREOTYPE, VISIBILITY and the rest) are used unqualified, as
	/// are the add, AddString, AddBoolean and shared fill helpers, so all of them come through the
	/// MetaInfoConstants base type.
	/// </summary>
	class DiagramInfo : MetaInfoConstants
	{
		/// <summary>
		/// base(list) runs before this body, so the base class already holds the PatternMetaInfo
		/// when the first register call adds to it. All registration happens here, so each new
		/// DiagramInfo repeats every add call; how a repeated key behaves is up to the base class.
		/// </summary>
		public DiagramInfo(PatternMetaInfo list) : base(list)
		{
			registerDiagram();
			registerContainer();
			registerNode();
			registerLink();

			// The second group adds entries that are created bare, with no fill call attached.
			registerContainer1();
			registerNode1();
			registerLink1();
		}

		/// <summary>
		/// Registers diagram kinds only. None of these results goes to a fill method, so diagram
		/// entries get no properties from this class. Each call pairs an identifier with a
		/// human-readable title. The identifiers vary in style: plain words, an "rc:" prefix, or
		/// run-together names ending in 20. Match them exactly as written; they cannot be derived
		/// from the title.
		/// </summary>
		void registerDiagram()
		{
			addDiagram("Package Diagram", "Package Diagram");
			addDiagram("Class Diagram", "Class Diagram");
			addDiagram("rc:Design Package Diagram", "Design Package Diagram");
			addDiagram("rc:Design Class Diagram", "Design Class Diagram");
			// The identifier ends in " 20", with a space, where the title says 2.0. The later 2.0
			// identifiers, such as UseCaseDiagram20, drop the spaces entirely.
			addDiagram("rc:Design Package Diagram 20", "Design Package Diagram 2.0");
			addDiagram("rc:Design Class Diagram 20", "Design Class Diagram 2.0");
			addDiagram("Use Case Diagram", "Use Case Diagram");
			addDiagram("UseCaseDiagram20", "Usecase Diagram 2.0");
			addDiagram("rc:Sequence Diagram", "Sequence Diagram");
			addDiagram("rc:Collaboration Diagram", "Collaboration Diagram");
			addDiagram("State Diagram", "State Diagram");
			addDiagram("StateDiagram20", "Statechart Diagram 2.0");
			addDiagram("Activity Diagram", "Activity Diagram");
			addDiagram("ActivityDiagram20", "Activity Diagram 2.0");
			addDiagram("Component Diagram", "Component Diagram");
			addDiagram("ComponentDiagram20", "Component Diagram 2.0");
			addDiagram("Deployment Diagram", "Deployment Diagram");
			addDiagram("DeploymentDiagram20", "Deployment Diagram 2.0");

			// Composite Structure has only a 2.0 entry, with no older counterpart above it.
			addDiagram("CompositeStructureDiagram20", "Composite Structure Diagram 2.0");
		}

		/// <summary>
		/// Each container is created with addContainer, and the returned metaclass is filled right
		/// away. One fill method may serve several entries; fillNODE_20, for example, is applied
		/// three times below.
		/// </summary>
		void registerContainer()
		{
			fillSubsystemProperties(addContainer("Subsystem", "Subsystem"));
			fillComponentProperties(addContainer("Component", "Component"));
			// Component20 gets fillCOMPONENT_20, not fillComponentProperties. This adds visibility
			// defaulting to "public" and the @isIndirectlyInstantiated flag, and drops $type.
			fillCOMPONENT_20(addContainer("Component20", "Component 2.0"));

			fillSystemBoundaryProperties(addContainer("System Boundary", "System Boundary"));
			fillSUBJECT_CLASSIFIER_20(addContainer("UseCaseClassifier20", "Subject Classifier 2.0"));

			fillStateProperties(addContainer("State", "State"));
			// State20 uses fillDesignStateProperties. It adds do, entry and exit activity strings
			// and a visibility default to the plain State set, but drops $explanation.
			fillDesignStateProperties(addContainer("State20", "State 2.0"));
			fillRegionProperties(addContainer("Region20", "Region 2.0"));
			fillNodeProperties(addContainer("Node", "Node"));
			// The key is StateMachine while the title says 2.0. Every string in its property set
			// is passed true as the third argument, except the description properties.
			fillStateMachineProperties(addContainer("StateMachine", "State Machine 2.0"));

			// Node20, Device20 and ExecutionEnvironment20 share fillNODE_20, so a property added
			// there appears on all three. Give one of them its own fill method if their property
			// sets need to diverge.
			fillNODE_20(addContainer("Node20", "Node 2.0"));
			fillNODE_20(addContainer("Device20", "Device 2.0"));
			fillNODE_20(addContainer("ExecutionEnvironment20", "Execution Environment 2.0"));

			fillSwimlaneProperties(addContainer("Swimlane", "Swimlane"));

			fillUseCaseProperties(addContainer("Use Case", "Use Case"));
			fillUSECASE_20(addContainer("UseCase20", "Use Case 2.0"));

			fillActivationProperties(addContainer("Activation", "Activation"));

			fillActivityProperties(addContainer("Activity", "Activity"));
			fillACTIVITY_20(addContainer("Activity20", "Activity 2.0"));
			// The four action kinds from here through Action20 call separate methods that make the
			// same five registrations: name, visibility, @effect, description and stereotype.
			// Changing one method leaves the others unchanged.
			fillAcceptEventActionProperties(addContainer("AcceptEventAction20", "Accept Event Action 2.0"));
			fillAcceptTimeEventActionProperties(addContainer("AcceptTimeEventAction20", "Accept Time Event Action 2.0"));
			fillSendSignalActionProperties(addContainer("SendSignalAction20", "Send Signal Action 2.0"));
			fillACTION_20(addContainer("Action20", "Action 2.0"));

			fillDEPLOYMENT_SPECIFICATION_20(addContainer("DeploymentSpecification20", "Deployment Specification 2.0"));

			fillARTIFACT_20(addContainer("Artifact20", "Artifact 2.0"));
			fillCOLLABORATION_20(addContainer("Collaboration20", "Collaboration 2.0"));
			fillPART_20(addContainer("Part20", "Part 2.0"));

			// The key is Constraint while the title says Constraint 2.0. fillCONSTRAINT registers
			// $name with false, whereas most element kinds pass true.
			fillCONSTRAINT(addContainer("Constraint", "Constraint 2.0"));

			// Behavior is the only container in this method without a fill call, so it carries no
			// properties from this class.
			addContainer("Behavior", "Behavior");
		}

		/// <summary>
		/// Not every entry here goes through addNode. Object, Actor, Actor20, Start State, End
		/// State, History, both internal transitions, Synchronization Bar, Decision, Signal
		/// Receipt, Signal Sending, Conditional Block and InstanceSpecification20 are created with
		/// addContainer.
		/// </summary>
		void registerNode()
		{
			fillNoteProperties(addNode("Note", "Note"));
			fillImageProperties(addNode("Image Node", "Image"));
			// Image Point is the only addNode call that passes a third argument, false. Every
			// other addNode call uses the two-argument form.
			fillImagePointProperties(addNode("Image Point", "ImagePoint", false));
			fillObjectProperties(addContainer("Object", "Object"));
			fillActorProperties(addContainer("Actor", "Actor"));
			fillACTOR_20(addContainer("Actor20", "Actor 2.0"));
			
			fillExtensionPointProperties(addNode("Extension Point", "Extension Point"));
			fillEXTENSION_POINT_20(addNode("ExtensionPoint20", "Extension Point 2.0"));

			fillStartStateProperties(addContainer("Start State", "Start State"));
			fillEndStateProperties(addContainer("End State", "End State"));
			// FinalState20 is added with addNode while the older End State uses addContainer, so
			// the two are registered in different element categories.
			fillFINAL_20(addNode("FinalState20", "Final State 2.0"));
			// The entry- and exit-point references use the pseudostate-style set, with an extra
			// $Entry or $Exit string passed true.
			FillReferenceToEntryPoint(addNode("rc:cpreference:entryPoint", "Entry Point Reference 2.0"));
			FillReferenceToExitPoint(addNode("rc:cpreference:exitPoint", "Exit Point Reference 2.0"));
			// The ten pseudostate kinds share fillPSEUDO_STATE_ALL, so their property sets are
			// identical. Only the key suffix after rc:pseudostate: tells them apart.
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:initial", "Start State 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:terminate", "Terminate State 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:entryPoint", "State Entry Point 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:exitPoint", "State Exit Point 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:fork", "State Fork 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:join", "State Join 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:choice", "State Choice 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:junction", "State Junction 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:shallowhistory", "State Shallow History 2.0"));
			fillPSEUDO_STATE_ALL(addNode("rc:pseudostate:deephistory", "State Deep History 2.0"));
			fillHistoryProperties(addContainer("History", "History"));
			fillInternalTransitionProperties(addContainer("Internal Transition", "Internal Transition"));
			// The older and the 2.0 internal transition both use fillInternalTransitionProperties,
			// so they get identical properties.
			fillInternalTransitionProperties(addContainer("InternalTransition20", "Internal Transition 2.0"));
			fillDeferredEventProperties(addNode("Deferred Event", "Deferred Event"));
			fillSynchronizationBarProperties(addContainer("Synchronization Bar", "Synchronization Bar"));
			fillDecisionProperties(addContainer("Decision", "Decision"));
			fillSignalReceiptProperties(addContainer("Signal Receipt", "Signal Receipt"));
			fillSignalSendingProperties(addContainer("Signal Sending", "Signal Sending"));
			fillConditionalBlockProperties(addContainer("Conditional Block", "Conditional Block"));

			fillACTIVITY_PARAMETER_20(addNode("ActivityParameterNode20", "Activity Parameter 2.0"));
			// Twelve activity node and pin kinds, down through OutputPin20, share
			// fillACTIVITY_ALL_NODES. ValuePin20 is the only pin with its own method, which adds
			// @value.
			fillACTIVITY_ALL_NODES(addNode("InitialNode20", "Activity Initial 2.0"));
			fillACTIVITY_ALL_NODES(addNode("ActivityFinalNode20", "Activity Final 2.0"));
			fillACTIVITY_ALL_NODES(addNode("DecisionNode20", "Activity Decision 2.0"));
			fillACTIVITY_ALL_NODES(addNode("MergeNode20", "Activity Merge 2.0"));
			fillACTIVITY_ALL_NODES(addNode("ForkNode20", "Activity Fork 2.0"));
			fillACTIVITY_ALL_NODES(addNode("JoinNode20", "Activity Join 2.0"));
			fillACTIVITY_ALL_NODES(addNode("FlowFinalNode20", "Activity Flow Final 2.0"));
			fillACTIVITY_ALL_NODES(addNode("AnonymousObjectNode20", "Activity Object 2.0"));
			fillACTIVITY_ALL_NODES(addNode("CentralBufferNode20", "Activity Central Buffer 2.0"));
			fillACTIVITY_ALL_NODES(addNode("DataStoreNode20", "Activity Data Store 2.0"));

			fillACTIVITY_ALL_NODES(addNode("InputPin20", "Input Pin 2.0"));
			fillACTIVITY_ALL_NODES(addNode("OutputPin20", "Output Pin 2.0"));
			fillVALUE_PIN_20(addNode("ValuePin20", "Value Pin 2.0"));
			// Port20 is a node whose property set includes two boolean flags, a multiplicity and
			// an element type.
			fillPORT_20(addNode("Port20", "Port 2.0"));

			// InstanceSpecification20 is registered as a container, while Slot20 on the next line
			// is a plain node.
			fillINSTANCE_SPECIFICATION_20(addContainer("InstanceSpecification20", "Instance Specification 2.0"));
			fillSLOT_20(addNode("Slot20", "Slot 2.0")); 

			fillCOLLABORATION_OCCURRENCE_20(addNode("CollaborationOccurrence20", "Collaboration Occurrence 2.0"));

			// ValueSpecification is the one element whose properties get CanOverwrite set (see
			// fillVALUE_SPECIFICATION).
			fillVALUE_SPECIFICATION(addNode("ValueSpecification", "Value Specification"));
		}

		/// <summary>
		/// Links follow the same add-then-fill pattern. Note Link, Image Link, ConstraintLink,
		/// ProvidedInterface20 and the HYPER_LINK entry are added bare, without properties.
		/// </summary>
		void registerLink()
		{
			addLink("Note Link", "Note Link");
			addLink("Image Link", "Image Link");
			// Each older link kind is paired with a 2.0 kind on the next line, and the two use
			// different fill methods. The older Extends Link keeps @label and $condition; Extend20
			// swaps them for description and stereotype.
			fillExtendsLinkProperties(addLink("Extends Link", "Extends Link"));
			fillLINK_EXTENDS_20(addLink("Extend20", "Extends Link 2.0"));
			fillIncludesLinkProperties(addLink("Includes Link", "Includes Link"));
			fillLINK_INCLUDES_20(addLink("Include20", "Includes Link 2.0"));
			fillMessageLinkProperties(addLink("Message Link", "Message Link"));
			fillTransitionProperties(addLink("Transition", "Transition"));
			fillLINK_TRANSITION_20(addLink("TransitionLink20", "Transition 2.0"));
			fillObjectFlowProperties(addLink("Object Flow", "Object Flow"));

			fillLINK_OBJECT_FLOW_20(addLink("ObjectFlow20", "Object Flow 2.0"));
			fillLINK_CONTROL_FLOW_20(addLink("ControlFlow20", "Control Flow 2.0"));
			addLink("ConstraintLink", "Constraint Link");
			addLink("ProvidedInterface20", "Provided Interface Link");
			// RequiredInterface20 gets name, label, description and stereotype, while
			// ProvidedInterface20 just above gets no properties at all.
			fillLINK_REQUIRED_INTERFACE_20(addLink("RequiredInterface20", "Requierd Interface Link"));
			fillLINK_DELEGATION_CONNECTOR_20(addLink("rc:delegationConnector20", "Delegation Connector 2.0"));
			fillLINK_REALIZATION_20(addLink("Realization20", "Realization 2.0"));
			fillLINK_DEPLOYMENT_20(addLink("Deployment20", "Deployment 2.0"));
			fillLINK_MANIFESTATION_20(addLink("Manifestation20", "Manifestation 2.0"));
			fillLINK_COMMUNICATION_PATH_20(addLink("CommunicationPath20", "Communication Path 2.0"));
			fillLINK_CONNECTOR_20(addLink("rc:connector20", "Connector 2.0"));
			fillLINK_COLLABORATION_ROLE_20(addLink("CollaborationRoleLink20", "Collaboration Role Link 2.0"));
			fillLINK_ROLE_BINDING_20(addLink("RoleBindingLink20", "Role Binding Link 2.0"));
			// HYPER_LINK supplies both the identifier and the title, so changing the constant
			// changes both together.
			addLink(HYPER_LINK, HYPER_LINK);
		}

		/// <summary>
		/// Adds one container and attaches no properties to it.
		/// </summary>
		void registerContainer1()
		{
			addContainer("Interaction Container", "Interaction Container");
		}

		void registerNode1()
		{

		}
		/// <summary>
		/// Every link here is added without a fill call, so it exists only as an identifier and a
		/// title. The identifiers mix styles: run-together names, lower-case ones such as
		/// classifierBehavior and submachine, and colon-separated paths.
		/// </summary>
		void registerLink1()
		{
			addLink("SelectionBehaviorLink", "Selection Behavior Link");
			addLink("InstantiatesLink20", "Instantiates Link 2.0");

			addLink("classifierBehavior",  "classifier Behavior");

			// The identifier is one run-together word while the title is a colon-separated path.
			// On the next line, the identifier itself is the path.
			addLink("DefiningFeatureLink20", "UML20: Kernel: Instances: Slot:+defining Feature");
			addLink("UML20:Collaborations:CollaborationOccurrence:+type", "UML20: Collaborations: Collaboration Occurrence:+type");

			addLink("TypeLink", "Type Link");
			addLink("RaisedExceptionLink", "Raised Exception Link");
			addLink("CollaborationOccurrenceOwningClassifierLink20", "Collaboration Occurrence Owning Classifier Link 2.0");

			addLink("ExitActivityLink", "Exit Activity Link");
			addLink("EntryActivityLink", "Entry Activity Link");
			addLink("submachine", "Submachine Link");
			addLink("SD20_Interaction_LinkToContext", "Statemachine Context Link");
			addLink("DoActivityLink", "Do Activity Link");
			addLink("TransformationBehaviorLink", "Transformation Behavior Link");
			addLink("SemanticLink", "Semantic Link");

			// EFFECT also serves as the constant for the @effect property on object flows and
			// actions. The same constant is a link key here and a property constant there, so
			// changing it affects both.
			addLink(EFFECT, "Effect Link");
			addLink("RedefinesLink20", "Redefinition Link");
		}

		/// <summary>
		/// Registers only name and description. $name is passed false, whereas most element kinds
		/// pass true.
		/// </summary>
		void fillCONSTRAINT(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, false);
			fillDescriptionProperties(meta, false);
		}

		void fillVALUE_SPECIFICATION(PatternMetaMetaclass meta)
		{
			((PatternMetaProperty)AddString(meta, "$name", NAME, false)).CanOverwrite = true;
			((PatternMetaProperty)AddString(meta, "@language", CONSTRAINT_LANGUAGE, false)).CanOverwrite = true;
			((PatternMetaProperty)AddString(meta, "@body", CONSTRAINT_BODY, false)).CanOverwrite = true;
		}

		/// <summary>
		/// A note carries its text, a text-only boolean and a background image path, followed by
		/// the shared reference properties. BACKWARD is passed as both the key and the constant.
		/// </summary>
		void fillNoteProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$note_text", TEXT, false);
			AddBoolean(meta, "text_only", TEXTONLY, false);
			AddString(meta, "$note_back_image", IMAGE_PATH, false);
			fillReferenceProperties(meta);
			AddBoolean(meta, BACKWARD, BACKWARD, false);
		}

		/// <summary>
		/// Same as a note without the text fields, plus PROPORTIONAL, which, like BACKWARD, serves
		/// as both key and constant.
		/// </summary>
		void fillImageProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$note_back_image", IMAGE_PATH, false);
			fillReferenceProperties(meta);
			AddBoolean(meta, BACKWARD, BACKWARD, false);
			AddBoolean(meta, PROPORTIONAL, PROPORTIONAL, false);
		}

		/// <summary>
		/// An image point carries only its name and the shared reference properties.
		/// </summary>
		void fillImagePointProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			fillReferenceProperties(meta);
		}

		/// <summary>
		/// The older object element. It is the only one with $active, $multiple_instance,
		/// $concurrent, $persistence and $state, and it does not call fillDescriptionProperties.
		/// </summary>
		void fillObjectProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddBoolean(meta, "$active", ACTIVE, false);
			AddBoolean(meta, "$multiple_instance", MULTIINSTANCE, false);
			AddBoolean(meta, "$concurrent", CONCURRENT, false);
			AddString(meta, "$persistence", PERSISTENT, false);
			AddString(meta, "$state", STATE, false);
			AddString(meta, "$Instantiates", INSTANTIATES, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillSystemBoundaryProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}
	
		/// <summary>
		/// Most 2.0 fill methods share a common core: name, visibility defaulting to "public",
		/// description and stereotype. This one adds nothing beyond that core, and neither do
		/// fillACTOR_20, fillUSECASE_20 and fillFINAL_20.
		/// </summary>
		void fillSUBJECT_CLASSIFIER_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// The older actor adds $explanation and puts stereotype before description, the reverse of
		/// the 2.0 ordering.
		/// </summary>
		void fillActorProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillACTOR_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// The older use case keeps flow text, pre- and postconditions, rank and explanation.
		/// fillUSECASE_20 keeps none of these.
		/// </summary>
		void fillUseCaseProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$abstract", ABSTRACT, false);
			AddString(meta, "$alternate_flow", ALTERNATEFLOW, false);
			AddString(meta, "$normal_flow", NORMALFLOW, false);
			AddString(meta, "@preconditions", PRECONDITION, false);
			AddString(meta, "@postconditions", POSTCONDITION, false);
			AddString(meta, "$rank", RANK, false);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillUSECASE_20(PatternMetaMetaclass meta)
		{	
			AddString(meta, "$name", NAME, true); 
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Older extends links carry a label and a $condition string; they do not call
		/// fillDescriptionProperties.
		/// </summary>
		void fillExtendsLinkProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "$condition", CONDITION, false);
		}

		void fillLINK_EXTENDS_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true); 
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillLINK_INCLUDES_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true); 
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillIncludesLinkProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
		}

		/// <summary>
		/// Message links have the largest property set in this class, twenty entries. Every entry
		/// except $name is passed false, and five of them are booleans.
		/// </summary>
		void fillMessageLinkProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@Arguments", ARGUMENTS, false);
			AddString(meta, "$condition", CONDITION, false);
			AddString(meta, "$constraint", CONSTRAINT, false);
			AddBoolean(meta, "@Creation", CREATION, false);
			AddBoolean(meta, "@Destruction", DESTRUCTION, false);
			AddString(meta, "@ExecutionTime", EXECUTION_TIME, false);
			AddString(meta, "@Iteration", ITERATION, false);
			AddString(meta, "@label", LABEL, false);
			AddBoolean(meta, "@NonatomicDelivery", NONATOMIC_DELIVERY, false);
			AddString(meta, "$receive_time", RECEIVE_TIME, false);
			AddString(meta, "@Return", RETURN, false);
			AddBoolean(meta, "@ReturnArrow", RETURN_ARROW, false);
			AddString(meta, "$send_time", SEND_TIME, false);
			AddString(meta, "@ChainNumber", CHAIN_NUMBER, false);
			AddString(meta, "@OrderNumber", ORDER_NUMBER, false);
			AddString(meta, "@branchingAnchorUid", BRANCHING_ANCHOR_UIN, false);
			AddString(meta, "@oldUIN", OLD_UIN, false);
			AddString(meta, "@Synchronization", SYNCHRONIZATION, false);
			AddString(meta, "@Operation", OPERATION, false);
		}

		/// <summary>
		/// Identical in content to fillSubsystemProperties: name, explanation, stereotype and
		/// description.
		/// </summary>
		void fillStateProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Do, exit and entry activities are all passed true, as is visibility with its "public"
		/// default.
		/// </summary>
		void fillDesignStateProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);	
			AddString(meta, "$doActivity", DO_ACTIVITY, true);	
			AddString(meta, "$exitActivity", EXIT_ACTIVITY, true);	
			AddString(meta, "$entryActivity", ENTRY_ACTIVITY, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillStateMachineProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$abstract", ABSTRACT, true);
			AddString(meta, "$Sealed", SEALED, true);
			AddString(meta, "@parameters", STATEMACHINE_PARAMETERS, true);
			AddString(meta, "@statemachineContext", STATEMACHINE_CONTEXT, true);
			AddString(meta, "@isReentrant", IS_REENTRANT, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@specification", SPECIFICATION, true);
			AddString(meta, "$ExtendsText", EXTENDS, true);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Start and end states have the same three registrations as each other.
		/// </summary>
		void fillStartStateProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillEndStateProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}
		void fillFINAL_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
	
		/// <summary>
		/// Adds $Entry, passed true, to the common 2.0 core. FillReferenceToExitPoint below does
		/// the same with $Exit.
		/// </summary>
		void FillReferenceToEntryPoint(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$Entry", ENTRY, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void FillReferenceToExitPoint(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$Exit", EXIT, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// The key "@$kind" combines both prefixes; it is the only key here that does. It is passed
		/// true along with name and visibility.
		/// </summary>
		void fillPSEUDO_STATE_ALL(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@$kind", PSEUDOSTATE_KIND, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// History has a $deep boolean and no description properties.
		/// </summary>
		void fillHistoryProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddBoolean(meta, "$deep", DEEP, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Internal transitions carry event arguments, guard condition, send clause and action
		/// expression as separate strings, all passed false.
		/// </summary>
		void fillInternalTransitionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$event_arguments", EVENT_ARGUMENTS, false);
			AddString(meta, "$guard_condition", GUARD_CONDITION, false);
			AddString(meta, "$send_clause", SEND_CLAUSE, false);
			AddString(meta, "$action_expression", ACTION_EXPRESSION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Deferred events reuse the action expression and event arguments keys from internal
		/// transitions, and add $condition.
		/// </summary>
		void fillDeferredEventProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$action_expression", ACTION_EXPRESSION, false);
			AddString(meta, "$event_arguments", EVENT_ARGUMENTS, false);
			AddString(meta, "$condition", CONDITION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Apart from $name, $orientation is the only property here passed true.
		/// </summary>
		void fillSynchronizationBarProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$orientation", ORIENTATION, true);
			AddString(meta, "@syncCondition", SYNCCONDITION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillTransitionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$action_expression", ACTION_EXPRESSION, false);
			AddString(meta, "$constraint", CONSTRAINT, false);
			AddString(meta, "$event_arguments", EVENT_ARGUMENTS, false);
			AddString(meta, "$event_name", EVENT_NAME, false);
			AddString(meta, "$guard_condition", GUARD_CONDITION, false);
			AddString(meta, "$receive_time", RECEIVE_TIME, false);
			AddString(meta, "$send_clause", SEND_CLAUSE, false);
			AddString(meta, "$send_time", SEND_TIME, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillLINK_TRANSITION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@__effect", TRANSITION_EFFECT, true);
			AddString(meta, "@__trigger", TRIGGER, true);
			AddString(meta, "@guard", GUARD, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillLINK_CONTROL_FLOW_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, false);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@weight", WEIGHT, false);
			AddString(meta, "@guard", GUARD, false);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillActivityProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Adds two booleans, single-execution and read-only, to the common 2.0 core.
		/// </summary>
		void fillACTIVITY_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public"); 
			AddBoolean(meta, "@isSingleExecution", SINGLE_EXECUTION, false);
			AddBoolean(meta, "@isReadOnlyActivity", READ_ONLY_ACTIVITY, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillACTIVITY_PARAMETER_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public"); 
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
	
		/// <summary>
		/// Shared by twelve activity node and pin kinds; a property added here appears on all of
		/// them.
		/// </summary>
		void fillACTIVITY_ALL_NODES(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public"); 
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillVALUE_PIN_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public"); 
			AddString(meta, "@value", VALUE, true); 
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillDecisionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillSignalReceiptProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillSignalSendingProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillSwimlaneProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillSubsystemProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Node uses the same COMPONENT_TYPE constant for its $type, so the older Node and
		/// Component end up with identical property sets.
		/// </summary>
		void fillComponentProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$type", COMPONENT_TYPE, false);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillCOMPONENT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddBoolean(meta, "@isIndirectlyInstantiated", INDIRECTLY_INSTANTIATED, true);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillPORT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddBoolean(meta, "@isService", SERVICE, true);
			AddBoolean(meta, "@isBehavior", "behavior", true);
			AddString(meta, "@multiplicity", MULTIPLICITY, true);
			AddString(meta, "$elementType", ELEMENT_TYPE, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillNodeProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "$type", COMPONENT_TYPE, false);
			AddString(meta, "$explanation", EXPLANATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillNODE_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillActivationProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@OrderNumber", ORDER_NUMBER, false);
		}

		void fillConditionalBlockProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@StatementExpression", STATEMENT_EXPRESSION, false);
			AddString(meta, "@StatementType", STATEMENT_TYPE, false);
			AddString(meta, "@OrderNumber", ORDER_NUMBER, false);
			AddString(meta, "@StmtOrderNumber", STMT_ORDER_NUMBER, false);
		}

		/// <summary>
		/// The older extension point has only a name. The 2.0 version below adds the common core.
		/// </summary>
		void fillExtensionPointProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
		}

		void fillEXTENSION_POINT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Older object flows have name, label and stereotype only. The 2.0 flow below adds guard,
		/// effect, multicast and multireceive flags, selection, transformation, weight and
		/// description.
		/// </summary>
		void fillObjectFlowProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillLINK_OBJECT_FLOW_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@guard", GUARD, true);
			AddString(meta, "@effect", EFFECT, true);
			AddBoolean(meta, "@isMulticast", MULTICAST, true);
			AddBoolean(meta, "@isMultireceive", MULTIRECEIVE, true);
			AddString(meta, "$selection", SELECTION, true);
			AddString(meta, "$transformation", TRANSFORMATION, true);
			AddString(meta, "@weight", WEIGHT, false);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Region20 uses the plain common 2.0 core.
		/// </summary>
		void fillRegionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillAcceptEventActionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@effect", EFFECT, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillAcceptTimeEventActionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@effect", EFFECT, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillSendSignalActionProperties(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@effect", EFFECT, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillACTION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@effect", EFFECT, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillDEPLOYMENT_SPECIFICATION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");

			AddString(meta, "@deploymentLocation", DEPLOYMENT_LOCATION, true);
			AddString(meta, "@executionLocation", EXECUTION_LOCATION, true);
			AddString(meta, "@filename", DOCUMENT_FILENAME, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillARTIFACT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@filename", DOCUMENT_FILENAME, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillCOLLABORATION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Parts add uniqueness, ordering and aggregation booleans along with multiplicity and
		/// element type, all passed true. Ports use the same multiplicity and element-type keys.
		/// </summary>
		void fillPART_20(PatternMetaMetaclass meta)
		{
 			AddString(meta, "$name", NAME, true);
 			AddString(meta, "@visibility", VISIBILITY, true, "public");

			AddBoolean(meta, "@isUnique", UNIQUE, true);
			AddBoolean(meta, "@isOrdered", ORDERED, true);

			AddString(meta, "@multiplicity", MULTIPLICITY, true);
			AddString(meta, "$elementType", ELEMENT_TYPE, true);
			AddBoolean(meta, "@isAggregatedByReference", AGGREGATED_BY_REFERENCE, true);
			
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Instantiates and primitive type are passed true and specification false. "Alias" is the
		/// only key in this class with neither prefix.
		/// </summary>
		void fillINSTANCE_SPECIFICATION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");

			AddString(meta, "$Instantiates", INSTANTIATES, true);
			AddString(meta, "@primitiveType", PRIMITIVE_TYPE, true);
			AddString(meta, "@specification", SPECIFICATION, false);

			fillDescriptionProperties(meta, false);

			AddString(meta, "Alias", ALIAS, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillSLOT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@definingFeature", DEFINING_FEATURE, false);
			AddString(meta, "@value", VALUE, true);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillLINK_DELEGATION_CONNECTOR_20(PatternMetaMetaclass meta)
		{
 			AddString(meta, "$name", NAME, true);
 			AddString(meta, "@kind", CONNECTOR_KIND, true);
			AddString(meta, "@label", LABEL, false);

			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		void fillLINK_REQUIRED_INTERFACE_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Realization, deployment, manifestation and communication-path links register the same
		/// five entries: name, label, client role, supplier role, plus description and stereotype.
		/// Only realization registers stereotype before description.
		/// </summary>
		void fillLINK_REALIZATION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);
 			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillLINK_DEPLOYMENT_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);
 			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillLINK_MANIFESTATION_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);
 			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}
		
		void fillLINK_COMMUNICATION_PATH_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@clientRole", LINK_CLIENT_ROLE, false);
 			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			fillDescriptionProperties(meta, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		}

		/// <summary>
		/// Adds element type, owning classifier and a representation boolean to the common core,
		/// with visibility defaulting to "public".
		/// </summary>
		void fillCOLLABORATION_OCCURRENCE_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "$elementType", ELEMENT_TYPE, false);
			AddString(meta, "$owningCLassifier", OWNING_CLASSIFIER, false);
			AddBoolean(meta, "@isRepresentation", REPRESENTATION, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}
		
		void fillLINK_CONNECTOR_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@link", LINK_TYPE, true);
			AddBoolean(meta, "@directed", DIRECTED, false);
			AddString(meta, "@label", LABEL, false);
			AddString(meta, "@stereotype", STEREOTYPE, false);
			fillDescriptionProperties(meta, false);
		}

		/// <summary>
		/// Collaboration role links have a supplier cardinality and supplier role but no
		/// stereotype. Role-binding links below keep only the supplier role.
		/// </summary>
		void fillLINK_COLLABORATION_ROLE_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@supplierCardinality", LINK_SUPPLIER_CARDINALITY, false);
			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			fillDescriptionProperties(meta, false);
		}

		void fillLINK_ROLE_BINDING_20(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@supplierRole", LINK_SUPPLIER_ROLE, false);
			fillDescriptionProperties(meta, false);
		}
		
		void fillActionExecutionSpecification(PatternMetaMetaclass meta)
		{
			AddString(meta, "$name", NAME, true);
			AddString(meta, "@stereotype", STEREOTYPE, false);
		    AddString(meta, "@visibility", VISIBILITY, true, "public");
			AddString(meta, "@actionText", ACTION, true);
			fillDocProperties(meta);
		}
	}
}
