/*
 * Names the general properties of a pattern: id, parent id, name, description, path, goal, type,
 * category, language, default and enabled flags, diagrams, and metaclasses.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	internal struct PatternGeneralProperty
	{
        internal const string UPID = "upid";
        internal const string PARENT_UPUD = "parent-upid";
        internal const string NAME = "name";
        internal const string DESCRIPTION = "description";
        internal const string PATH = "path";
        internal const string GOAL = "goal";
        internal const string TYPE = "type";
        internal const string CATEGORY = "category";
        internal const string LANGUAGE = "language";
        internal const string DEFAULT = "default";
        internal const string ENABLED = "enabled";
        internal const string DIAGRAMS = "diagrams";
        /// <summary>
        /// CONTAINERS and CREATED hold camel-case values, unlike the lower-case values above them.
        /// </summary>
        internal const string CONTAINERS = "containerMetaclasses";
        internal const string CREATED = "createdMetaclasses";
	}
}
