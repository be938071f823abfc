/*
 * Holds seven visibility keys, each under "visibility.", covering public through private plus
 * friend and protected friend as separate keys.
 */
namespace Elrevia.Together.DiagramClass.Properties 
{
    public struct Visibility
    {
        public const string PUBLIC = "visibility.public";
        public const string PROTECTED_INTERNAL = "visibility.protected_internal";
        public const string PROTECTED = "visibility.protected";
        public const string INTERNAL = "visibility.internal";
        public const string PRIVATE = "visibility.private";
        public const string FRIEND = "visibility.friend";
        public const string PROTECTED_FRIEND = "visibility.protected_friend";
    }
}
