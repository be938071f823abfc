/*
 * Names the registry file, its root element, each pattern element and the attribute that holds a
 * value.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	internal struct PatternRegistryFormat
	{
        internal const string FILENAME = "PatternRegistry.xml";
		internal const string ROOT = "patterns";
        internal const string PATTERN_NODE = "pattern";

		internal const string PATTERN_ATTRVALUE = "value";
	}
}
