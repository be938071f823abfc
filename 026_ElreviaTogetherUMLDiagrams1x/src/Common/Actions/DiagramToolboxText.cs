/*
 * Gives toolbox text keys, each 'tb_text_' followed by the lowercase constant name, for notes,
 * images, objects and four kinds of link.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public struct DiagramToolboxText
	{
		/// <summary>
		/// Each entry has a counterpart of the same name in DiagramMenuItemText whose key differs
		/// only in its prefix.
		/// </summary>
		public const string CREATE_NOTE = "tb_text_create_note";
		public const string CREATE_NOTE_LINK = "tb_text_create_note_link";
		public const string CREATE_IMAGE_NODE = "tb_text_create_image_node";
		public const string CREATE_IMAGE_LINK = "tb_text_create_image_link";
		public const string CREATE_OBJECT = "tb_text_create_object";
		public const string CREATE_GENERALIZATION_LINK = "tb_text_create_generalization_link";
		public const string CREATE_ASSOCIATION_LINK = "tb_text_create_association_link";
		public const string CREATE_DEPENDENCY_LINK = "tb_text_create_dependency_link";
		public const string CREATE_AGGREGATES_LINK = "tb_text_create_aggregates_link";
	}
}
