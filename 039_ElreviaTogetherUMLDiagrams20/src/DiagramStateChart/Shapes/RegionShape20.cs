/*
 * Draws a region as a container with no border or shadow. Its content shape lays out children by
 * coordinates and takes the region's spare space. Children are painted clipped to the region's
 * display box: a paint step queued before them saves the current clip and narrows it, and one
 * queued after them restores it, passing the saved clip through a field. The selection outline is
 * queued as its own paint step, and the shape offers no handles of its own.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.OpenAPI3.Commands;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    /// <summary>
    /// UML 2.0 Region Shape
    /// </summary>
    public class RegionShape20 : SimpleLayoutableContainerTopShape
    {
        /// <summary>
        /// Bit of the graphics mode that marks static painting; while it is set, no selection
        /// outline is drawn.
        /// </summary>
        private const int PAINT_STATIC = 1;

        /// <summary>
        /// Holds the clip saved by paintBeforeChildren until paintAfterChildren restores it, so the
        /// two steps must stay paired around the children.
        /// </summary>
        private Rectangle myOldClip = Rectangle.Empty;

        public RegionShape20(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            this.DefaultContainer.add(
                this.ContentShape,
                new Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints(Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE));

            this.LayoutRoot = false;
            this.Movable = true;
        }

        protected override ShapeStyle createStyle()
        {
            return new RegionStyle();
        }

        protected override LayoutableShapeContainer createContentContainer(ContainerNodeShape contentShape)
        {
            return new SimpleLayoutableShapeContainer(contentShape, new XYLayout(), (LCFlags)2);
        }

        public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            base.putPaint(ls, g, parentLayer);
            ls.put(new Paint(this.paintSelection), getPaintLayer(parentLayer));
        }

        protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            // The narrowing step is queued before the children and the restoring step after them,
            // so only the children are clipped.
            ls.put(new Paint(this.paintBeforeChildren), getPaintLayer(parentLayer));
            base.putChildren(ls, g, parentLayer);
            ls.put(new Paint(this.paintAfterChildren), getPaintLayer(parentLayer));
        }

        private void paintBeforeChildren(IDrawingGraphics g)
        {
            myOldClip = g.GetClip();
            g.IntersectClip(this.DisplayBox);
        }

        private void paintAfterChildren(IDrawingGraphics g)
        {
            g.SetClip(myOldClip);
        }

        protected virtual void paintSelection(IDrawingGraphics g)
        {
            if ((g.Mode & PAINT_STATIC) == 0 && Selected)
            {
                // The outline reuses the figure's border path with a 2-pixel pen in the selection
                // color, since the style turns the normal border off.
                this.GeomFigure.paintBorder(g, new Pen(SelectionColor, 2));
            }
        }

        protected override IList createSelfHandles()
        {
            // No self handles, so a selected region shows only its outline and cannot be resized
            // through handles of its own.
            return EMPTY_COLLECTION;
        }

        class RegionStyle : DynamicShapeStyle
        {
            static Hashtable table;

            static RegionStyle()
            {
                // The table is static, so every region style starts from the same shared state.
                table = new Hashtable(3, 1F);
                table[ShapeStyleProperties.DrawBorder] = false;
                table[ShapeStyleProperties.DrawShadow] = false;
            }

            protected override Hashtable getInitialState()
            {
                return table;
            }
        }
    }
}
