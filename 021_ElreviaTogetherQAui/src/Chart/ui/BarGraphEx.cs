using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.QAui.Chart.Model;

namespace Elrevia.Together.QAui.Chart.ui
{
	/// <summary>
	/// Bar chart of one series: a bar per point, with the series' lower and upper limits drawn as
	/// lines across the chart. Bars below the lower limit are blue, bars above a non-zero upper
	/// limit are red.
	/// </summary>
	internal class BarGraphEx : Control
	{
		private const int MARGIN = 40;
		private const int BAR_STEP = 24;
		private const int LABEL_HEIGHT = 80;

		private ChartSeries myModel;

		internal BarGraphEx()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public ChartSeries Model
		{
			get
			{
				return myModel;
			}
			set
			{
				myModel = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Width that shows every bar at its full step; the height is kept.
		/// </summary>
		internal Size getDefaultSize()
		{
			int points = myModel == null ? 0 : myModel.NumPoints;
			return new Size(Math.Max(292, 2 * MARGIN + points * BAR_STEP), Math.Max(260, Height));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			update(e.Graphics);
		}

		/// <summary>
		/// Draws the whole chart onto g, in the control's current size.
		/// </summary>
		internal void update(Graphics g)
		{
			Rectangle bounds = new Rectangle(0, 0, Width, Height);
			using (Brush back = new SolidBrush(BackColor))
			{
				g.FillRectangle(back, bounds);
			}
			if (myModel == null)
			{
				return;
			}
			Font font = Font;
			g.DrawString(myModel.getSeriesLabel(), font, Brushes.Black, MARGIN, 4);

			int points = myModel.NumPoints;
			int top = MARGIN;
			int bottom = Height - LABEL_HEIGHT;
			int plotHeight = Math.Max(1, bottom - top);
			double low = myModel.getLowerLimit(0);
			double up = myModel.getUpperLimit(0);
			double max = Math.Max(up, low);
			for (int i = 0; i < points; i++)
			{
				max = Math.Max(max, myModel.getValue(i));
			}
			if (max <= 0)
			{
				max = 1;
			}
			max *= 1.1;

			g.DrawLine(Pens.Black, MARGIN, top, MARGIN, bottom);
			g.DrawLine(Pens.Black, MARGIN, bottom, Width - MARGIN / 2, bottom);
			g.DrawString(max.ToString("0.#"), font, Brushes.Black, 2, top - font.Height / 2);
			g.DrawString("0", font, Brushes.Black, 2, bottom - font.Height / 2);

			float step = points == 0 ? BAR_STEP : Math.Max(4f, (float)(Width - MARGIN * 3 / 2) / points);
			for (int i = 0; i < points; i++)
			{
				double value = myModel.getValue(i);
				int barHeight = (int)(plotHeight * value / max);
				float x = MARGIN + i * step + 2;
				Brush brush = Brushes.SteelBlue;
				if (value < low)
				{
					brush = Brushes.Blue;
				}
				if (up > 0 && value > up)
				{
					brush = Brushes.Red;
				}
				g.FillRectangle(brush, x, bottom - barHeight, Math.Max(1f, step - 4), barHeight);
				// The label runs downwards below its bar, turned a quarter to the right.
				System.Drawing.Drawing2D.GraphicsState state = g.Save();
				g.TranslateTransform(x + font.Height, bottom + 2);
				g.RotateTransform(90);
				g.DrawString(myModel.getPointLabel(i), font, Brushes.Black, 0, 0);
				g.Restore(state);
			}
			drawLimit(g, low, max, top, plotHeight, Color.Blue);
			if (up > 0)
			{
				drawLimit(g, up, max, top, plotHeight, Color.Red);
			}
		}

		private void drawLimit(Graphics g, double limit, double max, int top, int plotHeight, Color color)
		{
			int y = top + plotHeight - (int)(plotHeight * limit / max);
			using (Pen pen = new Pen(color))
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				g.DrawLine(pen, MARGIN, y, Width - MARGIN / 2, y);
			}
		}
	}
}
