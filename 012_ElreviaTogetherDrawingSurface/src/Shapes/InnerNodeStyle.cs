/*
 * Turns off drop shadow and border and nothing else; StyleFactory returns it for both inner
 * element and inner node styles.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

	public class InnerNodeStyle : DynamicShapeStyle {
		private static Hashtable table;

		static InnerNodeStyle() {
			table = new Hashtable(4, 1.0f); //recalc each time if greater

			table[ShapeStyleProperties.CanDropShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
