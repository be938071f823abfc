/*
 * Link style shared by the extend and include link shapes. A single static table, filled once,
 * sets a custom dash style and the foreground colour RGB (0, 64, 64).
 */
using Elrevia.Together.DrawingSurface;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class TheUCLinkStyle : Elrevia.Together.DrawingSurface.DynamicShapeStyle {
		static private Hashtable table;

		//static table
		static TheUCLinkStyle() {
			table = new System.Collections.Hashtable(3, 1.00F);
			
			table[ShapeStyleProperties.LineStyle] = DashStyle.Custom;
			table[ShapeStyleProperties.ForeColor] = Color.FromArgb(0, 64, 64);
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
