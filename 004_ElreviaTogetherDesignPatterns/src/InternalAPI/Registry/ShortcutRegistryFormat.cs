/*
 * Names the shortcut registry file, its root element and version attribute, and the shortcut
 * element with its id, name, type, pattern id, visible and description attributes.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    internal struct ShortcutRegistryFormat
    {
        internal const string FILENAME = "ShortcutRegistry.xml";
        internal const string ROOT = "shortcuts";
        internal const string ATTR_VERSION = "version";

        internal const string SHORTCUT_NODE = "shortcut";
        internal const string ATTR_ID = "id";
        internal const string ATTR_NAME = "name";
        internal const string ATTR_TYPE = "type";
        internal const string ATTR_UPID = "upid";
        internal const string ATTR_VISIBLE = "visible";
        internal const string ATTR_DESCRIPTION = "description";
    }
}
