using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.DesignPatterns.Model.Shapes
{
	/// <summary>
	/// Where a pattern link's satellite label sits, as a position prescription of the link's labels.
	/// </summary>
	internal static class SatelliteConnectionSlot
	{
		public const int MIDDLE_START = LinkLabelPosition.CT_POSITION;
		public const int END = LinkLabelPosition.ET_POSITION;
	}
}
