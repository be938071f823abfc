/*
 * Overrides three properties for compartments: a font size diff of −1, no drop shadow and no
 * border. They sit in one static table that getInitialState returns to every instance.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

	public class CompartmentStyle : DynamicShapeStyle {
		private static Hashtable table;

		static CompartmentStyle() {
			table = new Hashtable(7, 1.0f); //recalc each time if greater

			table[ShapeStyleProperties.FontSizeDiff] = (float)-1;
			table[ShapeStyleProperties.CanDropShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
