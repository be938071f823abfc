/*
 * Diagram style from StyleFactory.createDiagramStyle, using DefaultStyle's full table unchanged.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
	public class DefaultDrawingStyle : DefaultStyle {
    public DefaultDrawingStyle() : base() {
    }
	}
}
