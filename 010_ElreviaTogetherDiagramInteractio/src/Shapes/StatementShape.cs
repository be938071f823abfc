/*
 * Shows a statement block as an activation shape with a text label above its top-left corner.
 * doSpecificUpdate builds the label from the element's "@StatementType" and
 * "@StatementExpression". It also turns in-place editing off for else, try, finally and default,
 * which carry no expression. The label sits in a layout container owned by the shape and is
 * painted after the base shape.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Text;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
	public class StatementShape : ActivationShape
	{
		public const int minWidth = 15;
		public const int minHeight = 25;

		bool disableInplace = false;
		
		private TextShape conditionLabel;
		/// <summary>
		/// The label's offset from the position computed in Location: 5 px right, 0 px down.
		/// </summary>
		private Size labelOffset = new Size (5, 0);
		
		private IShapeInplace myLabelInplace;
		
		public StatementShape(Reference reference, IDiagramElement parent)
			:base(reference, parent)
		{
			conditionLabel = new TextShape();
			SimpleLayoutableShapeContainer container = new SimpleLayoutableShapeContainer(this, null, LCFlags.AUTO | LCFlags.CAN_FREE );
			addShapeContainer(container, true);
			container.add(conditionLabel);
			
			// resetmessages msut not work
			conditionLabel.Style.setOwnerStyle(Style, true);
			
			// The inplace is bound to the condition label but edits only "@StatementExpression",
			// even though the label also shows the statement name.
			myLabelInplace = new PropertyShapeInplace(this, conditionLabel, "@StatementExpression");
		}
		
		protected override System.Collections.ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
		{
		
			ICollection visibles = base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside);
			
			return visibles;
		}

		public override IShapeInplace BaseShapeInplace 
		{
			get
			{
				// Null is returned here for else, try, finally and default, as set by
				// doSpecificUpdate.
				if (disableInplace)
					return null;

				return myLabelInplace; 
			}
		}
		
		public override IShapeInplace getShapeInplace(Point p)
		{
			if (disableInplace)
				return null;
			return myLabelInplace; 
		}
		
		
		public override StringCollection getLabelCollection()
		{
			StringCollection labels = base.getLabelCollection();
			// Adds the condition label's text to the labels that the base class reports.
			labels.Add(conditionLabel.Text);
			return labels;
		}

		// need to adjust because of the bug in the drawing surface
		public override Size getPreferredSize(Size size)
		{
			// The width is raised to at least 10 px; the height is left as the base class returns
			// it.
			Size s = base.getPreferredSize(size);
			int min = 10;
			if(s.Width < min)
				s.Width = min;
			return s;
		}
		
		public override Point Location
		{
			set
			{
				base.Location = value;
				// For example, location (100,200) with a 14 px high label puts the label at
				// (115,186), so its bottom edge rests on the shape's top.
				conditionLabel.Location = new Point(value.X + 10 + labelOffset.Width, value.Y + labelOffset.Height - conditionLabel.Size.Height);
			}
		}
		
		public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			base.putPaint(ls, g, parentLayer);
			// The label is painted on the same parent layer, after the base shape.
			conditionLabel.putPaint(ls, g, parentLayer);

		}
		
		protected override void doSpecificUpdate()
		{
			String statement = ((PropertyMap) ElementEntity).getPropertyValue("@StatementType");
			String statementExpression = ((PropertyMap) ElementEntity).getPropertyValue("@StatementExpression");

			StringBuilder label = new StringBuilder(InteractionModelUtil.GetStatementName(statement));

			// Reset on every update so that changing a statement from else to if turns editing
			// back on.
			disableInplace = false;
			// For example, "while" with "i < n" gives the name followed by " (i < n)", and "case"
			// with "1" gives the name followed by " 1:". A type that is not listed keeps just the
			// name and leaves editing enabled.
			switch (statement)
			{
				case "if" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "else" :
					disableInplace = true;
					break;
				case "for" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "foreach" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "while" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "while_post" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "try" :
					disableInplace = true;
					break;
				case "catch" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "finally" :
					disableInplace = true;
					break;
				case "switch" :
					label.Append(" (").Append(statementExpression).Append(")");
					break;
				case "case" :
					label.Append(" ").Append(statementExpression).Append(":");
					break;
				case "default" :
					disableInplace = true;
					break;
			}
			
			// The label is resized only when its text actually changes.
			if (conditionLabel.Text == null || conditionLabel.Text != label.ToString()) 
			{
				conditionLabel.Text = label.ToString();
				conditionLabel.setToPreferredSize();
			}
		}
	}
}
