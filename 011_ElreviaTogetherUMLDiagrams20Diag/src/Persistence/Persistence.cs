/*
 * Lists the keys under which interaction elements store their properties, grouped by element kind,
 * together with the stored spellings of message sorts, state-invariant kinds and combined-fragment
 * operators. These values are bare storage names, unlike the $property.interaction20 identifiers
 * in the Properties namespace. Several kinds reuse one key. RETURN_LINK is
 * sd20_reply_message_exists for executions, messages and invocations alike, and both diagram kinds
 * store their interaction under _interaction. Changing a value changes the key that is looked up,
 * so data stored under the old key no longer matches.
 */
using System;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Persistence 
{
	/// <summary>
	/// RETURN_VALUE here is the same string, returnValue, as the message, occurrence, invocation
	/// and return keys of that name.
	/// </summary>
	public struct InteractionProperties
	{
		public const String CONTEXT			= "context";
		public const String SPECIFICATION	= "specification";
		public const String PARAMETERS		= "parameters";
		public const String RETURN_VALUE	= "returnValue";
  }

  public struct InteractionConstraintProperties
  {
    public const String TEXT     = "_text";
    public const String LANGUAGE = "_language";
  }

  public struct InteractionOperandProperties
  {
    public const String CONSTRAINT_TEXT     = "_constraint_text";
    public const String CONSTRAINT_LANGUAGE = "_constraint_language";
  }

  /// <summary>
  /// Lifeline keys use mixed prefixes: two start with an underscore, one with SD20_, and two have
  /// none. Each must be copied exactly rather than derived from its member name.
  /// </summary>
  public struct LifelineProperties
	{
    public const String CONNECTABLE_ELEMENT_NAME  = "connectableElementName";
    public const String SELECTOR                  = "SD20_selector";
    public const String DECOMPOSITION             = "decomposingInteraction";
    public const String REPRESENTS                = "_represents";
    public const String CONNECTABLE_ELEMENT_TYPE  = "_connectableElementType";
	}

  public struct ExecutionProperties
	{
		public const String RETURN_LINK = "sd20_reply_message_exists";
		public const String HIDE_FOUND_MESSAGE = "hideFoundMessageImpl";
	}

  /// <summary>
  /// Call-side text keys such as stereotype, commentary, visibility and description use the call_
  /// prefix, matching the same entries in InvocationProperties.
  /// </summary>
  public struct MessageProperties
  {
    public const String SEQUENCE_NUMBER = "call_cachedSequenceNumber";
    public const String ARGUMENTS       = "_messageArguments";
    public const String ATTRIBUTE       = "attribute";
    public const String RETURN_LINK     = "sd20_reply_message_exists";
    public const String RETURN_VALUE    = "returnValue";
    public const String SORT            = "messageSort";
    public const String SIGNATURE       = "signalOrOperationName";
    public const String STEREOTYPE      = "call_stereotype";
    public const String COMMENTARY      = "call_commentary";
    public const String VISIBILITY      = "call_visibility";
    public const String DESCRIPTION     = "call_$doc";
  }

  /// <summary>
  /// Stored spellings of the three message sorts. MessageSortValues uses the same member names with
  /// different strings, so each value has to be compared against its own set.
  /// </summary>
  public struct MessageSort
  {
    public const String ASYNCH_SIGNAL = "asynchSignal";
    public const String ASYNCH_CALL   = "asynchCall";
    public const String SYNCH_CALL    = "synchCall";
  }

	public struct SequenceDiagramProperties
	{
		public const String INTERACTION = "_interaction";
	}

	public struct CommunicationDiagramProperties
	{
    public const String INTERACTION = "_interaction";
  }

  /// <summary>
  /// STATES_REGIONS and CONSTRAINT_TEXT are separate keys, constraintText and _constraint_text,
  /// despite their similar names.
  /// </summary>
  public struct StateInvariantProperties
  {
    public const String INVARIANT_KIND    = "_invariant_kind";
    public const String STATES_REGIONS    = "constraintText";
    public const String CONSTRAINT_TEXT   = "_constraint_text";
    public const String CONSTRAINT_LANGUAGE = "_constraint_language";
  }

  public struct StateInvariantKind
  {
    public const String STATES_REGIONS  = "statesRegions";
    public const String OCL_EXPRESSION  = "oclExpression";
  }

  public struct CombinedFragmentProperties
  {
    public const String OPERATORS = "_operators";
  }

  public struct OperatorHolderProperties
  {
    public const String OPERATOR = "operator";
    public const String ARGUMENTS = "arguments";
  }

  /// <summary>
  /// The lower-case operator keywords, one for each of the twelve operators that
  /// OperatorHolderTypes also lists.
  /// </summary>
  public struct OperatorHolderPersistenceType
  {
    public const String Seq       = "seq";
    public const String Alt       = "alt";
    public const String Opt       = "opt";
    public const String Break     = "break";
    public const String Par       = "par";
    public const String Strict    = "strict";
    public const String Loop      = "loop";
    public const String Neg       = "neg";
    public const String Assert    = "assert";
    public const String Ignore    = "ignore";
    public const String Consider  = "consider";
    public const String Critical  = "critical";
  }

  public struct InteractionOccurenceProperties
  {
    public const String ATTRIBUTE_NAME      = "attributeName";
    public const String INTERACTION_NAME    = "interactionName";
    public const String ARGUMENTS           = "arguments";
    public const String RETURN_VALUE        = "returnValue";
  }

  /// <summary>
  /// SHORTCUT is the only value in this file that begins with a dollar sign.
  /// </summary>
  public struct InteractionRefProperties
  {
    public const String SHORTCUT = "$shortcutReference";
  }

  public struct MessageArgumentProperties
  {
    public const String STRING_VALUE = "stringValue";	
  }

  /// <summary>
  /// Invocation keys cover a call and its reply together: call_ entries for the call side, reply_
  /// entries for the return side, and a receive-execution entry. SEQUENCE_NUMBER matches the
  /// message key.
  /// </summary>
  public struct InvocationProperties
  {
    public const String RECEIVE_EXECUTION_UIN 	= "receiveExecutionSpecificationPuin";
    public const String RETURN_LINK                 = "sd20_reply_message_exists";
    public const String RETURN_VALUE                 = "returnValue";
    public const String SEQUENCE_NUMBER 		    = "call_cachedSequenceNumber";
    public const String LITERAL_SEQUENCE_NUMBER     = "call_literalSequenceNumberComponent";
    public const String ATTRIBUTE                   = "attribute";
    public const String CALL_STEREOTYPE             = "call_stereotype";
    public const String CALL_COMMENTARY             = "call_commentary";
    public const String CALL_VISIBILITY             = "call_visibility";
    public const String SIGNATURE                   = "signalOrOperationName";
    public const String SORT                    	= "messageSort";
    public const String RETURN_COMMENTARY 	        = "reply_commentary";
    public const String RETURN_STEREOTYPE 			= "reply_stereotype";
    public const String RETURN_VISIBILITY 			= "reply_visibility";
    public const String ARGUMENTS = "_messageArguments";
    public const String CALL_DESCRIPTION = "call_$doc";
    public const String RETURN_DESCRIPTION 			= "reply_$doc";
  }

  /// <summary>
  /// Arguments, attribute, return value, sort and signature use the same strings as
  /// MessageProperties. Stereotype, commentary, visibility and description use reply_ where
  /// messages use call_.
  /// </summary>
  public struct ReturnProperties
  {
    public const String ARGUMENTS = "_messageArguments";
    public const String ATTRIBUTE = "attribute";
    public const String RETURN_VALUE = "returnValue";
    public const String SORT = "messageSort";
    public const String SIGNATURE = "signalOrOperationName";
    public const String STEREOTYPE = "reply_stereotype";
    public const String COMMENTARY = "reply_commentary";
    public const String VISIBILITY = "reply_visibility";
    public const String DESCRIPTION = "reply_$doc";
  }
}
