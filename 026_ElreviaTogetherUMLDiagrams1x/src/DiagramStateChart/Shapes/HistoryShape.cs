/*
 * Draws a statechart history node as a 30x30 circle holding a centered, bold "H" or "H*" label,
 * where the star marks deep history. The constructor sets the size and adds the label to the
 * default container. doSpecificUpdate refreshes the label from the element's "$deep" property,
 * unless the shape was built as deep. The two nested styles supply the initial style tables for
 * the label and the circle.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
	public class HistoryShape : TopShape
	{
		ScalableTextShape H;
		/* ***************** Constructors and initialization ***************** */
		public HistoryShape(Reference reference, IDiagramElement parent)
			: this(reference, parent, false)
		{
		}
		public HistoryShape(Reference reference, IDiagramElement parent, bool isDeep)
			: base(reference, parent)
		{
			isDeepHistory = isDeep;
			this.PreferredSize = new Size(30, 30);

			Size = PreferredSize;
			H = new ScalableTextShape();
			H.Style = new HStyle();
			H.Alignment = StringAlignment.Center;
			H.Text = isDeepHistory ? "H*" : "H";
			// Empty insets put the label in the container with no inner margin.
			this.DefaultContainer.Insets = Insets.Empty;
			this.DefaultContainer.add(H);
		}

		/* ****************************** Private ****************************** */
		private bool isDeepHistory = false;

		/* ****************************** Protected ************************** */
		protected override AbstractFigure createFigure()
		{
			return new CircleFigure(false);
		}

		protected override ShapeStyle createStyle()
		{
			return new HystoryStyle();
		}

		protected override void doSpecificUpdate()
		{
			string deepVal = this.ElementEntity.getPropertyValue("$deep");
			// A shape built as deep keeps "H*" whatever the property holds.
			if (isDeepHistory)
			{
				H.Text = "H*";
				return;
			}
			// A missing property or exactly "False" gives "H". Any other value, including "True"
			// or a lowercase "false", gives "H*".
			H.Text = deepVal == null || bool.FalseString.Equals(deepVal) ? "H" : "H*";
		}
		/**
		 * @see IDiagramObject#getLabelCollection()
		 */
		public override StringCollection getLabelCollection()
		{
			StringCollection col = base.getLabelCollection();
			// Appends the current "H" or "H*" to the base labels.
			col.Add(H.Text);
			return col;
		}

		#region styles
		public class HStyle : DynamicShapeStyle
		{
			/// <summary>
			/// A static table hides the inherited one, so every instance of this style shares it as
			/// its initial state.
			/// </summary>
			new static Hashtable table;

			static HStyle()
			{
				table = new Hashtable(5, 1);
				table[ShapeStyleProperties.BackColor] = Color.Transparent;
				table[ShapeStyleProperties.FontSizeDiff] = 4f;
				table[ShapeStyleProperties.FontStyleBold] = true;
				table[ShapeStyleProperties.DrawBorder] = false;
			}

			protected override Hashtable getInitialState()
			{
				return table;
			}
		}

		public class HystoryStyle : DynamicShapeStyle
		{
			new static Hashtable table;

			static HystoryStyle()
			{
				table = new Hashtable(2, 1);
				table[ShapeStyleProperties.DrawShadow] = false;
			}

			protected override Hashtable getInitialState()
			{
				return table;
			}
		} 
		#endregion
	}
}
