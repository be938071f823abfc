/*
 * Represents an interaction operand as a transparent free-layout area, 50 by 40 by default, with
 * no move-over handles. It contains a separator drawn as a dashed line, and getDelimitLine exposes
 * that separator so other code can reach the dividing line. Every child is offset by the operand's
 * own Location.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionOperandShape : NoLayoutShape {
		public InteractionOperandShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			separator = new LineSeparatorShape();
			separator.Style = new SeparatorStyle();
			separator.PaintLayerShift += 1;
			DefaultContainer.Insets = Elrevia.Together.DrawingSurface.Insets.Empty;
			DefaultContainer.add(separator);
			PreferredSize = new System.Drawing.Size(50, 40);
			MinimumSize = new System.Drawing.Size(0, 0);
			MaximumSize = new System.Drawing.Size(9000, 90000);
			Transparent = true;
			ContainsMoveOverHandles = false;
		}

		// **************************************************************************

		private class SeparatorStyle : DynamicShapeStyle {
			/// <summary>
			/// Builds one static table shared by every SeparatorStyle instance, which
			/// getInitialState returns as is. It sets a line width of 1, no border and no shadow,
			/// and a custom dash of 12 drawn and 10 skipped, measured in line widths as GDI+ custom
			/// patterns are.
			/// </summary>
			private static System.Collections.Hashtable table;

			static SeparatorStyle() {
				table = new System.Collections.Hashtable(6, 1);
				table[ShapeStyleProperties.DrawBorder] = false;
				table[ShapeStyleProperties.DrawShadow] = false;
                                table[ShapeStyleProperties.LineWidth] = 1F;
                                table[ShapeStyleProperties.LineStyle] = DashStyle.Custom;
				float[] pattern = {12, 10};
				table[ShapeStyleProperties.LinePattern] = pattern;
			}

			protected override System.Collections.Hashtable getInitialState() {
				return table;
			}
		}

		// **************************************************************************

		public override int Level {
			// This level 2 is lower than the 6, 7 and 9 returned by execution occurrences,
			// interaction occurrences and constraints.
			get { return 2; }
		}
 
		// **************************************************************************
		
		public INodeShape getDelimitLine() {
			return separator;
		}

 		public override System.Drawing.Point getChildOffset(Elrevia.Together.OpenAPI3.Model.Elements.Reference child) {
			return Location;
		}

		private LineSeparatorShape separator;
	}
}
