using System.Collections;
using Elrevia.Together.DrawingSurface;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the default style of an interface name label */
	public class IfaceOuterNameLabelStyle : DynamicShapeStyle {

		private static Hashtable table;

		/// <summary>
		/// Same as the inner label style but without italic, so capacity 5 holds exactly its four
		/// entries.
		/// </summary>
		static IfaceOuterNameLabelStyle() {
			// WARNING: when adding new elements to this hashtable you should
			// be increase the number in the constructor of the Hashtable ~ 1.5 more than
			// have to be in order to avoid the resizing of the hashtable
			table = new Hashtable(5, 1f);
			// WARNING: if one of the following helper constants does not exist
			// then create it and first of all try to add it to 'StyleTypes' class

			// Fill
			table[ShapeStyleProperties.BackColor] = Color.Transparent;
			table[ShapeStyleProperties.FontStyleBold] = true;

			// Border and Shadow
			table[ShapeStyleProperties.DrawShadow]  = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		protected override Hashtable getInitialState() {
			return table;
		}
	}
}
