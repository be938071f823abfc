/*
 * Draws a mounting link that is painted ten layers higher, ends in a small circle and can be
 * grabbed only near its source point. Its one handle, at index 1, routes the link's destination
 * and is drawn as a semi-transparent square outline.
 */
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
	public class MountingLinkShape : DiagramLinkShape
	{
		public MountingLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
			: base(reference, parent, source, dest)
		{
			PaintLayerShift += 10;
		}

		public override int Level
		{
			get
			{
				return 10;
			}
		}

		protected override void updateStyle()
		{
            // Links that end on an SD20_InteractionOperand get no circle end decoration; every
            // other link gets a circle of size 4.
            if(!"SD20_InteractionOperand".Equals(Destination.getMetaclass()))
                LinkStyle.EndDecoration = new CircleDecor(4);
		}

		protected override bool containsPointSelf(int x, int y, VisibleRequest visibleRequest)
		{
			// Hit-testing ignores the link's path. An empty rectangle at the source point,
			// inflated by 6, reaches from 6 pixels left of and above that point to 5 right of and
			// below it, because Contains excludes the right and bottom edges.
			Rectangle rect = new Rectangle(SourcePoint, Size.Empty);
			rect.Inflate(new Size(6, 6));
			return rect.Contains(x, y);
		}

		protected override void constructHandles()
		{
			addHandle(new MountingHandle(this, 1, "Route_Link_Dest"), 1);
		}

		private class MountingHandle : LazyLinkHandle
		{
			internal MountingHandle(ILinkShape link, int index, string type)
				: base(link, index, type)
			{
				Size = new Size(8, 8);
			}

			public override void paint(IDrawingGraphics g)
			{
				Pen pen = new Pen(Color.FromArgb(140, 0, 50, 140), 2);
				Rectangle bounds = DisplayBox;
				bounds.Offset(-1, -1);
				g.DrawRectangle(pen, bounds);
			}
		}
	}
}
