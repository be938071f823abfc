/*
 * An abstract top shape that keeps its child diagram elements inside an inner content node shape,
 * built on first access. Adding and removing children go through that content shape's default
 * container, and every child's offset is the content shape's location. Subclasses can change the
 * container, its layout and its starting size by overriding the protected factory members.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using System.Drawing;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
    public abstract class SimpleLayoutableContainerTopShape : TopShape
    {
        /// <summary>
        /// Stays null until ContentShape is first read or assigned.
        /// </summary>
        private ContainerNodeShape myContentShape;

        public SimpleLayoutableContainerTopShape(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
        }

        /// <summary>
        /// Casts the element to IShape and always reports true, whatever the container does.
        /// </summary>
        public virtual bool addDiagramElement(IDiagramElement diagElem) 
        {
            ((IShapeContainer) ContentShape.DefaultContainer).add((IShape) diagElem);
            return true;
        }

        public virtual bool removeDiagramElement(IDiagramElement diagElem) 
        {
            // Passes the container's own remove result back to the caller.
            return ((IShapeContainer) ContentShape.DefaultContainer).remove((IShape) diagElem);
        }

        /// <summary>
        /// Every child gets the same offset whatever reference is passed, and reading ContentShape
        /// here builds the content shape if it does not exist yet.
        /// </summary>
        public override Point getChildOffset(Reference child) 
        {
            return ((Elrevia.Together.DrawingSurface.Shapes.Shape) ContentShape).Location;
        }

        public ContainerNodeShape ContentShape 
        {
            get 
            {
                if(myContentShape == null) 
                {
                    ContainerNodeShape contentShape = new ContainerNodeShape();
                    contentShape.Style = StyleFactory.Instance.createInnerNodeStyle();
                    // Style and container are set before the setter runs, so registration receives
                    // a fully built shape.
                    contentShape.DefaultContainer = (ILayoutableShapeContainer) createContentContainer(contentShape);
                    ContentShape = contentShape;
                    // Runs after the setter has stored the shape, so this getter call returns it
                    // instead of recursing.
                    ContentShape.PreferredSize = ContentPreferredSize;
                }
                return myContentShape;
            }
            set 
            {
                myContentShape = value;
                // Every assignment, including a replacement, is registered.
                registerDiagramElementContainer(myContentShape);
            }
        }

        protected virtual LayoutableShapeContainer createContentContainer(ContainerNodeShape contentShape) 
        {
            // By default this uses the layout returned by createContentContainerLayout.
            return new SimpleLayoutableShapeContainer(contentShape, createContentContainerLayout(), LCFlags.KEEP_PREFERRED_SIZE);
        }

        protected virtual IShapeLayout createContentContainerLayout() 
        {
            return new XYLayout();
        }

        protected virtual Size ContentPreferredSize 
        {
            get 
            {
                // A default of 70 by 30, read only when the content shape is first built.
                return new Size(70, 30);
            }
        }
    }
}
