/*
 * Holds the comma that separates items in a chained value.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    internal struct PatternFormatSymbol
    {
        internal const char CHAIN_DELIMITER = ',';
    }
}
