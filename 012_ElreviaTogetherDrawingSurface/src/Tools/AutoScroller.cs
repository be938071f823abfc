/*
 * Scrolls the drawing view while a drag holds the pointer near an edge of the visible area. A 50
 * ms Windows Forms timer runs only while AutoScrollEnabled is true. Each tick reads the client's
 * LastActualPoint, and checkAutoScroll turns it into a step for each axis. autoMouseDrag then
 * shifts the view's DrawingOffset by that step and reports it back through the client's OnScroll.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Tools
{
	public class AutoScroller
	{
		/// <summary>
		/// Largest shift per tick on each axis; the shift is smaller when less room is left before
		/// the offset limit.
		/// </summary>
		private static int AUTO_STEP = 16;
		/// <summary>
		/// Depth of the band along each edge that triggers scrolling, converted with
		/// ZoomHelper.unscale before use.
		/// </summary>
		private static int AUTO_DIST = 16;
		
		private IAutoScrollClient myScrollClient;
		private System.Windows.Forms.Timer timer;
		private bool myAutoScroll;
		
		public AutoScroller(IAutoScrollClient scrollClient)
		{
			myScrollClient = scrollClient;
			
			timer = new System.Windows.Forms.Timer();
			timer.Tick +=new EventHandler(OnTimer);
			timer.Interval = 50;
		}
		
		public bool AutoScrollEnabled
		{
			get
			{
				return myAutoScroll;
			}
			set
			{
				myAutoScroll = value;
				timer.Enabled = value;
			}
		}
		
		private void autoMouseDrag(Point location)
		{
			Point delta = checkAutoScroll(location.X, location.Y);
			// An empty delta means the point lies in no edge band or the offset is already at its
			// limit, so neither the view nor the client is touched.
			if(delta == Point.Empty)
				return ;
			Point offset = DrawingView.DrawingOffset;
			// delta is calculated regarding scaled offset.
			Point dDelta = ZoomHelper.roundScale(delta, DrawingView.ZoomFactor);
			
			DrawingView.DrawingOffset = new Point(offset.X + dDelta.X, offset.Y + dDelta.Y);
			myScrollClient.OnScroll(location, delta);
		}
		
		private Point checkAutoScroll(int x, int y)
		{
			Point delta = Point.Empty;
			
			Point maxOff = ZoomHelper.unscale(DrawingView.MaximumOffset, DrawingView.ZoomFactor);
			Point minOff = ZoomHelper.unscale(DrawingView.MinimumOffset, DrawingView.ZoomFactor);
			// If there is nothing to do, just return Empty Point.
			if(maxOff.IsEmpty && minOff.IsEmpty)
				return delta;
			
			Point offset = ZoomHelper.unscale(DrawingView.DrawingOffset, DrawingView.ZoomFactor);
			Rectangle bounds = ZoomHelper.unscale(DrawingView.ControlVisibleBounds, DrawingView.ZoomFactor);
			int distance = ZoomHelper.unscale(AUTO_DIST, DrawingView.ZoomFactor);
			int step = AUTO_STEP;
			
			int right = maxOff.X - offset.X;
			int left = offset.X - minOff.X;
			
			if(right > 0 && x > bounds.Right + offset.X - distance)
			{
				// Example: maxOff.X 100 and offset.X 90 give right 10, which is below the step of
				// 16, so delta.X is 10; the next tick finds right 0 and stops scrolling that way.
				if(right > step)
					delta.X = step;
				else
					delta.X = right;
			}
			else if(left > 0 && x < offset.X + distance)
			{
				if(left > step)
					delta.X = -step;
				else
					delta.X = -left;
			}
			
			int bottom = maxOff.Y - offset.Y;
			int top = offset.Y - minOff.Y;
			
			if(bottom > 0 && y > bounds.Bottom + offset.Y - distance)
			{
				if(bottom > step)
					delta.Y = step;
				else
					delta.Y = bottom;
			}
			else if(top > 0 && y < offset.Y + distance)
			{
				if(top > step)
					delta.Y = -step;
				else
					delta.Y = -top;
			}
			
			return delta;
		}
		
		private void OnTimer(Object sender, EventArgs args) 
		{
			lock (this)
				autoMouseDrag(LastPoint);
		}
		
		private IDrawingView DrawingView
		{
			get
			{
				return myScrollClient.DrawingView;
			}
		}

		protected Point LastPoint
		{
			get
			{
				return myScrollClient.LastActualPoint;
			}
		}
	}
}
