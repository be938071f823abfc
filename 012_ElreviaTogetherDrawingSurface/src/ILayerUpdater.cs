/*
 * Declares a hook that puts paint operations for a collection of shapes into an ILayerSet.
 */
using System.Collections;

namespace Elrevia.Together.DrawingSurface
{
	public interface ILayerUpdater
	{
		void fillLayers(ILayerSet ls, IDrawingGraphics g, ICollection shapes);
	}
}
