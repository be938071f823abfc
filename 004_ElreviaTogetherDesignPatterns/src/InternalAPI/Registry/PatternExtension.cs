/*
 * Templets and template descriptions both use the xml extension, while template data uses txt.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    internal struct PatternExtension
    {
        internal const string TEMPLET = "xml";

        internal const string TEMPLATE_DESCRIPTION = "xml";
        internal const string TEMPLATE_DATA = "txt";
    }
}
