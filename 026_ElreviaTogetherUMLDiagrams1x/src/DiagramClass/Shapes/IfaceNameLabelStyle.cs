using System.Collections;
using Elrevia.Together.DrawingSurface;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the default style of an interface name label */
	public class IfaceNameLabelStyle : DynamicShapeStyle {

		private static Hashtable table;

		/// <summary>
		/// The table is built once and shared by every instance through getInitialState, so it must
		/// not be changed per instance.
		/// </summary>
		static IfaceNameLabelStyle() {
			// WARNING: when adding new elements to this hashtable you should
			// be increase the number in the constructor of the Hashtable ~ 1.5 more than
			// have to be in order to avoid the resizing of the hashtable
			table = new Hashtable(6, 1f);
			// WARNING: if one of the following helper constants does not exist
			// then create it and first of all try to add it to 'StyleTypes' class

			// Fill
			table[ShapeStyleProperties.BackColor] = Color.Transparent;
			table[ShapeStyleProperties.FontStyleBold] = true;
			// Italic sets this label apart from the outer interface label, which is only bold.
			table[ShapeStyleProperties.FontStyleItalic] = true;

			// Border and Shadow
			table[ShapeStyleProperties.DrawShadow]  = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
