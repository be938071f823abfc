/*
 * Rubber-band selection that scrolls the view while the pointer sits near an edge and hands the
 * finished area to a subclass. MouseDown and MouseDrag record the pointer as LastActualPoint, and
 * MouseDown also starts the AutoScroller. Each scroller tick calls OnScroll, which moves that
 * point by the scroll step and redraws the band. MouseUp stops scrolling and, unless the button is
 * released on the anchor, normalises the band and calls PerformActionOnArea.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Tools
{
	public abstract class SelectAreaTool : RubberBandTool, IAutoScrollClient
	{
		private AutoScroller myScroller;
		private Rectangle myAbsoluteArea = Rectangle.Empty;
		private Point myLastPoint;
		
		public SelectAreaTool()
		{
			myScroller = new AutoScroller(this);
		}
		
		public override void MouseDown(MouseEventArgs evt)
		{
			base.MouseDown(evt);
			LastActualPoint = new Point(evt.X, evt.Y);
			AutoScrollEnabled = true;
		}
		
		public override void MouseUp(MouseEventArgs evt)
		{
			AutoScrollEnabled = false;
			base.MouseUp(evt);
			// A click without movement leaves the area zero-sized, so no action is performed.
			if( evt.X != Anchor.X || evt.Y != Anchor.Y)
			{
				calculateAbsoluteArea();
				PerformActionOnArea(false);
			}
		}
		
		public override void MouseDrag(MouseEventArgs evt)
		{
			base.MouseDrag(evt);
			LastActualPoint = new Point(evt.X, evt.Y);
		}
		
		public override void deactivate()
		{
			base.deactivate();
			AutoScrollEnabled = false;
		}
		
		protected abstract void PerformActionOnArea(bool toggle);
		
		private bool insideSelectedArea(Rectangle shapeBox)
		{
			return myAbsoluteArea.IntersectsWith(shapeBox);
		}
		
		public virtual void OnScroll(Point location, Point delta)
		{
			LastActualPoint = new Point(location.X+delta.X, location.Y+delta.Y);
			RubberBand(Anchor, myLastPoint);
		}
		
		private bool AutoScrollEnabled
		{
			get
			{
				return myScroller.AutoScrollEnabled;
			}
			set
			{
				myScroller.AutoScrollEnabled = value;
			}
		}
		
		public virtual Point LastActualPoint
		{
			get
			{
				return myLastPoint;
			}
			set
			{
				myLastPoint = value;
			}
		}
		
		protected void calculateAbsoluteArea()
		{
			int x, y, width, height;
			
			x = SelectedArea.X;
			y = SelectedArea.Y;
			width = SelectedArea.Width;
			// Example: X 50 with Width -30 becomes X 20 with Width 30, so AbsoluteArea never has a
			// negative size.
			if(width <0)
			{
				x += width;
				width = Math.Abs(width);
			}
			
			height = SelectedArea.Height;
			if(height < 0)
			{
				y += height;
				height = Math.Abs(height);
			}

			myAbsoluteArea = new Rectangle(x, y, width, height);
		}
		
		protected Rectangle AbsoluteArea
		{
			get
			{
				return myAbsoluteArea;
			}
		}
	}
}
