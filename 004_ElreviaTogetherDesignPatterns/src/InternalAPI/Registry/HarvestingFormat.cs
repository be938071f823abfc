/*
 * Holds the single tag name for the harvesting element.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    internal struct HarvestingFormat
    {
        internal const string TAGNAME = "harvesting";
    }
}
