/*
 * Keys for interaction-specific element properties, matched as exact strings. Most values are
 * capitalized words joined by underscores, and the last four are lower case. COPYING_IN_PROGRESS
 * has the value Copying_Un_Progress, which any stored data must match as written.
 */
namespace Elrevia.Together.DiagramInteraction.Util
{
	public struct InteractionSpecificProperties
	{
		public const string PREDECESSOR_ID = "Predecessor_Id";
		public const string CHAIN_SEQUENCE = "Chain_Sequence";
		public const string DELETE_CATEGORY = "DeleteCategory";
		public const string COPYING_IN_PROGRESS = "Copying_Un_Progress";
		public const string BRANCHED_ACTIVATIONS = "Branched_Activations";
		public const string ANCHOR_ACTIVATION = "Anchor_Activation";
		public const string AFFECTED_BY_INSERTED_MESSAGE = "Affected_By_Inserted_Message";
		public const string SOURCE_ORDER = "Source_Order";
		public const string DESTINATION_ORDER = "Destination_Order";
		public const string REF_CHAIN_NUMBER = "Ref_Chain_Number";
		public const string ACTUAL_DIAGRAM_ID = "Actual_Diagram_Id";
		public const string MESSAGE_WAS_DELETED = "message_was_deleted";
		public const string DONT_PARSE_VALUE = "dont_parse_value";
		public const string STANDARD_PASTE = "standard_paste";
		public const string NEW_INTERACTION_CONTAINER = "new_interaction_container";
	}
}
