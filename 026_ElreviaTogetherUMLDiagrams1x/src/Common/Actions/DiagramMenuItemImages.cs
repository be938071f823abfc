/*
 * Gives image names for four shared creation actions; the struct is internal, so only this
 * assembly can use it.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	internal struct DiagramMenuItemImages
	{
		public const string CREATE_NOTE = "tb_note16";
		public const string CREATE_IMAGE_NODE = "tb_image16-2";
		public const string CREATE_IMAGE_POINT = "tb_imagepoint16";
		public const string CREATE_OBJECT = "tb_object16";
	}
}
