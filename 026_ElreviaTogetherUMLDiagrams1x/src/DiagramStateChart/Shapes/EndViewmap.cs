/*
 * Supplies the end-state node. EndViewmap creates an EndShape, a fixed 20×20 top shape drawn by a
 * private figure as a filled disc inside a ring, both in the style's foreground colour. The shape
 * gets one dynamically placed link-creation handle and no default container.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
    using Elrevia.Together.DrawingSurface;
    using Elrevia.Together.DrawingSurface.Shapes.Figure;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using System.Collections;
    using Elrevia.Together.Diagram.Basics.Diagram.Tools;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class EndViewmap : MutableNodeViewmap
    {
        protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent )
        {
            return new EndShape( reference, parent );
        }
    }

    public class EndShape : TopShape
    {
        #region Construction and Initialization

        public EndShape( Reference reference, IDiagramElement parent )
            : base( reference, parent )
        {
            // Equal maximum, minimum and current sizes, together with Resizable false, keep the
            // node at exactly 20 by 20 pixels.
            this.MaximumSize = new Size( 20, 20 );
            this.MinimumSize = new Size( 20, 20 );
            this.Size = new Size( 20, 20 );
            this.Resizable = false;
        }

        #endregion // Construction and Initialization

        #region Specific Shape Behavior

        protected override AbstractFigure createFigure()
        {
            return new EndShapeFigure();
        }

        protected override void createLinkHandles( ArrayList selfHandles )
        {
            // This is the only handle. It passes false where StartShape passes true, and is
            // otherwise configured the same way.
            selfHandles.Add( new CreateLinkHandle( this, false, CreateLinkHandle.PositionAlignment.Dynamic ) );
        }

        protected override ILayoutableShapeContainer createDefaultContainer()
        {
            // Returning null means no default container is created for this shape.
            return null;
        }

        #endregion // Specific Shape Behavior

        #region Inner Classes

        /// <summary>
        /// EndShape figure
        /// </summary>
        private class EndShapeFigure : EllipseFigure
        {
            /// <summary>
            /// Fills an ellipse inset 3 pixels on every side, then outlines the full bounds with a
            /// 2-pixel pen of the same colour. For 20×20 bounds at (0,0), the disc is 14×14 at
            /// (3,3).
            /// </summary>
            public override void paintBackground( IDrawingGraphics g )
            {
                Color color = this.Style.ForegroundColor;
                Rectangle rect = this.Bounds;
                Rectangle rectInner = new Rectangle( rect.X + 3, rect.Y + 3, rect.Width - 6, rect.Height - 6 );
                g.FillEllipse( new SolidBrush( color ), rectInner );
                g.DrawEllipse( new Pen( color, 2 ), rect );
            }

            /// <summary>
            /// Left empty so that no separate border is painted. The ring drawn in paintBackground
            /// serves as the outline.
            /// </summary>
            public override void paintBorder( IDrawingGraphics g )
            {
            }
        }

        #endregion // Inner Classes
    }
}
