using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.QAui.Chart.Model;

namespace Elrevia.Together.QAui.Chart.ui
{
	/// <summary>
	/// Kiviat (radar) chart of one series: an axis per point, each scaled to its own maximum, with
	/// the values joined into a polygon and the lower and upper limits drawn as polygons of their
	/// own.
	/// </summary>
	internal class KiviatChart : Control
	{
		private const int MARGIN = 50;

		private ChartSeries myModel;

		internal KiviatChart()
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

		protected override void OnPaint(PaintEventArgs e)
		{
			update(e.Graphics);
		}

		/// <summary>
		/// Draws the whole chart onto g, in the control's current size.
		/// </summary>
		internal void update(Graphics g)
		{
			using (Brush back = new SolidBrush(BackColor))
			{
				g.FillRectangle(back, 0, 0, Width, Height);
			}
			if (myModel == null)
			{
				return;
			}
			Font font = Font;
			g.DrawString(myModel.getSeriesLabel(), font, Brushes.Black, 4, 4);

			int points = myModel.NumPoints;
			if (points == 0)
			{
				return;
			}
			PointF center = new PointF(Width / 2f, Height / 2f);
			float radius = Math.Max(1f, Math.Min(Width, Height) / 2f - MARGIN);

			PointF[] values = new PointF[points];
			PointF[] lows = new PointF[points];
			PointF[] ups = new PointF[points];
			bool hasUp = false;
			for (int i = 0; i < points; i++)
			{
				double value = myModel.getValue(i);
				double low = myModel.getLowerLimit(i);
				double up = myModel.getUpperLimit(i);
				hasUp |= up > 0;
				double max = Math.Max(Math.Max(value, low), up) * 1.1;
				if (max <= 0)
				{
					max = 1;
				}
				double angle = -Math.PI / 2 + 2 * Math.PI * i / points;
				PointF end = onAxis(center, radius, angle, 1);
				g.DrawLine(Pens.Gray, center, end);
				g.DrawString(myModel.getPointLabel(i), font, Brushes.Black, end);
				values[i] = onAxis(center, radius, angle, value / max);
				lows[i] = onAxis(center, radius, angle, low / max);
				ups[i] = onAxis(center, radius, angle, up / max);
			}
			if (points > 2)
			{
				using (Brush fill = new SolidBrush(Color.FromArgb(96, Color.Green)))
				{
					g.FillPolygon(fill, values);
				}
				g.DrawPolygon(Pens.Green, values);
				g.DrawPolygon(Pens.Blue, lows);
				if (hasUp)
				{
					g.DrawPolygon(Pens.Red, ups);
				}
			}
			else
			{
				g.DrawLines(Pens.Green, points == 1 ? new PointF[] { center, values[0] } : values);
			}
		}

		private static PointF onAxis(PointF center, float radius, double angle, double part)
		{
			return new PointF(center.X + (float)(radius * part * Math.Cos(angle)),
				center.Y + (float)(radius * part * Math.Sin(angle)));
		}
	}
}
