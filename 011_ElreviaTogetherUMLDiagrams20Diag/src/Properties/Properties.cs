/*
 * Lists the identifiers of interaction-diagram properties, their editors and their categories,
 * plus the display values for message sorts, state-invariant kinds and combined-fragment
 * operators. Property identifiers follow $property.interaction20.<element>.<property>, editors
 * follow $interaction20.editor.<element>.<property>, and categories follow
 * $category.interaction20.<name>. Display values are dotted strings such as
 * Message.Sort.SynchCall. Most structs here have a storage counterpart in the Persistence
 * namespace with the same name minus the IDs suffix, and the two sets line up by member name
 * rather than by value. Editor and display-value structs are internal, while property and category
 * identifiers are public.
 */
using System;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties 
{
  #region Interaction Injector

  /// <summary>
  /// These share member names with InteractionProperties, where the storage keys are bare words;
  /// for example, CONTEXT is stored under context.
  /// </summary>
  public struct InteractionPropertiesIDs
  {
    public const String CONTEXT         = "$property.interaction20.interaction.context";
    public const String SPECIFICATION   = "$property.interaction20.interaction.specification";
    public const String PARAMETERS      = "$property.interaction20.interaction.parameters";
    public const String RETURN_VALUE    = "$property.interaction20.interaction.returnValue";
  }

  /// <summary>
  /// Editor identifiers are internal to this assembly. Each one names an element and the property
  /// it edits; for example, the lifeline.represents editor handles REPRESENTS.
  /// </summary>
  internal struct InteractionPropertyEditors
  { 
		public const String STATE_INVARIANT_KIND_EDITOR 					= "$interaction20.editor.stateInvariant.kind";
		public const String STATE_INVARIANT_STATES_REGIONS_EDITOR			= "$interaction20.editor.stateInvariant.statesRegions";
  	public const String MESSAGE_SORT_EDITOR                             = "$interaction20.editor.message.sort";
  	public const String INVOCATION_SIGNATURE_EDITOR                     = "$interaction20.editor.invocation.signature";
    public const String INTERACTION_OCCURENCE_INTERACTION_EDITOR        = "$interaction20.editor.interactionOccurence.interaction";
    public const String LIFELINE_DECOMPOSITION_EDITOR                   = "$interaction20.editor.lifeline.decomposition";
    public const String LIFELINE_REPRESENTS_EDITOR                      = "$interaction20.editor.lifeline.represents";
    public const String LIFELINE_TYPE_EDITOR                            = "$interaction20.editor.lifeline.type";
    public const String COMBINED_FRAGMENT_OPERATORS_EDITOR              = "$interaction20.editor.combinedFragment.operators";
    public const String INTERACTION_CONTEXT_EDITOR                      = "$interaction20.editor.interaction.context";
    public const String INTERACTION_SPECIFICATION_EDITOR                = "$interaction20.editor.interaction.specification";
  }

  /// <summary>
  /// Categories use the $category prefix instead of $property.
  /// </summary>
  public struct InteractionCategoriesIDs
  {
    public const String OCL_INVARIANT           = "$category.interaction20.OCLinvariant";
    public const String INTERACTION_CONSTRAINT  = "$category.interaction20.interactionConstraint";
  }

  public struct InteractionConstraintPropertiesIDs
  {
    public const String TEXT      = "$property.interaction20.interactionConstraint.text";
    public const String LANGUAGE  = "$property.interaction20.interactionConstraint.language";
  }

  public struct InteractionOperandPropertiesIDs
  {
    public const String CONSTRAINT_TEXT     = "$property.interaction20.interactionOperand.constraintText";
    public const String CONSTRAINT_LANGUAGE = "$property.interaction20.interactionOperand.constraintLanguage";
  }

  /// <summary>
  /// The last path segment does not always equal the storage key in LifelineProperties. For
  /// example, it is decomposition here but decomposingInteraction there, so the two sets match only
  /// by member name.
  /// </summary>
  public struct LifelinePropertiesIDs
  {
    public const String CONNECTABLE_ELEMENT_NAME  = "$property.interaction20.lifeline.connectableElementName";
    public const String SELECTOR                  = "$property.interaction20.lifeline.selector";
    public const String DECOMPOSITION             = "$property.interaction20.lifeline.decomposition";
    public const String REPRESENTS                = "$property.interaction20.lifeline.represents";
    public const String CONNECTABLE_ELEMENT_TYPE  = "$property.interaction20.lifeline.connectableElementType";
	}

  /// <summary>
  /// This identifier uses aes as its element segment and has no counterpart struct among the
  /// Persistence keys.
  /// </summary>
  public struct ActionExecutionSpecificationPropertiesIDs
  {
    public const String ACTION = "$property.interaction20.aes.action";
  }

  /// <summary>
  /// RETURN_LINK ends in showReturnLink here and in the invocation identifiers, but ends in
  /// returnLink in the message identifiers.
  /// </summary>
  public struct ExecutionPropertiesIDs
	{
		public const String RETURN_LINK 			= "$property.interaction20.execution.showReturnLink";
		public const String HIDE_FOUND_MESSAGE 		= "$property.interaction20.execution.hideFoundMessage";
	}

  /// <summary>
  /// SHOW_SEND_EXECUTION and SHOW_RECEIVE_EXECUTION have no entry in MessageProperties.
  /// RETURN_VALUE ends in retValue, not returnValue.
  /// </summary>
  public struct MessagePropertiesIDs
  {
    public const String SEQUENCE_NUMBER         = "$property.interaction20.message.sequenceNumber";
    public const String ARGUMENTS               = "$property.interaction20.message.arguments";
    public const String ATTRIBUTE               = "$property.interaction20.message.attribute";
    public const String RETURN_LINK             = "$property.interaction20.message.returnLink";
    public const String RETURN_VALUE            = "$property.interaction20.message.retValue";
    public const String SORT                    = "$property.interaction20.message.sort";
    public const String SIGNATURE               = "$property.interaction20.message.signature";
    public const String SHOW_SEND_EXECUTION 	  = "$property.interaction20.message.showSendExecution";
    public const String SHOW_RECEIVE_EXECUTION	= "$property.interaction20.message.showReceiveExecution";
    public const String COMMENTARY              = "$property.interaction20.message.commentary";
    public const String STEREOTYPE              = "$property.interaction20.message.stereotype";
    public const String VISIBILITY              = "$property.interaction20.message.visibility";
    public const String DESCRIPTION             = "$property.interaction20.message.description";
  }

  /// <summary>
  /// Member names match MessageSort, but the strings differ; for example, SYNCH_CALL is
  /// Message.Sort.SynchCall here and synchCall there.
  /// </summary>
  internal struct MessageSortValues
  {
	public const String ASYNCH_SIGNAL		= "Message.Sort.AsynchSignal";
	public const String ASYNCH_CALL			= "Message.Sort.AsynchCall";
	public const String SYNCH_CALL			= "Message.Sort.SynchCall";
  }

  public struct SequenceDiagramPropertiesIDs
  {
    public const String INTERACTION = "$property.interaction20.sequenceDiagram.interaction";
  }

  public struct CombinedFragmentPropertiesIDs
  {
    public const String OPERATORS = "$property.interaction20.combinedFragment.operators";
  }

  /// <summary>
  /// Each of the twelve operators is Operator.Type. followed by its member name.
  /// OperatorHolderPersistenceType uses the same members with lower-case words, so Loop is
  /// Operator.Type.Loop here and loop there.
  /// </summary>
  internal struct OperatorHolderTypes
  {
    public const String Seq       = "Operator.Type.Seq";
    public const String Alt       = "Operator.Type.Alt";
    public const String Opt       = "Operator.Type.Opt";
    public const String Break     = "Operator.Type.Break";
    public const String Par       = "Operator.Type.Par";
    public const String Strict    = "Operator.Type.Strict";
    public const String Loop      = "Operator.Type.Loop";
    public const String Neg       = "Operator.Type.Neg";
    public const String Assert    = "Operator.Type.Assert";
    public const String Ignore    = "Operator.Type.Ignore";
    public const String Consider  = "Operator.Type.Consider";
    public const String Critical  = "Operator.Type.Critical";
  }

  /// <summary>
  /// Every identifier here ends with the same word as its storage key, such as attributeName or
  /// returnValue.
  /// </summary>
  public struct InteractionOccurencePropertiesIDs
  {
    public const String ATTRIBUTE_NAME = "$property.interaction20.interactionOccurence.attributeName";
    public const String INTERACTION_NAME = "$property.interaction20.interactionOccurence.interactionName";
    public const String ARGUMENTS = "$property.interaction20.interactionOccurence.arguments";
    public const String RETURN_VALUE = "$property.interaction20.interactionOccurence.returnValue";
  }

  /// <summary>
  /// There are only six invocation identifiers, far fewer than the keys in InvocationProperties.
  /// </summary>
  public struct InvocationPropertiesIDs
  {
    public const String RETURN_LINK 			= "$property.interaction20.invocation.showReturnLink";
    public const String SIGNATURE 				= "$property.interaction20.invocation.signature";
    public const String ATTRIBUTE				= "$property.interaction20.invocation.attribute";
    public const String ARGUMENTS			    = "$property.interaction20.invocation.arguments";
  	public const String SORT 					= "$property.interaction20.invocation.sort";
  	public const String RETURN_VALUE 			= "$property.interaction20.invocation.retValue";
  }

  public struct StateInvariantPropertiesIDs
  {
    public const String INVARIANT_KIND        = "$property.interaction20.stateInvariant.invariantKind";
    public const String STATES_REGIONS        = "$property.interaction20.stateInvariant.statesRegions";
    public const String CONSTRAINT_TEXT       = "$property.interaction20.stateInvariant.constraintText";
    public const String CONSTRAINT_LANGUAGE   = "$property.interaction20.stateInvariant.constraintLanguage";
  }

  /// <summary>
  /// StateInvariantKind stores these two kinds as statesRegions and oclExpression.
  /// </summary>
  internal struct StateInvariantKindValues
  {
    public const String STATES_REGIONS     = "StateInvariant.Kind.StatesRegions";
    public const String OCL_EXPRESSION     = "StateInvariant.Kind.OclExpression";
  }

  /// <summary>
  /// These mirror the message identifiers under a return segment and keep the retValue spelling for
  /// RETURN_VALUE.
  /// </summary>
  public struct ReturnPropertiesIDs
  {
    public const String ARGUMENTS = "$property.interaction20.return.arguments";
    public const String ATTRIBUTE = "$property.interaction20.return.attribute";
    public const String RETURN_VALUE = "$property.interaction20.return.retValue";
    public const String SORT = "$property.interaction20.return.sort";
    public const String SIGNATURE = "$property.interaction20.return.signature";
    public const String COMMENTARY = "$property.interaction20.return.commentary";
    public const String STEREOTYPE = "$property.interaction20.return.stereotype";
    public const String VISIBILITY = "$property.interaction20.return.visibility";
    public const String DESCRIPTION = "$property.interaction20.return.description";
  }
  #endregion Interaction Injector
}
