/*
 * Image names for menu items. Object, actor and statement block reuse the small toolbox image
 * names, while interface and struct use t_ names with no size suffix.
 */
namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal struct InteractionDiagramMenuItemImages
	{
		public const string CREATE_OBJECT = "tb_object16";
		public const string CREATE_OBJECT_ACTOR = "tb_actor16";
		public const string CREATE_STATEMENT_BLOCK = "tb_statement_block16";
		public const string CREATE_CLASS = "tb_class16";
		public const string CREATE_INTERFACE = "t_interface";
		public const string CREATE_STRUCT = "t_structure";
		public const string CREATE_MODULE = "tb_module16";
	}
}
