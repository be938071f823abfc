namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
	/// <summary>
	/// Names the conditions a pattern registry filter can test, one string for each registry item
	/// property, such as goal, type, category, language, diagram and shape types.
	/// </summary>
	static class PatternRegistryFilterCondition
	{
        public const string GOAL           = "goal";
        public const string TYPE           = "type";
        public const string CATEGORY       = "category";
        public const string LANGUAGE       = "language";
        public const string LANGUAGESPECIFIC = "languagespecific";
        public const string DEFAULT        = "default";
        public const string ENABLED        = "enabled";
        public const string DIAGRAM        = "diagram";
        public const string SHAPETYPE      = "shapetype";
        /// <summary>
        /// Here the constant names and values differ: CREATED holds createdshapetype and
        /// DESTINATION holds destinationshapetype.
        /// </summary>
        public const string CREATED        = "createdshapetype";
        public const string DESTINATION    = "destinationshapetype";
        public const string CONNECT        = "connect";
	}
}
