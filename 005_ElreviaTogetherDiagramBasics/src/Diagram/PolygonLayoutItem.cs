/*
 * Holds a polygon outline and its bounding rectangle as given at construction. setBounds changes
 * only the stored rectangle and leaves the outline points as they are. contains passes both to
 * AbstractFigure.Contains, so the hit test of a moved polygon depends on how that helper combines
 * them. clone shares the same path container, and Dispose clears only this item's reference to it.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class PolygonLayoutItem : AbstractLayoutItem 
	{

		private Rectangle myBounds;
		private IPathContainer myPathContainer;
		
		public PolygonLayoutItem(Rectangle bounds, IPathContainer container)
		{
			myBounds = bounds;
			myPathContainer = container;
		}

		public override bool isRectangular()
		{
			return false; 
		}

		public override Rectangle getBounds()
		{
			return myBounds;
		}

		public override void setBounds(Rectangle bounds)
		{
			myBounds = bounds;
		}

		public override ILayoutItem clone ()
		{
			return new PolygonLayoutItem(myBounds, myPathContainer);
		}

		public override void Dispose ()
		{
			myPathContainer= null;
		}

		protected override IPathContainer getPathContainer()
		{
			return myPathContainer;
		}

		public override bool contains(int x, int y)
		{
			return AbstractFigure.Contains(x, y, myBounds, myPathContainer);
		}
	}
}
