/*
 * Defines an invisible, non-selectable region that holds child shapes without layout. It draws a
 * transparent figure, has zero insets, a 50 by 40 preferred size, a minimum of zero and a very
 * large maximum, and reports level 8.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class MountingRegionShape : NoLayoutShape
    {
        public MountingRegionShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            this.PreferredSize = new System.Drawing.Size(50, 40);
            NoLayoutContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.MaximumSize = new System.Drawing.Size(9000, 90000);
            ContainsMoveOverHandles = false;
        }

        protected override AbstractFigure createFigure()
        {
            return new TransparentFigure();
        }

        public override int Level
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// Every child, whatever its reference, is offset by this region's own location.
        /// </summary>
        public override Point getChildOffset(Elrevia.Together.OpenAPI3.Model.Elements.Reference child)
        {
            return Location;
        }

        /// <summary>
        /// The region itself can never be selected, and the constructor also turns off move-over
        /// handles.
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return false;
            }
        }
    }
}
