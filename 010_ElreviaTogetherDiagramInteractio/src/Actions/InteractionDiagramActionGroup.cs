/*
 * Identifiers of the interaction diagram's action groups. CHOOSE_OPERATION and
 * CHOOSE_OPERATION_DYNAMIC carry exactly the strings of the action ids with the same names. The
 * three OBJECT_ groups use the $diagram.class. prefix instead of $diagram.interaction.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramActionGroup
	{
		public const string CHANGE_VIEW_TYPE = "$diagram.interaction.change_view_type";
		public const string CHOOSE_OPERATION = "$diagram.interaction.choose_operation";
		public const string CHOOSE_OPERATION_DYNAMIC = "$diagram.interaction.choose_operation_dynamic";
		public const string CHOOSE_OPERATION_MAIN = "$diagram.interaction.choose_operation_main";
		public const string BRANCHING_MAIN = "$diagram.interaction.branching_main";
		public const string CHOOSE_BRANCHING_ANCHOR = "$diagram.interaction.choose_branching_anchor";
		public const string OBJECT_CHOOSE_CLASS = "$diagram.class.object_choose_class";
		public const string OBJECT_CHOOSE_CLASS_DYNAMIC = "$diagram.class.object_choose_class_dynamic";
		public const string OBJECT_CLASS_RELATED = "$diagram.class.object_class_related";
	}
}
