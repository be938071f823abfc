/*
 * Shows an interaction constraint as a borderless, shadowless, semi-transparent box holding a
 * scrollable multi-line label. On every specific update the background alpha is set to 70, and the
 * label is rebuilt from the element's "_text" property wrapped in square brackets. In-place
 * editing of that property goes through a single inplace object that is used for the whole shape.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Text;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InteractionConstraintShape : TopShape {
		public InteractionConstraintShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			MinimumSize = new System.Drawing.Size(30, 18);
			PreferredSize = new Size(50, 18);

			label = new MultiTextShape();
			label.Style = StyleFactory.Instance.createNameStyle();
	
			ScrollableShape scrollable = new ScrollableShape();
			scrollable.ContentContainer.add(label);

			DefaultContainer.Insets = Elrevia.Together.DrawingSurface.Insets.Empty;
			DefaultContainer.add(scrollable);

 			// The inplace is bound to the label shape and the "_text" property. Both
 			// BaseShapeInplace and getShapeInplace return it, whatever point is hit.
 			myLabelInplace = new PropertyShapeInplace(this, label, "TextArea", "_text");
		}

		public override IShapeInplace BaseShapeInplace {
			get { return myLabelInplace; }
		}

		public override IShapeInplace getShapeInplace(Point p) {
			return myLabelInplace;
		}

		protected override Elrevia.Together.DrawingSurface.ShapeStyle createStyle() {
			return new InteractionConstraintStyle();
		}

		public override int Level {
			get { return 9; }
		}
 
		protected override void doSpecificUpdate() {
			base.doSpecificUpdate();

			// FromArgb(70, c) replaces only the alpha and keeps the red, green and blue of the
			// current background. Repeated updates therefore leave the alpha at 70 instead of
			// fading further.
			Color c = Style.BackgroundColor;
			c = Color.FromArgb(70, c);
			Style.BackgroundColor = c;
			Style.fixState(StyleStates.BACKGROUND);

			label.Text = resolveLabelText();
		}

		/// <summary>
		/// A non-blank value such as "x &gt; 0" becomes "[x &gt; 0]". Null or whitespace-only text
		/// is returned unchanged, with no brackets.
		/// </summary>
		private string resolveLabelText() {
			String text = ElementEntity.getPropertyValue("_text");
			if(null != text && text.Trim().Length > 0) {
				StringBuilder sb = new StringBuilder();
				sb.Append('[').Append(text).Append(']');
				text = sb.ToString();
			}
			return text;
		}

		public override StringCollection getLabelCollection() {
			StringCollection sc = base.getLabelCollection();
			sc.Add(label.Text);
			return sc;
  		 }

		// *******************************************************************

		private class InteractionConstraintStyle : DynamicShapeStyle {
			/// <summary>
			/// One static table is shared by every instance of this style, and getInitialState
			/// hands out that same object. Writing into it would change the initial state of all
			/// constraint shapes.
			/// </summary>
			private static System.Collections.Hashtable table;

			static InteractionConstraintStyle() {
				table = new System.Collections.Hashtable(3, 1f);
				table[ShapeStyleProperties.DrawBorder] = false;
				table[ShapeStyleProperties.DrawShadow] = false;
			}

			protected override System.Collections.Hashtable getInitialState() {
				return table;
			}
		}

		private MultiTextShape label;
		private IShapeInplace myLabelInplace;
   }
}
