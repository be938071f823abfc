/*
 * Draws a UML component node whose body stacks a stereotype, a name, a collapsible explanation
 * section and a content area, with ports kept in a separate container. Elements of metaclass
 * "Port20" go into that port container on add and remove, and their offsets come from the
 * component's Location; other children are left to the base container logic. On each update the
 * "$explanation" property is read to fill the explanation section and to show or hide it. Clicks
 * inside that section open an inplace editor bound to the same property.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Resources;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;

namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes
{
    public class ComponentShape20 : LayoutableContainerTopShape
    {
        #region Fields

        private MultiTextShape myExplanationShape;
        private ExpandableShape myExpandableShape;
        /// <summary>
        /// Holds Port20 elements apart from the content area. It is registered with the base class
        /// so that it is treated as a diagram element container.
        /// </summary>
        private LayoutableShapeContainer myPortContainer;

        private IShapeInplace myExplInplace;

        #endregion

        #region Constructor

        public ComponentShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {

            MinimumSize = new Size(40, 40);

            myPortContainer = new SimpleLayoutableShapeContainer(this, null, (LCFlags)31);

            addShapeContainer(myPortContainer);

            registerDiagramElementContainer(this, myPortContainer);

            myExplanationShape = new MultiTextShape();
            myExplanationShape.Style = StyleFactory.Instance.createMultiTextStyle();
            myExpandableShape = new ExpandableShape(true, true);
            myExpandableShape.AutoExpand = false;
            
            // Starts hidden; setExplanationText shows it only once a non-empty explanation exists.
            myExpandableShape.Visible = false;
            myExpandableShape.Header.Style = StyleFactory.Instance.createExplanationStyle();
            myExpandableShape.Header.Text = ResManager.CallerResourceProvider().GetString("ComponentShape.Explanation");
            myExpandableShape.ContentContainer.add(myExplanationShape);

            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(myExpandableShape);
            // Content is added last and takes the extra space, so it grows when the shape is
            // larger than its stacked parts need.
            DefaultContainer.add(ContentShape, new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(
                Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));

            // Edits "$explanation" as a text area anchored to the expandable section;
            // getShapeInplace hands out this editor.
            myExplInplace = new PropertyShapeInplace(this, myExpandableShape, "TextArea", "$explanation");
        }

        #endregion

        #region Overridden Methods

        protected override bool AllowRoundCorners
        {
            get
            {
                return true;
            }
        }

        protected override AbstractFigure createRoundCornerFigure(int x, int y)
        {
            RoundComponentFigure shape = new RoundComponentFigure(x, y);
            return shape;
        }

        protected override AbstractFigure createSquareCornerFigure()
        {
            return new ComponentFigure();
        }

        public override IShapeInplace getShapeInplace(Point p)
        {
            // Base editors take priority. The explanation editor is offered only when none of them
            // applies and the point falls inside the expandable section.
            IShapeInplace result = base.getShapeInplace(p);
            if(result == null)
            {
                if(myExpandableShape.containsPoint(p.X, p.Y, Elrevia.Together.DrawingSurface.VisibleRequest.ALL))
                {
                    result = myExplInplace;
                }
            }

            return result;
        }

        public override Point getChildOffset(Reference child)
        {
            string childMetaclass = child.getUniqueName().getMetaclass();
            if("Port20".Equals(childMetaclass))
            {
                // Ports are offset by the component's own Location rather than by the base offset.
                return Location;
            }

            return base.getChildOffset(child);
        }
        
        public override bool addDiagramElement(IDiagramElement diagElem)
        {
            if("Port20".Equals(diagElem.getMetaclass()))
            {
                myPortContainer.add(diagElem);
                return true;
            }

            return base.addDiagramElement(diagElem);
        }
        
        public override bool removeDiagramElement(IDiagramElement diagElem)
        {
            bool result = false;
            if("Port20".Equals(diagElem.getMetaclass()))
            {
                // If the port container reports false, the base removal is still tried, so a
                // Port20 held elsewhere can still be removed.
                result = myPortContainer.remove(diagElem);
            }

            if(! result)
            {
                result = base.removeDiagramElement(diagElem);
            }

            return result;
        }

        protected override void doSpecificUpdate()
        {
            setExplanationText();
        }

        #endregion

        #region Private Utilities

        private void setExplanationText()
        {
            // The cast throws if the entity is not a PropertyMap. Hiding the section below does
            // not clear myExplanationShape.Text, so the text keeps the last non-empty explanation.
            string explanation = ((PropertyMap)ElementEntity).getPropertyValue("$explanation");
            if(explanation != null && explanation.Length > 0)
            {
                myExpandableShape.Visible = true;
                myExplanationShape.Text = explanation;
                return;
            }
            
            myExpandableShape.Visible = false;

        }

        #endregion

        #region IDiagramElement Members

        public override StringCollection getLabelCollection()
        {
            StringCollection cSC = base.getLabelCollection();
            // Adds the explanation text whether or not the section is visible.
            cSC.Add(myExplanationShape.Text);
            return cSC;
        }

        #endregion

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            // Keeps the explanation section's selection state in step with the component's.
            myExpandableShape.Selected = selected;
        }
    }
}
