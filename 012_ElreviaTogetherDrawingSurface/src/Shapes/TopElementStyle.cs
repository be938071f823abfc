/*
 * The only style here that turns drop shadow on; it also draws a border and sets back opacity to
 * 1, where DefaultStyle has 0.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

	public class TopElementStyle : DynamicShapeStyle {
		private static Hashtable table;

		static TopElementStyle() {
			table = new Hashtable(2, 1.0f); //recalc each time if greater

			table[ShapeStyleProperties.CanDropShadow] = true;
			table[ShapeStyleProperties.DrawBorder] = true;
      table[ShapeStyleProperties.BackOpacity] = 1.0f;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
