/*
 * Supplies the actor element's diagram shape; the viewmap's only job is to create an ActorShape
 * for a model reference. The shape stacks four rows in a grid-bag column: the actor figure, the
 * stereotype, the name, and a collapsible section holding the "$explanation" text. On each update,
 * doSpecificUpdate copies the explanation into that section and shows the section only when the
 * text is non-empty. Points inside the section that the base shape does not claim open an in-place
 * text area bound to the same property.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;




namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class ActorViewmap : MutableNodeViewmap {
		
		public ActorViewmap() {}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new ActorShape(reference, parent);
		}
	}

	public class ActorShape : NamedStereoTopShape {
		
		//Shapes
		private NodeShape          myActorShape;
		private ExpandableShape    myExpandableShape;
		private MultiTextShape     myExplanationShape;
		private IShapeInplace      myExplInplace;
		
		/// <summary>
		/// Passes the actor stereotype editor key to the base, matching the key registered for
		/// actor stereotypes in the property provider.
		/// </summary>
		public ActorShape(Reference reference, IDiagramElement parent) : base(reference, parent, "$editor.actor.stereotype") {

			// The outer shape is transparent, and ActorStyle below turns its border off.
			Transparent = true;
			
			//All Shape
			myActorShape = new NodeShape();
			myActorShape.Style = StyleFactory.Instance.createTopElementStyle();
			myActorShape.GeomFigure = new ActorFigure();
			myActorShape.PreferredSize = new System.Drawing.Size(40,60);
		
			//Explanation
			myExplanationShape = new MultiTextShape();
			myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();
			
			//Expandable Shape
			myExpandableShape = new ExpandableShape(true, true);
			// Starts hidden and not auto-expanding; setExplanationText decides visibility on each
			// update.
			myExpandableShape.AutoExpand = false;
			myExpandableShape.Visible = false;
			myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
			myExpandableShape.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("ActorShape.Explanation");
			myExpandableShape.ContentContainer.add(myExplanationShape);

			// Rows 0 to 3 sit in one column. Only the figure row has weights of 1, so extra width
			// and height go to the figure while the other rows get weight 0.
			this.DefaultContainer.add(myActorShape, new GridBagConstraints(0,0, 1,1, 1,1,  GridBagConstraints.NORTHWEST, GridBagConstraints.BOTH, new Insets(0,0,0,0), 0,0));
			this.DefaultContainer.add(StereotypeShape,    new GridBagConstraints(0,1, 1,1, 0,0,  GridBagConstraints.NORTHWEST, GridBagConstraints.HORIZONTAL, new Insets(0,0,0,0), 0,0));
			this.DefaultContainer.add(NameLabelShape,  new GridBagConstraints(0,2, 1,1, 0,0,  GridBagConstraints.NORTHWEST, GridBagConstraints.HORIZONTAL, new Insets(0,0,0,0), 0,0));
			this.DefaultContainer.add(myExpandableShape, new GridBagConstraints(0,3, 1,1, 0,0,  GridBagConstraints.NORTHWEST, GridBagConstraints.BOTH, new Insets(0,0,0,0), 0,0));
			
			// In-place editor for the explanation: a text area over the collapsible section that
			// edits "$explanation". It is reached only through getShapeInplace.
			myExplInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace(this, myExpandableShape, "TextArea", "$explanation");
		}

		protected override ShapeStyle createStyle() {
			return new ActorStyle();
		}

		private class ActorStyle : DynamicShapeStyle {
			/// <summary>
			/// Static, so every ActorStyle instance returns this same table from getInitialState;
			/// its only entry turns the border off.
			/// </summary>
			static private System.Collections.Hashtable table;

			//static table
			static ActorStyle() {
				table = new System.Collections.Hashtable(3, 1.00F);
				
				table[ShapeStyleProperties.DrawBorder]         = false;
			}
				
			protected override System.Collections.Hashtable getInitialState() {
				return table;
			}
		}

		/// <summary>
		/// The base shape gets first choice. Only when it returns null and the point lies inside
		/// the explanation section is the explanation editor returned.
		/// </summary>
		public override IShapeInplace getShapeInplace(System.Drawing.Point p) {
			IShapeInplace si = base.getShapeInplace(p);
			if (si == null && myExpandableShape.containsPoint(p.X, p.Y, VisibleRequest.MANIPULATE)) {
				si = myExplInplace;
			}
			return si;
		}
		
		protected override DrawingSurface.ILayoutableShapeContainer createDefaultContainer() {
			return new DrawingSurface.Shapes.Node.SimpleLayoutableShapeContainer(this, new GridBagLayout(), 0);
		}
		
		protected override void doSpecificUpdate() {
			setExplanationText();
		}		

		private void setExplanationText() {
			string explText = ElementEntity.getPropertyValue("$explanation");
			// Null and empty text both hide the section; in that case the explanation shape's text
			// is left as it was.
			if (explText != null && explText.Length > 0) {
				myExpandableShape.Visible = true;
				myExplanationShape.Text = explText;
			} else {
				myExpandableShape.Visible = false;
			}
		}

		protected override void setGradientStyle() {
			// Gradient settings are applied to the figure's style, not to the whole shape.
			base.setGradientStyle(myActorShape.Style);
		}
		
		public override System.Collections.Specialized.StringCollection getLabelCollection() {
			System.Collections.Specialized.StringCollection labels = base.getLabelCollection();
			// Appends the explanation shape's text after the base labels, whether or not the
			// section is visible.
			labels.Add(myExplanationShape.Text);
			return labels;
		}

		protected override void OnSelected(bool selected) {
			base.OnSelected(selected);
			// Keeps the explanation section's selection state in step with the shape's.
			myExpandableShape.Selected = selected;
		}
	}//ActorShape
}
