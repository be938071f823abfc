/*
 * Holds the tag and attribute names for a pattern header: the header tag itself, one name for each
 * header field, and the attribute that carries a value.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	internal struct PatternHeaderFormat
	{
        internal const string TAGNAME = "patternheader";

        /// <summary>
        /// These names and values match PatternGeneralProperty, except that the header has no path
        /// entry and no type entry.
        /// </summary>
        internal const string UPID        = "upid";
        internal const string PARENT_UPUD = "parent-upid";
        internal const string NAME        = "name";
        internal const string DESCRIPTION = "description";
        internal const string GOAL        = "goal";
        internal const string CATEGORY    = "category";
        internal const string LANGUAGE    = "language";
        internal const string DEFAULT     = "default";
        internal const string ENABLED     = "enabled";
        internal const string DIAGRAMS    = "diagrams";
        internal const string CONTAINERS  = "containerMetaclasses";
        internal const string CREATED     = "createdMetaclasses";

		internal const string PATTERN_ATTRVALUE = "value";
	}
}
