/*
 * Overrides only the line style, setting it to DashStyle.Custom, in one static table that every
 * instance gets from getInitialState.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;
using System.Drawing.Drawing2D;

	public class CustomBorderStyle : DynamicShapeStyle {
		private static Hashtable table;

		static CustomBorderStyle() {
			table = new Hashtable(2);

			table[ShapeStyleProperties.LineStyle] = DashStyle.Custom;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
