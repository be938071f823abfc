/*
 * Holds the stored visibility values for Delphi members. DelphiVisibilityEditor offers the first
 * six, from PUBLIC through PRIVATE, in its combo list. FRIEND and PROTECTED_FRIEND are not part of
 * that editor's choices.
 */
namespace Elrevia.Together.LanguageSupport.Delphi.Properties
{
    struct DelphiVisibility
    {
        public const string PUBLIC = "visibility.public";

        public const string PUBLISHED = "visibility.published";

        public const string PROTECTED_INTERNAL = "visibility.protected_internal";

        public const string PROTECTED = "visibility.protected";
        
        public const string INTERNAL = "visibility.internal";

        public const string PRIVATE = "visibility.private";
        public const string FRIEND = "visibility.friend";
        public const string PROTECTED_FRIEND = "visibility.protected_friend";
    }
}
