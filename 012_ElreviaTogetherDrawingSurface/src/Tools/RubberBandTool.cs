/*
 * Draws a dashed selection rectangle between the drag anchor and the pointer with XOR drawing, and
 * erases the previous one by drawing it again before each new one.
 */
using Elrevia.Together.DrawingSurface.Util;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Tools
{
	public class RubberBandTool : BaseTool
	{
		private Rectangle mySelectedArea;
		private Pen pen;
		
		public RubberBandTool()
		{
			pen = new Pen(Color.Black);
			pen.DashStyle = DashStyle.Dash;
		}
		
		public override void MouseDown(MouseEventArgs evt)
		{
			base.MouseDown(evt);
			// A zero-size band at the anchor gives the first MouseDrag's erase a rectangle to
			// cancel.
			RubberBand(Anchor, Anchor);
		}
		
		public override void MouseDrag(MouseEventArgs evt)
		{
			base.MouseDrag(evt);
			EraseRubberBand();
			RubberBand(Anchor, new Point(evt.X,evt.Y));
		}
		
		public override void deactivate()
		{
			base.deactivate();
			EraseRubberBand();
		}
		
		protected void RubberBand(Point p1, Point p2) 
		{
			// Width and height go negative when the pointer is left of or above the anchor; anchor
			// (50,50) and pointer (20,30) give -30 by -20.
			mySelectedArea = new Rectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
			DrawXORRect(mySelectedArea);
		}
		
		protected void EraseRubberBand()
		{			
			DrawXORRect(mySelectedArea);
		}
		
		private void DrawXORRect(Rectangle r)
		{
			DrawingView.getViewGraphics().DrawXORRectangle(pen,r);
		}
		
		protected Rectangle SelectedArea
		{
			get
			{
				return mySelectedArea;
			}
		}
	}
}
