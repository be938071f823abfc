namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
	/// <summary>
	/// Names of the conditions a pattern registry filter checks.
	/// </summary>
	internal static class RegistryFilter
	{
		public const string CategoryCondition = "category";
		public const string DiagramCondition = "diagram";
		public const string GoalCondition = "goal";
		public const string LanguageCondition = "language";
		public const string ShapeTypeCondition = "shapetype";
		public const string DestinationShapeTypeCondition = "destinationshapetype";
	}
}
