namespace Elrevia.Together.DrawingSurface.Tools
{
	/// <summary>
	/// Change categories the tools pass to IShape.changed.
	/// </summary>
	public class ChangedEvents
	{
		/// <summary>
		/// Only the look changed (handles turned on or off); same bit as a style change.
		/// </summary>
		public const int AppearanceChanged = 4;
	}
}
