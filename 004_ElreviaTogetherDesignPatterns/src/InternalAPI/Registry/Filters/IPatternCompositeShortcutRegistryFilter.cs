namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
	/// <summary>
	/// A shortcut filter that also puts the registry items of shortcuts through a registry filter.
	/// </summary>
	internal interface IPatternCompositeShortcutRegistryFilter : IPatternShortcutRegistryFilter
	{
		PatternRegistryFilter RegistryFilter { get; }
		ShortcutRegistryFilter ShortcutFilter { get; }
	}
}
