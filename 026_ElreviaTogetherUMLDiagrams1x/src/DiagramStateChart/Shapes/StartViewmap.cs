/*
 * Supplies the start-state node. StartViewmap creates a StartShape, a fixed 20×20 top shape drawn
 * with a plain EllipseFigure, with one dynamically placed link-creation handle and no default
 * container.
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

    public class StartViewmap : MutableNodeViewmap
    {
        protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent )
        {
            return new StartShape( reference, parent );
        }
    }

    public class StartShape : TopShape
    {
        #region Construction and Initialization

        public StartShape( Reference reference, IDiagramElement parent )
            : base( reference, parent )
        {
            // Equal maximum, minimum and current sizes, with Resizable false, pin the node at 20
            // by 20 pixels.
            this.MaximumSize = new Size( 20, 20 );
            this.MinimumSize = new Size( 20, 20 );
            this.Size = new Size( 20, 20 );
            this.Resizable = false;
        }

        #endregion // Construction and Initialization

        #region Shape Implementation

        protected override AbstractFigure createFigure()
        {
            return new EllipseFigure();
        }

        protected override void createLinkHandles( ArrayList selfHandles )
        {
            // Passes true where EndShape passes false; the alignment is the same Dynamic value.
            selfHandles.Add( new CreateLinkHandle( this, true, CreateLinkHandle.PositionAlignment.Dynamic ) );
        }

        protected override ILayoutableShapeContainer createDefaultContainer()
        {
            // Returns null, as EndShape does, so no default container is created.
            return null;
        }

        #endregion // Shape Implementation
    }
}
