/*
 * Registers behaviour for sequence and communication diagram elements with a model extension
 * provider under the given group. The constructor runs two steps. registerPerformers binds
 * performer objects to string keys: an action name such as Delete, Paste, PasteElement, CProperty
 * or PostCreate, plus one or two further keys such as an element kind, a property name or a second
 * kind. registerUpdaters then binds reference and reference-collection updaters to element and
 * diagram kinds. Most registrations create a fresh performer instance, but one child-references
 * performer instance is shared by two diagram kinds.
 */
using Elrevia.Together.UMLDiagrams1x;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Update;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers { 
	/// <summary>
	/// All registration happens in the constructor, so an instance is fully populated as soon as
	/// construction returns.
	/// </summary>
	internal class ModelProvider: ModelExtensionProvider
	{
		public ModelProvider(string group): base(group)
		{
			// Performers are registered before updaters; the two methods make independent
			// registration calls and share no fields in this class.
			registerPerformers();
			registerUpdaters();
		}

		/// <summary>
		/// Calls are grouped by element kind. The action name comes first, followed by one of three
		/// shapes: a single element kind; a property name and then an element kind (for CProperty,
		/// PostProperty and ReferenceProperty); or two kinds.
		/// </summary>
		private void registerPerformers()
		{
			// Sequence Diagram

			addPerformer("RefCollection"			,"SequenceDiagram20",new InteractionRefCollectionPerformer());
			// The same post-create performer class is registered under three different third keys,
			// Package, Project and rc:design:Namespace20. Each registration gets its own instance,
			// so all three combinations get identical behaviour.
			addPerformer("PostCreateReferenceCollection"			,"SequenceDiagram20","Package",new InteractionRCPostCreatePerformer());
			addPerformer("PostCreateReferenceCollection"			,"SequenceDiagram20","Project",new InteractionRCPostCreatePerformer());
			addPerformer("PostCreateReferenceCollection"			,"SequenceDiagram20","rc:design:Namespace20",new InteractionRCPostCreatePerformer());
			// ChildEntities is a separate action key from the ChildReferences registrations just
			// below.
			addPerformer("ChildEntities"			,"SequenceDiagram20",new InteractionDiagram20ChildLinksPerformer());
			addPerformer("CProperty"			,"_interaction"			,"SequenceDiagram20",new InteractionRCInteractionPropertyPerformer());
			addPerformer("PasteElement"			,"SequenceDiagram20",new InteractionRCPastePerformer());
			// A single instance serves ChildReferences for both SequenceDiagram20 and
			// CommunicationDiagram20, so any state kept inside it is shared across both diagram
			// kinds.
			InteractionRC20ChildReferencesPerformer interactionRC20ChildReferencesPerformer = new InteractionRC20ChildReferencesPerformer();
			addPerformer("ChildReferences"			,"SequenceDiagram20",interactionRC20ChildReferencesPerformer);
			addPerformer("ChildReferences"			,"CommunicationDiagram20",interactionRC20ChildReferencesPerformer);

			// SD20_Interaction
			addPerformer("PasteElement"			,"SD20_Interaction",new InteractionPastePerformer());
			// CreateReference takes the element kind first and the diagram kind second. Two
			// separate instances cover the sequence and communication diagrams.
			addPerformer("CreateReference"			,"SD20_Interaction", "SequenceDiagram20", new InteractionReferenceCreatePerformer());
			addPerformer("CreateReference"			,"SD20_Interaction", "CommunicationDiagram20", new InteractionReferenceCreatePerformer());
			addPerformer("PostCreateReference"			,"SD20_Interaction",new InteractionPostCreateReferencePerformer());
			addPerformer("Delete"			,"SD20_Interaction",new InteractionDeletePerformer());
			// DeleteReference lists its keys in the opposite order to CreateReference above:
			// diagram kind first, element kind second. Swapping them would register under a
			// different key pair.
			addPerformer("DeleteReference"			,"SequenceDiagram20", "SD20_Interaction",new InteractionReferenceDeletePerformer());
			addPerformer("DeleteReference"			,"CommunicationDiagram20", "SD20_Interaction",new InteractionReferenceDeletePerformer());
			// The context and specification properties of an interaction each get their own
			// dedicated performer.
			addPerformer("CProperty"			,"context"			,"SD20_Interaction",new InteractionContextPropertyPerformer());
			addPerformer("CProperty"			,"specification"			,"SD20_Interaction",new InteractionSpecificationPropertyPerformer());
			// Create with the key Constraint is bound to SD20_Interaction; the same performer
			// class is registered again for SD20_StateInvariant further down.
			addPerformer("Create","Constraint","SD20_Interaction", new CreateInternalConstraintPerformer());
			
			//SD20_Lifeline
			addPerformer("CreateReference"			,"SD20_Lifeline",new LifelineReferenceCreatePerformer());
			// The lifeline paste, delete and decomposition performers are taken from the Utils
			// namespace, unlike the other lifeline performers.
			addPerformer("PasteElement"			,"SD20_Lifeline",new Utils.LifelinePastePerformer());
			// Paste and PasteElement are distinct action keys. Lifelines, mounting regions,
			// invocation specifications and execution specifications all register
			// InteractionElementsPastePerformer for Paste alongside their own PasteElement
			// performer.
			addPerformer("Paste"			,"SD20_Lifeline",new InteractionElementsPastePerformer());
			addPerformer("Delete"			,"SD20_Lifeline",new Utils.LifelineDeletePerformer());
			addPerformer("CProperty"			,"decomposingInteraction"			,"SD20_Lifeline",new Utils.LifelineDecompositionPropertyPerformer());
			addPerformer("CProperty"			,"_represents"			,"SD20_Lifeline",new LifelineRepresentsPropertyPerformer());
			addPerformer("CProperty"			,"_connectableElementType"			,"SD20_Lifeline",new LifelineTypePropertyPerformer());
			addPerformer("CProperty"			,"connectableElementName"			,"SD20_Lifeline",new LifelinePartPropertyPerformer());
			// The $imported reference property uses InteractionContentShortcutPropertyPerformer
			// for lifelines, combined fragments, interaction constraints, invocation
			// specifications and state invariants. Each of these registrations creates a new
			// instance.
			addPerformer("ReferenceProperty"			,"$imported"			,"SD20_Lifeline",new InteractionContentShortcutPropertyPerformer());

			//SD20_CombinedFragment
			addPerformer("PasteElement"			,"SD20_CombinedFragment",new FramePastePerformer());
			// Combined-fragment post-create is registered for two second kinds, SD20_Interaction
			// and SD20_InteractionOperand, with a separate FramePostCreatePerformer instance for
			// each.
			addPerformer("PostCreate"			,"SD20_CombinedFragment","SD20_Interaction",new FramePostCreatePerformer());
			addPerformer("PostCreate"			,"SD20_CombinedFragment","SD20_InteractionOperand",new FramePostCreatePerformer());
			addPerformer("Delete"			,"SD20_CombinedFragment",new FrameDeletePerformer());
			addPerformer("CProperty"			,"_operators"			,"SD20_CombinedFragment",new CombinedFragmentOperatorsPropertyPerformer());
			// background_color is registered as a ReferenceProperty rather than a CProperty.
			addPerformer("ReferenceProperty" , "background_color" , "SD20_CombinedFragment" , new CombinedFragmentRefBGColorPropertyPerformer()); 
			addPerformer("ReferenceProperty","$imported","SD20_CombinedFragment", new InteractionContentShortcutPropertyPerformer());

			//SD20_InteractionOperand
			addPerformer("Delete"			,"SD20_InteractionOperand",new InteractionOperandDeletePerformer());
			// Operand paste reuses FramePastePerformer, the same class used by combined fragments
			// and interaction uses.
			addPerformer("PasteElement"			,"SD20_InteractionOperand",new FramePastePerformer());
			// Operand post-create is registered only with SD20_CombinedFragment as the second
			// kind.
			addPerformer("PostCreate"			,"SD20_InteractionOperand","SD20_CombinedFragment",new InteractionOperandPostCreatePerformer());
			// State invariants use the same two property names, _constraint_language and
			// _constraint_text, but bind them to different performer classes.
			addPerformer("CProperty"			,"_constraint_language"			,"SD20_InteractionOperand",new IOConstraintLanguagePropertyPerformer());
			addPerformer("CProperty"			,"_constraint_text"			,"SD20_InteractionOperand",new IOConstraintTextPropertyPerformer());

			//SD20_InteractionConstraint
			addPerformer("CProperty"			,"_language"			,"SD20_InteractionConstraint",new InteractionConstraintLanguagePropertyPerformer());
			addPerformer("CProperty"			,"_text"			,"SD20_InteractionConstraint",new InteractionConstraintTextPropertyPerformer());
			addPerformer("ReferenceProperty"			,"$imported"			,"SD20_InteractionConstraint",new InteractionContentShortcutPropertyPerformer());

			//SD20_Int_MountingRegion
			addPerformer("Paste"			,"SD20_Int_MountingRegion",new InteractionElementsPastePerformer());
			addPerformer("PasteElement"			,"SD20_Int_MountingRegion",new MountingRegionPastePerformer());
			// Mounting-region post-create is registered for four second kinds, including
			// SD20_Int_MountingRegion itself, each with its own instance.
			addPerformer("PostCreate"			,"SD20_Int_MountingRegion","SD20_Lifeline",new MountingRegionPostCreatePerformer());
			addPerformer("PostCreate"			,"SD20_Int_MountingRegion","SD20_Int_MountingRegion",new MountingRegionPostCreatePerformer());
			addPerformer("PostCreate"			,"SD20_Int_MountingRegion","SD20_ExecutionSpecification",new MountingRegionPostCreatePerformer());
			addPerformer("PostCreate"			,"SD20_Int_MountingRegion","SD20_Int_InvocationSpecification",new MountingRegionPostCreatePerformer());
			addPerformer("Delete"			,"SD20_Int_MountingRegion",new MountingRegionDeletePerformer());

			//SD20_Int_MountingLink
			addPerformer("Delete"			,"SD20_Int_MountingLink",new MountingLinkDeletePerformer());

			//SD20_Int_InvocationSpecification
			addPerformer("ChildEntities"			,"SD20_Int_InvocationSpecification",new InvocationChildEntitiesPerformer());
			// Invocation specifications register ChildEntities as well as both paste actions.
			addPerformer("Paste"			,"SD20_Int_InvocationSpecification",new InteractionElementsPastePerformer());
			addPerformer("PasteElement"			,"SD20_Int_InvocationSpecification",new InvocationPastePerformer());
			addPerformer("Delete"			,"SD20_Int_InvocationSpecification",new InvocationDeletePerformer());
			// BooleanPropertyPerformer is written with its full namespace. The string
			// sd20_reply_message_exists appears both as the registration key and as the
			// constructor argument, so the two must be changed together.
			addPerformer("CProperty"			,"sd20_reply_message_exists"			,"SD20_Int_InvocationSpecification",new Elrevia.Together.ModelBasics.DesignPerformers.BooleanPropertyPerformer("sd20_reply_message_exists"));
			addPerformer("CProperty"			,"receiveExecutionSpecificationPuin"			,"SD20_Int_InvocationSpecification",new InvocationReceiveExecutionUINPropertyPerformer());
			// receiveExecutionSpecificationPuin has both a CProperty and a PostProperty performer.
			// sd20_reply_message_exists on the next line also has both; its CProperty is the
			// Boolean performer above.
			addPerformer("PostProperty"			,"receiveExecutionSpecificationPuin"			,"SD20_Int_InvocationSpecification",new InvocationReceiveExecutionUINPostPropertyPerformer());
			addPerformer("PostProperty"			,"sd20_reply_message_exists"			,"SD20_Int_InvocationSpecification",new InvocationReturnLinkPostPropertyPerformer());
			addPerformer("CProperty"			,"_messageArguments"			,"SD20_Int_InvocationSpecification",new InvocationArgumentsPropertyPerformer());
			addPerformer("CProperty"			,"messageSort"			,"SD20_Int_InvocationSpecification",new InvocationCallSortPropertyPerformer());
			addPerformer("CProperty"			,"signalOrOperationName"			,"SD20_Int_InvocationSpecification",new InvocationSignaturePropertyPerformer());
			addPerformer("CProperty"			,"call_cachedSequenceNumber"			,"SD20_Int_InvocationSpecification",new InvocationSequenceNumberPropertyPerformer());
			addPerformer("ReferenceProperty"			,"$imported"			,"SD20_Int_InvocationSpecification",new InteractionContentShortcutPropertyPerformer());

			//SD20_Message
			addPerformer("Link"			,"SD20_Message",new MessageLinkPerformer());
			// Messages register both Delete and PostDelete. The message CreateReference performer
			// is registered separately, at the end of this method.
			addPerformer("Delete"			,"SD20_Message",new MessageDeletePerformer());
			addPerformer("PostDelete"			,"SD20_Message",new MessagePostDeletePerformer());
			// Thirteen message property keys each get a new MessagePropertyPerformer instance, so
			// one class serves every message property listed here.
			addPerformer("CProperty"			,"sd20_reply_message_exists"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"call_cachedSequenceNumber"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"messageSort"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"signalOrOperationName"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"_messageArguments"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"attribute"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"call_visibility"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"call_stereotype"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"returnValue"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"call_commentary"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"call_$doc"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"$name"			,"SD20_Message",new MessagePropertyPerformer());
			addPerformer("CProperty"			,"$qualified_name"			,"SD20_Message",new MessagePropertyPerformer());

			//SD20_return
			addPerformer("Link"			,"SD20_return",new ReturnLinkPerformer());
			// Return links bind eight property keys to ReturnPropertyPerformer. They use reply_
			// prefixed keys where messages use call_ prefixed ones, and have no entries for
			// sd20_reply_message_exists, call_cachedSequenceNumber, $name or $qualified_name.
			addPerformer("CProperty"			,"messageSort"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"signalOrOperationName"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"_messageArguments"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"attribute"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"reply_stereotype"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"returnValue"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"reply_commentary"			,"SD20_return",new ReturnPropertyPerformer());
			addPerformer("CProperty"			,"reply_$doc"			,"SD20_return",new ReturnPropertyPerformer());

			//SD20_ExecutionSpecification
			addPerformer("Delete"			,"SD20_ExecutionSpecification",new ExecutionDeletePerformer());
			// Execution specifications register InteractionElementsPastePerformer for Paste and
			// their own performer for PasteElement.
			addPerformer("Paste"			,"SD20_ExecutionSpecification",new InteractionElementsPastePerformer());
			addPerformer("PasteElement"			,"SD20_ExecutionSpecification",new ExecutionPastePerformer());
			// The property name is passed to the constructor as well as used as the key, so the
			// two must stay identical.
			addPerformer("CProperty"			,"hideFoundMessageImpl"			,"SD20_ExecutionSpecification",new ExecutionHideFoundMessagePropertyPerformer("hideFoundMessageImpl"));
			// Execution specifications handle sd20_reply_message_exists with a different performer
			// class from the one used by invocation specifications.
			addPerformer("CProperty"			,"sd20_reply_message_exists"			,"SD20_ExecutionSpecification",new ExecutionReturnLinkPropertyPerformer());

			//SD20_StateInvariant
			addPerformer("CProperty"			,"_invariant_kind"			,"SD20_StateInvariant",new SIKindPropertyPerformer());
			// constraintText on a state invariant is handled by SIStatesRegionsPropertyPerformer,
			// separately from the _constraint_text key below.
			addPerformer("CProperty"			,"constraintText"			,"SD20_StateInvariant",new SIStatesRegionsPropertyPerformer());
			addPerformer("CProperty"			,"_constraint_language"			,"SD20_StateInvariant",new SIConstraintLanguagePropertyPerformer());
			addPerformer("CProperty"			,"_constraint_text"			,"SD20_StateInvariant",new SIConstraintTextPropertyPerformer());
			addPerformer("Create","Constraint","SD20_StateInvariant", new CreateInternalConstraintPerformer());
			addPerformer("ReferenceProperty"			,"$imported"			,"SD20_StateInvariant",new InteractionContentShortcutPropertyPerformer());

			//SD20_InteractionUse
			addPerformer("PasteElement"			,"SD20_InteractionUse",new FramePastePerformer());
			// Interaction-use PostCreate has only an element-kind key, whereas the
			// combined-fragment PostCreate registrations also name a second kind.
			addPerformer("PostCreate"			,"SD20_InteractionUse",new FramePostCreatePerformer());
			addPerformer("Delete"			,"SD20_InteractionUse",new FrameDeletePerformer());
			// interactionName is the only property performer registered for interaction uses.
			addPerformer("CProperty"			,"interactionName"			,"SD20_InteractionUse",new InteractionOccurenceInteractionPropertyPerformer());

			//SD20_Message
			addPerformer("CreateReference"			,"SD20_Message",new DynamicLinkReferenceCreatePerformer());

			//SD20_return
			addPerformer("CreateReference"			,"SD20_return",new DynamicLinkReferenceCreatePerformer());
		}
		/// <summary>
		/// Every updater here is keyed to SequenceDiagram20. There is one reference-collection
		/// updater for the diagram itself and four node reference updaters, each keyed by element
		/// kind and then diagram kind.
		/// </summary>
		private void registerUpdaters()
		{
			// SequenceDiagram20
			addReferenceCollectionUpdater("SequenceDiagram20",new InteractionRCUpdater());			
			addNodeReferenceUpdater("SD20_Interaction",	"SequenceDiagram20",new InteractionReferenceUpdater());
			// Three element kinds share the InteractionContentReferenceUpdater class, each with a
			// new instance, while SD20_Interaction has its own updater.
			addNodeReferenceUpdater("SD20_InteractionConstraint",	"SequenceDiagram20",new InteractionContentReferenceUpdater());
			addNodeReferenceUpdater("SD20_StateInvariant","SequenceDiagram20",new InteractionContentReferenceUpdater());
			addNodeReferenceUpdater("SD20_ActionExecutionSpecification","SequenceDiagram20",new InteractionContentReferenceUpdater());
		}
	}
}
