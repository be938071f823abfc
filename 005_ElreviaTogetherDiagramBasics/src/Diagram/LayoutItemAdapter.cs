/*
 * Exposes a live figure holder as a layout item: bounds, the point test and the outline all read
 * from or write back to the holder and its layout figure, so moving the item moves the shape.
 * clone takes a detached snapshot as a LayoutItemAdapterClone that holds the same figure and the
 * current bounds. Dispose drops the holder, after which any other call throws a
 * NullReferenceException.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class LayoutItemAdapter : AbstractLayoutItem
	{
		private ILayoutFigureHolder myLayoutFigureHolder;

		
		public LayoutItemAdapter (ILayoutFigureHolder layoutFigureHolder)
		{
			myLayoutFigureHolder = layoutFigureHolder;
		}

		public override void Dispose() 
		{
			myLayoutFigureHolder = null;
		}

		public override bool isRectangular()
		{
			return myLayoutFigureHolder.LayoutFigure.isRectangular();
		}

		public override Rectangle getBounds()
		{
			return myLayoutFigureHolder.getBounds();
		}

		protected override IPathContainer getPathContainer()
		{
			return myLayoutFigureHolder.LayoutFigure.getPathContainer();
		}

		public override void setBounds(Rectangle bounds)
		{
			myLayoutFigureHolder.setBounds(bounds);
		}

		public override bool contains(int x, int y)
		{
			return myLayoutFigureHolder.LayoutFigure.Contains(x, y);
		}

		public override ILayoutItem clone ()
		{
			return new LayoutItemAdapterClone(myLayoutFigureHolder.LayoutFigure, getBounds());
		}
	}
}
