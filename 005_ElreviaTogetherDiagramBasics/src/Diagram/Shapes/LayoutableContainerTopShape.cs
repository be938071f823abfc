/*
 * Builds a top-level named shape whose contained diagram elements live in a separate content
 * shape. The content shape is created on first access with an inner node style, a delegating
 * container laid out by createContentContainerLayout (XY positioning by default) and a preferred
 * size of 70 by 30; its setter registers it as the element container. Adding and removing
 * elements, and the child offset, all go through this content shape.
 */
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public abstract class LayoutableContainerTopShape
        : NamedStereoTopShape,
          IDiagramElementContainerSet
	{
        /** Stores the content of the container */
        private ContainerNodeShape myContentShape;

		/// <summary>
		/// Chains with the default name in-place editor turned on.
		/// </summary>
		public LayoutableContainerTopShape(Reference reference,
            IDiagramElement parent) : this(reference, parent, true)
        {
        }

        public LayoutableContainerTopShape(Reference reference,
            IDiagramElement parent,
            string editorId) : base(reference,
                                parent,
                                editorId)
        {
        }

        public LayoutableContainerTopShape(Reference reference,
            IDiagramElement parent,
            bool defaultNameInplace) : base(reference, parent, defaultNameInplace)
        {
        }
		
        public virtual bool addDiagramElement(IDiagramElement diagElem)
        {
            // Reading ContentShape creates the content shape on first use; adding always reports
            // true.
            ContentShape.DefaultContainer.add(diagElem);
            return true;
        }


		public virtual bool removeDiagramElement(IDiagramElement diagElem)
        {
            return ContentShape.DefaultContainer.remove(diagElem);
        }

        public override Point getChildOffset(Reference child)
        {
            // Every child gets the same offset, the content shape's location, whatever reference
            // is passed.
            return ContentShape.Location;
        }

        /**
        * Returns the shape which contains the content.
        *
        * Lazy initialization.
        *
        * @return The ContentShape
        */
        public ContainerNodeShape ContentShape
        {
            get
            {
                if (null == myContentShape)
                {
                    ContainerNodeShape cs = new ContainerNodeShape();
                    cs.Style = StyleFactory.Instance.createInnerNodeStyle();
                    cs.DefaultContainer = new SimpleLayoutableShapeContainer(cs,
                        createContentContainerLayout(), LCFlags.DelegationContainer);
                    // Assigning through the property rather than the field runs the setter, which
                    // registers the new content shape as a diagram element container.
                    ContentShape = cs;

                    // set the preferred size of the content
                    ContentShape.PreferredSize = ContentPreferredSize;
                }
                return myContentShape;
            }
            protected set
            {
                myContentShape = value;
                registerDiagramElementContainer(myContentShape);
            }
        }

        /** Generates a layout management object suitable for the content container. */
        protected virtual IShapeLayout createContentContainerLayout()
        {
            return new XYLayout();
        }

        /** Get the initial size of the content container. */
        protected virtual Size ContentPreferredSize
        {
            get
            {
                // Subclasses can override this to change the initial content size of 70 by 30.
                return new Size(70, 30);
            }
        }
	}

}
