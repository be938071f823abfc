/*
 * Defines the string keys for the create-union-field action: its identifier, plus the keys for its
 * action text and its description.
 */
namespace Elrevia.Together.LanguageSupport.Delphi.Actions
{
    public struct DelphiActionConstants
    {
        public const string CREATE_UNION_FIELD = "$create_union_field";
        internal const string CREATE_UNION_FIELD_ACTION_TEXT = "action_text_create_unionField";
        internal const string CREATE_UNION_FIELD_DESCRIPTION = "action_description_create_unionField";
    }
}
