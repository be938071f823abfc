/*
 * Represents a figure at bounds stored here, detached from any holder, so layout can move and
 * resize it without changing the diagram. The figure computes its outline and point test from
 * myBounds on each call, so setBounds alone updates both. clone shares the figure reference and
 * copies the bounds, which is a value type.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class LayoutItemAdapterClone : AbstractLayoutItem
	{
		private Elrevia.Together.DrawingSurface.Shapes.Figure.AbstractFigure myLayoutFigure;
		private Rectangle myBounds;

		public LayoutItemAdapterClone(AbstractFigure layoutFigure, Rectangle bounds)
		{
			myLayoutFigure = layoutFigure;
			myBounds = bounds;
		}

		public override void Dispose() 
		{
			myLayoutFigure = null;
		}

		public override bool isRectangular()
		{
			return myLayoutFigure.isRectangular();
		}

		public override Rectangle getBounds()
		{
			return myBounds;
		}

		protected override IPathContainer getPathContainer()
		{
			return myLayoutFigure.getPathContainer(myBounds);
		}

		public override void setBounds(Rectangle bounds)
		{
			myBounds = bounds;
		}

		public override bool contains(int x, int y)
		{
			return myLayoutFigure.Contains(x, y, myBounds);
		}

		public override ILayoutItem clone ()
		{
			return new LayoutItemAdapterClone(myLayoutFigure, myBounds);
		}
	}
}
