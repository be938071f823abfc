/*
 * Draws a component node in one of two forms, chosen by its stereotype. An "interface" stereotype
 * gives a fixed 30 by 30 circle with no labels. Any other value gives a resizable box that stacks
 * stereotype, name, a collapsible explanation and child content. updateFigure picks the form and
 * records it in myIsCircular, which the sizing, in-place editing and explanation code read
 * afterwards. The name label is rendered as name plus optional type through ComponentTranslator.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using static Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class ComponentShape : LayoutableContainerTopShape
    {
        /// <summary>
        /// Fixed size of the circular form; updateFigure also uses it to judge whether the shape
        /// was circular before.
        /// </summary>
        readonly Size CIRCLE_SIZE = new Size(30, 30);
        private AbstractFigure myCircleFigure;
        private AbstractFigure myRectFigure;
        /// <summary>
        /// Set by updateFigure; true while the stereotype is exactly "interface".
        /// </summary>
        private bool myIsCircular;
        private MultiTextShape myExplanationShape;
        private ExpandableShape myExpandableShape;
        private IShapeInplace myExplInplace;

        #region Constructors

        public ComponentShape(Reference reference, IDiagramElement parent)
            : 
            base(reference, parent, "$editor.component.stereotype")
        {
            // updateFigure assigns the circle figure or reworks the box corners, so both figures
            // are built first. The rectangle step also creates the explanation parts that
            // setExplanationText and OnSelected use.
            this.createRectangularShape();
            this.createCircleShape();
            this.MinimumSize = new Size(40, 40);
            this.updateFigure();
        }
        #endregion

        #region Overriden methods from Shape
        protected override bool AllowRoundCorners
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region overridden methods TopShape
        override protected AbstractFigure createRoundCornerFigure(int x, int y)
        {
            return new RoundComponentFigure(x, y);
        }

        override protected AbstractFigure createSquareCornerFigure()
        {
            return new ComponentFigure();
        }
        virtual protected void createCircleShape()
        {
            this.myCircleFigure = new CircleFigure(false);
        }

        virtual protected void createRectangularShape()
        {
            this.myRectFigure = this.createFigure();

            myExplanationShape = new MultiTextShape();
            myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();

            // Starts hidden; setExplanationText shows it only when "$explanation" has text.
            myExpandableShape = new ExpandableShape(true, true);
            myExpandableShape.AutoExpand = false;
            myExpandableShape.Visible = false;
            myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
            myExpandableShape.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("ComponentShape.Explanation");
            myExpandableShape.ContentContainer.add(myExplanationShape);

            // Stack order from the top is stereotype, name, explanation, then the content area,
            // which alone takes any extra height.
            this.DefaultContainer.add(this.StereotypeShape);
            this.DefaultContainer.add(this.NameLabelShape);
            this.DefaultContainer.add(myExpandableShape);
            this.DefaultContainer.add(this.ContentShape, new Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));

            this.NameInplace = new ComponentInplace(this, this.NameLabelShape);
            // Edits "$explanation" through a text area when the explanation block is hit; see
            // getShapeInplace.
            this.myExplInplace = new PropertyShapeInplace(this, myExpandableShape, "TextArea", "$explanation");

        }

        /// <summary>
        /// In circular form the shape has no visible name label, so it returns the in-place editor
        /// of the element that DEUtil finds for "$name". That result is null if no such element is
        /// found.
        /// </summary>
        public override IShapeInplace BaseShapeInplace
        {
            get
            {
                IShapeInplace inplace = null;
                if (this.myIsCircular)
                {
                    IDiagramElement element = DEUtil.GetReferencedPropertyElement(this, "$name");
                    if (element != null)
                    {
                        inplace = element.BaseShapeInplace;
                    }
                }
                else
                {
                    inplace = this.NameInplace;
                }
                return inplace;
            }
        }

        /// <summary>
        /// A circle offers no in-place editing. A box tries the base editors first and falls back
        /// to the explanation editor when the point lies in the explanation block.
        /// </summary>
        override public IShapeInplace getShapeInplace(Point p)
        {
            if (!this.myIsCircular)
            {
                IShapeInplace inplace = base.getShapeInplace(p);
                if (inplace == null && this.myExpandableShape.containsPoint(p.X, p.Y, VisibleRequest.Inplace))
                {
                    inplace = this.myExplInplace;
                }
                return inplace;
            }
            return null;
        }

        protected override void doSpecificUpdate()
        {
            setExplanationText();
        }

        /// <summary>
        /// Called from doSpecificUpdate. A non-empty explanation is shown only in box form, so an
        /// interface keeps the block hidden while its text is still set.
        /// </summary>
        private void setExplanationText()
        {
            string explanation = this.ElementEntity.getPropertyValue("$explanation");
            if (explanation != null && explanation.Length != 0)
            {
                this.myExpandableShape.Visible = !this.myIsCircular;
                this.myExplanationShape.Text = explanation;
            }
            else
            {
                this.myExpandableShape.Visible = false;
            }
        }


        override protected String resolveNameLabelText()
        {
            return ComponentTranslator.getDisplayString(this.ElementEntity);
        }

        override public StringCollection getLabelCollection()
        {
            StringCollection col = base.getLabelCollection();
            // Appends the explanation text to the base labels whether or not its block is visible.
            col.Add(this.myExplanationShape.Text);
            return col;
        }

        override public Size PreferredSize
        {
            get
            {
                // The circular form always reports 30 by 30; the box form uses the base computed
                // size.
                if (!this.myIsCircular)
                {
                    return base.PreferredSize;
                }
                else
                {
                    return CIRCLE_SIZE;
                }
            }
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            this.myExpandableShape.Selected = selected;
        }

        override protected void updateFigure()
        {
            // Exact, case-sensitive match; any other stereotype, or none, gives the box form.
            bool isCircular = "interface" == this.ElementEntity.getPropertyValue("@stereotype");
            if (isCircular)
            {
                this.GeomFigure = this.myCircleFigure;
            }
            else
            {
                this.updateFigureCorners();
            }

            this.myIsCircular = isCircular;

            // Taken before the resize below; a size of exactly 30 by 30 is read as the shape
            // having been circular.
            bool oldWasCircular = this.Size.Equals(CIRCLE_SIZE);

            this.NameLabelShape.Visible = !this.myIsCircular;
            this.StereotypeShape.Visible = !this.myIsCircular;
            // This step can only hide the explanation; showing it again is left to
            // setExplanationText.
            this.myExpandableShape.Visible = !this.myIsCircular && this.myExpandableShape.Visible;
            this.ContentShape.Visible = !this.myIsCircular;
            this.Resizable = !this.myIsCircular;
            if (this.myIsCircular)
            {
                this.setToPreferredSize();
            }
            // Fires a bounds change whenever the shape was 30 by 30 before this update, including
            // when it stays circular.
            if (oldWasCircular)
            {
                this.changed(EventCategory.BOUNDS);
            }

        }
        #endregion
    }
}
