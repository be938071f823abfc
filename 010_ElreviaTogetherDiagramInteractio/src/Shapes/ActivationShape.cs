/*
 * Defines the activation bar of a sequence diagram: a fixed-width, vertically resizable container
 * shape, plus the viewmap that creates it and routes child adds and removes to it. Each update
 * refreshes three flags from the model (hyperlink, branched, invisible predecessor), and the
 * nested figure reads these flags when it paints. Children are offset by the shape's location and
 * are only ever moved vertically with it. The figure outline is always minWidth wide, whatever the
 * bounds width.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    public class ActivationViewmap : BaseViewmap
    {
        #region BaseViewmap implementation

        /// <summary>
        /// Every child of an activation gets the "Top" view, whichever reference it is.
        /// </summary>
        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            return "Top";
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // Assumes the parent is an ActivationShape; any other parent fails the cast.
            return ((ActivationShape)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ActivationShape)parent).removeDiagramElement(child);
        }

        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            return new ActivationShape(reference, parent);
        }
        #endregion
    }

    public class ActivationShape : SimpleLayoutableContainerTopShape
    {
        public const int minWidth = 10;
        public const int minHeight = 15;

        public const string INVISIBLE_PREDECESSOR = "InvisiblePredecessor";

        public bool invisiblePredecessor;
        public bool hyperlinked;
        private bool isBranched; // affects label placement
        private bool toTheLeftOfBranchAnchor; // affects label placement

        /// <summary>
        /// The shape acts as its own content shape and is not a layout root, so layout is driven
        /// from an enclosing shape.
        /// </summary>
        public ActivationShape(Reference reference, IDiagramElement parent) :
            base(reference, parent)
        {
            LayoutRoot = false;
            ContentShape = (ContainerNodeShape)this;
            DefaultContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0);
            // Size is bounded to 10x15 minimum and 500x90000 maximum.
            MinimumSize = new Size(minWidth, minHeight);
            MaximumSize = new Size(500, 90000);
        }

        protected override Elrevia.Together.DrawingSurface.Shapes.Figure.AbstractFigure createFigure()
        {
            return new ActivationGeomFigure();
        }

        protected override ILayoutableShapeContainer createDefaultContainer()
        {
            // Children are laid out with an ISLayout; the flags let additions exceed the bounds
            // and resize the container, with clipping applied after layout.
            return new SimpleLayoutableShapeContainer(
                (ContainerNodeShape)this,
                new ISLayout(false),
                LCFlags.CLIP_AFTER_LAYOUT |
                LCFlags.EXCEED_BOUNDS_ALLOWED_ON_ADD |
                LCFlags.RESIZE_ON_ADD);
        }

        #region IPolyDiagramElement Members

        /// <summary>
        /// Contributes no preferred size of its own, so its size comes from limits and resizing.
        /// </summary>
        protected override Size ContentPreferredSize { get { return Size.Empty; } }

         public override Point getChildOffset(Reference child)
        {
            // Every child uses the activation's own location as its offset.
            return Location;
        }
        #endregion

        #region TopShape Members

        /// <summary>
        /// Offers only north and south resize handles, so height can be changed by dragging but
        /// width cannot.
        /// </summary>
        protected override IList createSelfHandles()
        {
            ArrayList result = new ArrayList();

            // 2./3. north and south resize handles
            AbstractHandle resizeHandle = new NResizeHandle((INodeShape)this, RelativeLocator.N);
            resizeHandle.Type = "Resize_Element";
            result.Add(resizeHandle);

            resizeHandle = new SResizeHandle((INodeShape)this, RelativeLocator.S);
            resizeHandle.Type = "Resize_Element";
            result.Add(resizeHandle);

            // 4. reactivation

            if (ContainsMoveOverHandles)
            {
                CreateLinkHandle reactivationHandle = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.CENTER);

                // The handle's position count is tied to minWidth, the same width the figure
                // draws.
                reactivationHandle.PosiiblePositions = minWidth;
                reactivationHandle.DynamicPosition = true;
                result.Add(reactivationHandle);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Drops the horizontal part of the offset; for example, a move by (15, 20) moves children
        /// by (0, 20) only.
        /// </summary>
        protected override void childrenMoveBy(System.Drawing.Point offset)
        {
                base.childrenMoveBy(new Point(offset.X, 0));
        }

        /// <summary>
        /// Fires changed(32) only on a real transition, so assigning the same value again raises no
        /// event.
        /// </summary>
        public bool Branched { get { return isBranched; } 
            set {
                bool wasBranched = isBranched;
                isBranched = value; 
                if (wasBranched != value)
                    changed(32);
            } }

        public bool ToTheLeftOfBranchAnchor { get { return toTheLeftOfBranchAnchor; }
            set { toTheLeftOfBranchAnchor = value; }
        }
 
        protected override void doSpecificUpdate()
        {
            String url = ElementEntity.getPropertyValue("@url");
            // Any non-null @url counts, including an empty string.
            hyperlinked = url != null;
            // Branched follows whether the entity has an Anchor_Activation object value; going
            // through the property setter raises the change event.
            Branched = ElementEntity.getObjectPropertyValue("Anchor_Activation") != null;
            // True when the entity reports a predecessor but the diagram reference does not; the
            // figure then draws an extra line for it.
            invisiblePredecessor = InteractionModelUtil.HasPredecessor(ElementEntity) && !InteractionModelUtil.HasPredecessor(ElementReference);
        }

        public class ActivationGeomFigure : AbstractFigure
        {
            public ActivationGeomFigure() : base() {}

            public override System.Drawing.Point getConnectionPoint(
                Point fromPoint, 
                Rectangle displayBox)
            {
                // Links attach exactly at the requested point rather than snapping to the border.
                return fromPoint;
            }

            private ActivationShape ActivationShape
            {
                get
                {
                    // Null when the owner is not an ActivationShape; paintBorder and fillPath use
                    // this without a check.
                    return Owner as ActivationShape;
                }
            }

            public override void paintBorder(IDrawingGraphics g)
            {
                // Hyperlinked activations are drawn in blue instead of the style's foreground
                // color.
                Color foreColor = ActivationShape.hyperlinked ? Color.Blue : Style.ForegroundColor;
                paintBorder(g, new Pen(foreColor));
                Rectangle displayBox = Bounds;                
                if (ActivationShape.invisiblePredecessor)
                {
                    // Adds a vertical line one pixel inside the left edge over the full height.
                    g.DrawLine(new Pen(foreColor), displayBox.X + 1, displayBox.Y, displayBox.X + 1, displayBox.Bottom);
                }
            }

            protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
            {
                // Traces a rectangle of fixed width; for bounds starting at Left 100, the outline
                // runs from x 100 to x 110 regardless of the bounds' width.
                pathContainer.addPoint(bounds.Left, bounds.Top);
                pathContainer.addPoint(bounds.Left + ActivationShape.minWidth, bounds.Top);
                pathContainer.addPoint(bounds.Left + ActivationShape.minWidth, bounds.Bottom);
                pathContainer.addPoint(bounds.Left, bounds.Bottom);
            }

            protected override AbstractFigure cloneFigure()
            {
                return new ActivationGeomFigure();
            }
        }
    }
}
