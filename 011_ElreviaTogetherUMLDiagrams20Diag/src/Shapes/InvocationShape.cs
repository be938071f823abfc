/*
 * Draws an invocation either as a small black dot or as a resizable light-grey bar. A found
 * invocation is one whose parent element is an "SD20_Interaction" or "SD20_InteractionOperand". It
 * gets the dot, level 12 and a paint layer raised by 12, and can be hidden through the receive
 * execution's "hideFoundMessageImpl" property. Any other invocation gets the bar at level 6.
 * doSpecificUpdate switches between the two forms, and isFound caches which one is applied.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes {
    public class InvocationShape : NoLayoutShape {
		public InvocationShape(Reference reference, IDiagramElement parent) : base(reference, parent) {
			Style = new InvocationStyle();
			NoLayoutContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0);
			// defSize (8 by 8) is a field initializer, so it is already set when this constructor
			// body runs. It serves as minimum, preferred and current size.
			MinimumSize = defSize;
			MaximumSize = new System.Drawing.Size(9000, 90000);
			PreferredSize = defSize;
			Size = defSize;
			ContainsMoveOverHandles = false;
		}

		// **************************************************************************

		private class InvocationStyle : DynamicShapeStyle {
			/// <summary>
			/// Builds one static table shared by all InvocationStyle instances: back opacity 1, no
			/// border and no shadow.
			/// </summary>
			private static System.Collections.Hashtable table;

			static InvocationStyle() {
				table = new System.Collections.Hashtable(3, 1);
				table[ShapeStyleProperties.BackOpacity] = 1F;
				table[ShapeStyleProperties.DrawBorder] = false;
				table[ShapeStyleProperties.DrawShadow] = false;
			}

			protected override System.Collections.Hashtable getInitialState() {
				return table;
			}
		}

		// **************************************************************************

		public override int Level {
			get {
				if(IsFoundInvocation(ElementEntity)) {
					return 12; //above interaction frame shape but below message link shape
				}
				return 6;
			}
		}

 		public override int getPaintLayer(int parentLayer) {
			int layer = base.getPaintLayer(parentLayer);
			if(IsFoundInvocation(ElementEntity)) {
				//put it to the proper layer to ensure it's painted above interaction frame.
				layer = layer + 12; 
			}
			return layer;
		}

		// **************************************************************************

		public override System.Drawing.Point getChildOffset(Elrevia.Together.OpenAPI3.Model.Elements.Reference child) {
			return Location;
		}

		/// <summary>
		/// Both overrides are empty, so the base class does not reset the colours that
		/// doSpecificUpdate sets and fixes.
		/// </summary>
		protected override void setBackgroundColor() {
			// do nothing here, we'll manage background
		}

		protected override void setForegroundColor() {
			// do nothing here, we'll manage background
		}
		
		// **************************************************************************
		
		private bool IsFoundInvocation(Entity invocation) {
			string metaclass = invocation.getParent().getUniqueName().getMetaclass();
			if("SD20_Interaction".Equals(metaclass) || "SD20_InteractionOperand".Equals(metaclass)) {
				return true;
			}
			return false;
		}

		protected override void doSpecificUpdate()
		{
			base.doSpecificUpdate();

			bool found = IsFoundInvocation(ElementEntity);
			if(found) {
				Entity invocationEvent = InteractionModelHelper.GetReceiveExecution(ElementEntity);
				String hideFoundMessageImplStr = invocationEvent.getPropertyValue("hideFoundMessageImpl"); 
				// Boolean.Parse accepts only "True" or "False", in any case and with surrounding
				// whitespace. A hidden found invocation returns here before the figure switch, so
				// isFound keeps its previous value.
				Boolean hideFoundMessageImpl = System.Boolean.Parse(hideFoundMessageImplStr);
				if (hideFoundMessageImpl) {
					Visible = false;
					return;
				} 
				else {
				    Visible = true;
				}
			}
			// isFound starts as "", which differs from both "True" and "False", so the first
			// visible update always applies a figure. Later updates change figure, size and colour
			// only when the found state flips.
			if(isFound != (found ? System.Boolean.TrueString : System.Boolean.FalseString)) {
				if(found) {
					GeomFigure = myEllipseFigure;
					Size = defSize;
					Resizable = false;
					Style.BackgroundColor = Color.Black;
					Style.fixState(Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleStates.BACKGROUND);
				} else {
					GeomFigure = myRectFigure;
					Resizable = true;
					// Non-found invocations get the opaque colour RGB 230, 235, 240. They keep
					// whatever size they had, since only the found branch resets it to defSize.
					Style.BackgroundColor = Color.FromArgb(230, 235, 240);
					Style.fixState(Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleStates.BACKGROUND);
				}
				isFound = found ? System.Boolean.TrueString : System.Boolean.FalseString;
			}
		}

		private string isFound = "";
		private AbstractFigure myEllipseFigure = new EllipseFigure();
		private AbstractFigure myRectFigure = new RectangleFigure();
		private Size defSize = new Size(8, 8);
   }
}
