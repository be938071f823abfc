/*
 * Names the three conditions a shortcut registry filter can test: visible, valid and subroot.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
    internal struct ShortcutRegistryFilterCondition
    {
        public const string VISIBLE = "visible";
        public const string VALID   = "valid";
        public const string SUBROOT = "subroot";
    }
}
