/*
 * Identifiers of the interaction diagram's menu actions, each prefixed $diagram.interaction. Pairs
 * such as CHOOSE_OPERATION and CHOOSE_OPERATION_DYNAMIC, or ADD_DESIGN_OPERATION and
 * ADD_OPERATION, are separate ids for related commands.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramAction
	{
		public const string SHOW_AS_SEQUENCE = "$diagram.interaction.show_as_sequence";
		public const string SHOW_AS_COLLABORATION = "$diagram.interaction.show_as_collaboration";
		public const string CHOOSE_CLASS_DYNAMIC = "$diagram.interaction.choose_class_dynamic";
		public const string CHOOSE_CLASS = "$diagram.interaction.choose_class";
		public const string GOTO_CLASS = "$diagram.interaction.go_to_class";
		/// <summary>
		/// This value and CHOOSE_OPERATION are exactly the strings of the two operation group ids
		/// in InteractionDiagramActionGroup.
		/// </summary>
		public const string CHOOSE_OPERATION_DYNAMIC = "$diagram.interaction.choose_operation_dynamic";
		public const string CHOOSE_OPERATION = "$diagram.interaction.choose_operation";
		public const string UNLINK_OPERATION = "$diagram.interaction.unlink_operation";
		public const string ADD_DESIGN_OPERATION = "$diagram.interaction.add_design_operation";
		public const string ADD_OPERATION = "$diagram.interaction.add_operation";
		public const string ADD_DESIGN_CONSTRUCTOR = "$diagram.interaction.add_design_constructor";
		public const string ADD_CONSTRUCTOR = "$diagram.interaction.add_constructor";
		public const string ADD_DESTRUCTOR = "$diagram.interaction.add_destructor";

		public const string BRANCH_WITH_PREV = "$diagram.interaction.branch_with_prev";
		public const string BRANCH_WITH_NONE = "$diagram.interaction.branch_with_none";
		/// <summary>
		/// Ids are matched as exact strings, and this one reads edit_contidion, so code looking it
		/// up must use that spelling.
		/// </summary>
		public const string EDIT_CONDITION = "$diagram.interaction.edit_contidion";

		public const string GO_TO_OPERATION = "$diagram.interaction.go_to_operation";
		public const string SELECT_OPERATION = "$diagram.interaction.select_operation";
	}
}
