namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    /// <summary>
    /// Class containing strings which are used mainly
    /// throughout the copy and paste in this component and its grammar.
    /// </summary>
    public struct InteractionConstants
    {
        /// <summary>
        /// Each constant here is a key into the option table passed through copy, paste, move and
        /// delete, so the string value, not the field name, is what matches; renaming a value
        /// silently breaks any code that still looks up the old text.
        /// </summary>
        public const System.String ORIGINAL_PARENT = "original_parent";
        /// <summary>
        /// Keys are compared as exact strings, so two constants must never share a value or one
        /// option would overwrite the other in the same table.
        /// </summary>
        public const System.String INCOMING_MOUNTING_LINKS = "incoming_mounting_links";
        /// <summary>
        /// Being const, these values are compiled into every caller; changing one requires
        /// rebuilding all assemblies that use it.
        /// </summary>
        public const System.String SEND_INVOCATION_UIN = "send_invocation_uin";
        public const System.String FRAME_TO_BE_LINKED = "frame_to_be_linked";
        /// <summary>
        /// The key text matches the field name, so lookups by either spelling agree; keep that
        /// correspondence when adding new keys.
        /// </summary>
        public const System.String CALL_POST_CREATE_PERFORMER = "call_post_create_performer";
        /// <summary>
        /// The four message anchor keys come in before/after pairs for source and destination, so a
        /// message end can be placed relative to its neighbours on each lifeline.
        /// </summary>
        public const System.String MESSAGE_SOURCE_BEFORE_ANCHOR = "message_source_before_anchor";
        public const System.String MESSAGE_SOURCE_AFTER_ANCHOR = "message_source_after_anchor";
        public const System.String MESSAGE_DESTINATION_BEFORE_ANCHOR = "message_destination_before_anchor";
        public const System.String MESSAGE_DESTINATION_AFTER_ANCHOR = "message_destination_after_anchor";
        /// <summary>
        /// The mounting region keys follow the same before/after pattern as the message anchor keys
        /// above and should be kept in step with them.
        /// </summary>
        public const System.String MOUNTING_REGION_BEFORE_ANCHOR = "mounting_region_before_anchor";
        public const System.String MOUNTING_REGION_AFTER_ANCHOR = "mounting_region_after_anchor";
        /// <summary>
        /// Parameter including the combined fragment about to be created.
        /// </summary>
        public const System.String CREATE_INTERACTION = "create_interaction";
        /// <summary>
        /// Parameter including a reference to an interaction to be linked
        /// with.
        /// </summary>
        public const System.String INTERACTION_TO_LINK = "interaction_to_link";
        /// <summary>
        /// Parameter specifying if the sequence number of an
        /// invocation should be parsed or not when pasting.
        /// </summary>
        public const System.String DO_NOT_PARSE_SEQUENCE_NUMBER =
            "do_not_parse_sequence_number";

        /// <summary>
        /// Parameter specifying if the original value of the sort
        /// of the invocation being copied should be copied in the paste or not.
        /// </summary>
        public const System.String DO_NOT_COPY_ON_SORT_SETTING =
            "do_not_copy_on_sort_setting";
        /// <summary>
        /// Parameter including an InvocationReplica that is about to be
        /// added.
        /// </summary>
        public const System.String COPIED_INVOCATIONS = "copied_invocation";
        /// <summary>
        /// A boolean parameter indicating if the default action should
        /// be performed or because it is customized the standard paste
        /// has to be performed.
        /// This is related to the special dialogs which
        /// restrict the type of allowed paste operations.
        /// </summary>
        public const System.String STANDARD_PASTE = "standard_paste";

        /// <summary>
        /// A boolean parameter specifying if the paste process has started
        /// or is still not used.
        /// </summary>
        public const System.String PASTE_STARTED = "paste_started";
        /// <summary>
        /// A parameter containing the send invocation for a found or a lost
        /// message.
        /// </summary>
        public const System.String NEW_SEND_INVOCATION = "new_send_invocation";
        /// <summary>
        /// A parameter containing the FoundInvocationAnchorProcessor
        /// for a found or a lost message.
        /// </summary>
        public const System.String ANCHOR_PROCESSOR = "anchor_processor";

        /// <summary>
        /// A parameter specifying that the move operation should be actually performed
        /// as a copy-and-delete.
        /// </summary>
        public const System.String MOVE_BY_COPY = "move_by_copy";

        /// <summary>
        /// A Boolean flag indicating whether to copy the receive execution
        /// during the paste process.
        /// </summary>
        public const System.String DONT_COPY_RECEIVE_EXECUTION =
            "dont_copy_receive_execution";

        /// <summary>
        /// A parameter specifying an array list containing the invocations
        /// to be deleted after the move operation completes.
        /// </summary>
        public const System.String ELEMENTS_TO_DELETE_AFTER_MOVE =
            "elements_to_delete_after_move";

        /// <summary>
        /// A parameter containing a flag specifying if a found invocation
        /// should be created.
        /// </summary>
        public const System.String CREATE_FOUND_INVOCATION =
            "create_found_invocation";

        /// <summary>
        /// A parameter containing the new value of the sort for a specific
        /// invocation.
        /// </summary>
        public const System.String NEW_SORT_VALUE = "new_sort_value";

        /// <summary>
        /// A parameter including the references table which results from copying
        /// some sort of elements, such as combined fragments, shape replicas, etc.
        /// </summary>
        public const System.String COPIED_REFERENCES_TABLE =
            "copied_references_table";
    }
}
