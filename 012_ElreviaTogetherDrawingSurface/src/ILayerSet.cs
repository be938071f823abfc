namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface to add background or foreground paint operations to
	/// </summary>
	public interface ILayerSet
	{
		/// <summary>
		/// Adds a paint operation to a layer; the valid range lies between the min and max levels.
		/// </summary>
		void put(Paint p, int layerNumber);

		int getMinLevel();

		int getMaxLevel();
	}
}
