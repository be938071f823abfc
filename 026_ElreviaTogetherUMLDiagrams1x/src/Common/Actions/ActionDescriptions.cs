/*
 * Holds string constants whose values are text keys, most sharing field names with create actions
 * in DiagramCreateAction. C# copies const values into each use at compile time, so a changed value
 * reaches a caller only when that caller is rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
  /// <summary>
  /// With no access modifier this top-level struct is internal, so only its own assembly can read
  /// these constants.
  /// </summary>
  struct ActionDescriptions 
  {
    public const string CREATE_NOTE = "action_description_text_create_note";
    /// <summary>
    /// Values use two prefixes, with and without text_ after action_description_, so a key cannot
    /// be rebuilt from the field name by one rule; copy the exact string when adding one.
    /// </summary>
    public const string CREATE_NOTE_LINK = "action_description_create_note_link";
    public const string CREATE_IMAGE_NODE = "action_description_text_create_image_node";
    public const string CREATE_IMAGE_LINK = "action_description_create_image_link";
    public const string CREATE_OBJECT = "action_description_text_create_object";
    public const string AGGREGATION = "action_description_text_aggregation";
    public const string COMPOSITION = "action_description_text_composition";
    public const string ASSOCIATION = "action_description_text_association";
    public const string LINK_TYPE = "action_description_text_link_type";
    public const string CREATE_GENERALIZATION_LINK = "action_description_create_generalization_link";
    public const string CREATE_ASSOCIATION_LINK = "action_description_create_association_link";
    public const string CREATE_DEPENDENCY_LINK = "action_description_create_dependency_link";
    public const string CREATE_AGGREGATES_LINK = "action_description_create_aggregates_link";
    public const string STRETCH_IMAGE_NODE = "action_description_stretch_image_node";
  }
}
