/*
 * Makes text bold and turns off drop shadow and border; unlike the other text styles here, it sets
 * no font size diff.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

	public class NameStyle : DynamicShapeStyle {
		private static Hashtable table;

		static NameStyle() {
			table = new Hashtable(5, 1.0f); //recalc each time if greater

			table[ShapeStyleProperties.FontStyleBold] = true;
			table[ShapeStyleProperties.CanDropShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
