/*
 * Holds string constants naming images for nine create actions whose field names also appear in
 * DiagramCreateAction.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions 
{

  public struct DiagramActionSmallImages 
  {
    public const string CREATE_NOTE = "tb_note16";
    public const string CREATE_NOTE_LINK = "tb_note_link16";
    /// <summary>
    /// Unlike the others, this value ends in 16-2 rather than 16, so names cannot be built by
    /// adding one fixed suffix.
    /// </summary>
    public const string CREATE_IMAGE_NODE = "tb_image16-2";
    public const string CREATE_IMAGE_LINK = "tb_image_link16";
    public const string CREATE_OBJECT = "tb_object16";
    public const string CREATE_GENERALIZATION_LINK = "tb_generalization_link16";
    public const string CREATE_ASSOCIATION_LINK = "tb_association_link16";
    public const string CREATE_DEPENDENCY_LINK = "tb_dependency_link16";
    public const string CREATE_AGGREGATES_LINK = "tb_aggregates_link16";
  }
}
