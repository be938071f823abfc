/*
 * Sets a font size diff of −2 and turns off drop shadow and border, the same three entries as
 * StereotypeStyle, in one shared static table.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

	public class MultiTextStyle : DynamicShapeStyle {
		private static Hashtable table;

		static MultiTextStyle() {
			table = new Hashtable(5, 1.0f); //recalc each time if greater

			table[ShapeStyleProperties.FontSizeDiff] = (float)-2;
			table[ShapeStyleProperties.CanDropShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
