/*
 * Represents an axis-aligned rectangle. The point test uses the stored bounds alone, while the
 * path container given at construction, such as the closed rectangle LayoutItemFactory builds,
 * supplies the outline for intersections. setBounds leaves that outline where it was, and clones
 * share the container.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class RectangleLayoutItem : AbstractLayoutItem
	{
		
		private Rectangle myBounds;
		private IPathContainer myContainer;

		internal RectangleLayoutItem(Rectangle bounds, IPathContainer container)
		{
			myBounds = bounds;
			myContainer = container;
		}

		public override bool isRectangular()
		{
			return true;
		}

		public override Rectangle getBounds()
		{
			return myBounds;
		}

		public override void setBounds(Rectangle bounds)
		{
			myBounds = bounds;
		}

		public override bool contains (int x, int y)
		{
			// Rectangle.Contains excludes the right and bottom edges: for bounds (0,0,10,10), the
			// point (10,5) is outside.
			return myBounds.Contains(x, y);
		}

		public override ILayoutItem clone()
		{
			return new RectangleLayoutItem(myBounds, myContainer);
		}

		public override void Dispose ()
		{
			myContainer = null;
		}

		protected override IPathContainer getPathContainer()
		{
			return myContainer;
		}
	}
}
