using System;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Shapes
{
    /// <summary>
    /// Compartment container shape which also holds an inner content shape
    /// for elements that have no compartment.
    /// </summary>
    public abstract class CombinedContainerTopShape : CompartmentContainerTopShape
    {
        /// <summary>
        /// Created lazily by ContentShape and registered as an element container on first access.
        /// </summary>
        private ContainerNodeShape m_ContentShape;

        /// <summary>
        /// Constructor for CombinedContainerTopShape.
        /// </summary>
        public CombinedContainerTopShape(int id, IDElement parent)
            : base(id, parent)
        {
        }

        /// <summary>
        /// Returns the offset of the IDElement where it is to be placed.
        /// </summary>
        /// <param name="de">The IDElement for which the offset is queried.</param>
        public override Point getChildOffset(IDElement de)
        {
            Point result = base.getChildOffset(de);
            // Compartment placement takes priority. The inner content shape is used only when the
            // base returns Point.Empty, which also covers a compartment that really sits at (0,0).
            if (false == result.Equals(System.Drawing.Point.Empty))
            {
                return result;
            }

            result = this.ContentShape.Location;
            return result;
        }

        /// <summary>
        /// Adds a IDElement in the appropriate compartment.
        /// </summary>
        /// <param name="diagElem">IDElement to be added.</param>
        /// <param name="regId">string by which the elements identificator is to be used for addition.</param>
        public override bool addDiagramElement(IDElement diagElem, string regId)
        {
            // Elements whose regId has no compartment always go to the inner container, so this
            // override never returns false.
            bool result = base.addDiagramElement(diagElem, regId);
            if (true == result)
            {
                return result;
            }

            this.ContentShape.DefaultContainer.add(diagElem);
            result = true;

            return result;
        }

        /// <summary>
        /// Removes a IDElement from the appropriate compartment.
        /// </summary>
        /// <param name="diagElem">IDElement to be removed.</param>
        public override bool removeDiagramElement(IDElement diagElem)
        {
            // The inner container is tried only when no compartment removed the element.
            bool result = base.removeDiagramElement(diagElem);
            if (result== false)
            {
                result = this.ContentShape.DefaultContainer.remove(diagElem);
            }

            return result;
        }

        /// <summary>
        /// The inner container shape.
        /// </summary>
        protected ContainerNodeShape ContentShape
        {
            get
            {
                // First access builds the inner shape with a resize-on-add container and the
                // preferred size, then registers it. Assigning through the setter skips all of
                // this.
                if (null == m_ContentShape)
                {
                    m_ContentShape = new ContainerNodeShape();
                    m_ContentShape.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
                    m_ContentShape.DefaultContainer = new SimpleLayoutableShapeContainer(m_ContentShape, this.createContentContainerLayout(), Elrevia.Together.DrawingSurface.LCFlags.RESIZE_CONTAINER_ON_ADD);
                    this.m_ContentShape.PreferredSize = this.ContentPreferredSize;
                    this.registerDiagramElementContainer(m_ContentShape);
                }

                return m_ContentShape;
            }
            set
            {
                m_ContentShape = value;
            }
        }
        
        /// <summary>
        /// Creates the layout of the inner container.
        /// </summary>
        protected virtual IShapeLayout createContentContainerLayout()
        {
            return new XYLayout();
        }

        /// <summary>
        /// Gets the preferred size of the inner container.
        /// </summary>
        protected virtual System.Drawing.Size ContentPreferredSize
        {
            get
            {
                // Default inner area is 70 by 30.
                return new System.Drawing.Size(70, 30);
            }
        }
    }
}
