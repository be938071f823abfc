/*
 * Adds nothing to the fill path, so the figure has an empty outline. Clones are fresh instances
 * because the figure holds no state.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Figure
{
	/// <summary>
	/// TransparentFigure.
	/// </summary>
	public class TransparentFigure : AbstractFigure {

        #region FigureImp Members

        protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
		}

		protected override AbstractFigure cloneFigure() {
			return new TransparentFigure();
		}

        #endregion
    }
}
