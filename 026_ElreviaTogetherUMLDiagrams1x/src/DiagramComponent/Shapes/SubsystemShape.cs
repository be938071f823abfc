/*
 * Draws a subsystem as a tab-style box that stacks stereotype, name, a collapsible explanation
 * block and a content area for nested elements. It follows ComponentShape's box form but has no
 * circular variant, so the explanation shows whenever "$explanation" has text. The content area
 * starts with a preferred size of 85 by 40.
 */
using System.Drawing;
using System.Collections.Specialized;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Figures;
using Elrevia.Together.DrawingSurface;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class SubsystemShape : LayoutableContainerTopShape
    {
        private MultiTextShape myExplanationShape;
        private ExpandableShape myExpandableShape;
        private IShapeInplace myExplInplace;

        #region Constructors

        public SubsystemShape(Reference reference, IDiagramElement parent)
            :
            base(reference, parent)
        {
            ((NodeShape)this.ContentShape).PreferredSize = new Size(85, 40);

            // Built hidden with auto-expand off; setExplanationText shows it when "$explanation"
            // has text. Its header uses the same resource key as ComponentShape.
            myExplanationShape = new MultiTextShape();
            myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();

            myExpandableShape = new ExpandableShape(true, true);
            myExpandableShape.AutoExpand = false;
            myExpandableShape.Visible = false;
            myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
            myExpandableShape.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("ComponentShape.Explanation");
            myExpandableShape.ContentContainer.add(myExplanationShape);

            // Top-to-bottom stack of stereotype, name, explanation, then content, which alone
            // takes leftover height.
            this.DefaultContainer.add(this.StereotypeShape);
            this.DefaultContainer.add(this.NameLabelShape);
            this.DefaultContainer.add(myExpandableShape);
            this.DefaultContainer.add(this.ContentShape, new Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));

            // Gives in-place editing of "$explanation" through a text area; getShapeInplace hands
            // it out.
            this.myExplInplace = new PropertyShapeInplace(this, myExpandableShape, "TextArea", "$explanation");
        }
        #endregion
        
        #region Overriden methods from shape
        /// <summary>
        /// Base editors win; the explanation editor opens only for a point inside the explanation
        /// block that no base editor claims.
        /// </summary>
        public override IShapeInplace getShapeInplace( Point p )
        {
            IShapeInplace inplace = base.getShapeInplace( p );
            if( inplace == null && this.myExpandableShape.containsPoint( p.X, p.Y, Elrevia.Together.DrawingSurface.VisibleRequest.Inplace ) )
            {
                inplace = this.myExplInplace;
            }
            return inplace;
        }
        protected override bool AllowRoundCorners
        {
            get
            {
                return true;
            }
        }
        #endregion
        
        #region overridden methods TopShape
        /// <summary>
        /// Round corners use the tab figure built with the given corner values; square corners use
        /// the plain tab figure.
        /// </summary>
        override protected AbstractFigure createRoundCornerFigure(int x, int y)
        {
            return new RoundTabFigure(x, y);
        }

        override protected AbstractFigure createSquareCornerFigure()
        {
            return new TabFigure();
        }

        protected override void doSpecificUpdate()
        {
            setExplanationText();
        }

        /// <summary>
        /// Runs on each specific update; a null or empty explanation hides the block.
        /// </summary>
        private void setExplanationText()
        {
            string explanation = this.ElementEntity.getPropertyValue("$explanation");
            if (explanation != null && explanation.Length != 0)
            {
                this.myExpandableShape.Visible = true;
                this.myExplanationShape.Text = explanation;
            }
            else
            {
                this.myExpandableShape.Visible = false;
            }
        }

        override public StringCollection getLabelCollection()
        {
            StringCollection col = base.getLabelCollection();
            // The explanation text is added even while its block is hidden.
            col.Add(this.myExplanationShape.Text);
            return col;
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            // Mirrors the shape's selection onto the explanation block.
            this.myExpandableShape.Selected = selected;
        }
        #endregion
    }
}
