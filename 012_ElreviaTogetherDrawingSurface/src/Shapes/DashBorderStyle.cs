/*
 * Overrides only the line style, setting it to DashStyle.Dash, in one static table that every
 * instance gets from getInitialState.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;
using System.Drawing.Drawing2D;

	public class DashBorderStyle : DynamicShapeStyle {
		private static Hashtable table;

		static DashBorderStyle() {
			table = new Hashtable(2);

			table[ShapeStyleProperties.LineStyle] = DashStyle.Dash;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
