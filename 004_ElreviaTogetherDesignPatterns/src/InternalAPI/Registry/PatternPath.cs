/*
 * Folder names that hold templet files and template files.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    internal struct PatternPath
    {
        internal const string TEMPLET_FOLDER = "templets";

        internal const string TEMPLATE_FOLDER = "templates";
    }
}
