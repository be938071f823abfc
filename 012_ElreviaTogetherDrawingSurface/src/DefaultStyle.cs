/*
 * Holds the complete set of base style values in one static Hashtable, filled once by the static
 * constructor and keyed by the ShapeStyleProperties strings. Instances get the table as their
 * initial state through StaticShapeStyle, so a property missing from an instance's current state
 * falls back to these entries. getDefaultProperty reads the same table without needing an
 * instance.
 */
namespace Elrevia.Together.DrawingSurface {
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

	public class DefaultStyle : StaticShapeStyle {
		private static Hashtable table;    

		static DefaultStyle() {
			table = new Hashtable();

			//Font
			table[ShapeStyleProperties.FontName] = "Arial";
			table[ShapeStyleProperties.FontSize] = (float)10;
			table[ShapeStyleProperties.FontStyleBold] = false;
			table[ShapeStyleProperties.FontStyleItalic] = false;
			table[ShapeStyleProperties.FontStyleStrikeout] = false;
			table[ShapeStyleProperties.FontStyleUnderline] = false;
			table[ShapeStyleProperties.FontSizeDiff] = (float)0;

			//Colors
			table[ShapeStyleProperties.BackColor] = Color.White;
			table[ShapeStyleProperties.ForeColor] = Color.Black;

			table[ShapeStyleProperties.BackOpacity] = (float)0;
			table[ShapeStyleProperties.ForeOpacity] = (float)1;

			//Gradient
			table[ShapeStyleProperties.GradientColor1] = Color.White;
			table[ShapeStyleProperties.GradientColor2] = Color.White;
			table[ShapeStyleProperties.GradientOn] = false;
			table[ShapeStyleProperties.GradientForward] = true;
			table[ShapeStyleProperties.GradientMode] = LinearGradientMode.Horizontal;

			// Stored as a boxed int, unlike the float sizes above, so a reader must unbox it as
			// int; unboxing it as float throws InvalidCastException.
			table[ShapeStyleProperties.ShadowWidth] = 4;
			table[ShapeStyleProperties.ShadowColor] = Color.FromArgb(70,0,0,0);

			table[ShapeStyleProperties.DrawShadow] = false;
			table[ShapeStyleProperties.CanDropShadow] = false;

			table[ShapeStyleProperties.DrawBorder] = true;

			table[ShapeStyleProperties.LineWidth] = 1.0f;
			table[ShapeStyleProperties.LineStyle] = DashStyle.Solid;
			table[ShapeStyleProperties.LinePattern] = new float[]{10f, 10f};
		}

		protected override Hashtable getInitialState() {
			return table;
		}

		/// <summary>
		/// Returns null for a key that is not in the table.
		/// </summary>
		public static object getDefaultProperty(string prop) {
			return table[prop];
		}			
	}
}
