/*
 * Shows a metric's bar chart. Open reads the file into a BarChartReader. GetControl then builds a
 * BarGraphEx, and FillModel turns the reader rows into a single ChartSeries for it. OnFileChanged
 * repeats the read and fill for a chart that already exists, then repaints it. Open must run
 * before GetControl, or no chart is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.QAui.Chart.ui;
using Elrevia.Together.QAui.Chart.Model;


namespace Elrevia.Together.QAui.MetricView {

	/// <summary>This class extend to document to present bar chart file.</summary>
	internal class BarChartDocument : ChartDocument {
		/// <summary>Control to display bar chart.</summary>
		private Control control;

		/// <summary>
		/// A new reader is made on each Open, and FillModel reads the metric header and the rows
		/// from it.
		/// </summary>
		private BarChartReader barReader;
		/// <summary>
		/// This is set true only when a read succeeds. Until then GetControl builds nothing.
		/// </summary>
		private bool isReaded;

		/// <summary>
		/// This is set by GetControl. While it is null, OnFileChanged and FillModel do nothing.
		/// </summary>
		private BarGraphEx barGraphEx;

		/// <summary>Class constructor.</summary>
		/// <param name="fileName">Name of document file.</param>
		/// <param name="manager">Document manager.</param>
		internal BarChartDocument(string fileName, QADocumentManager manager)
			: base(fileName, manager) {
		}

		public override string Type {
			get {
				return "bar";
			}
		}

		public override void Open() {
			try
			{
				barReader = new BarChartReader(FileName);
				// A missing file, or one with no Chart or node element, returns false. A value
				// that cannot be parsed as an int throws, so only the trace runs and myOpened is
				// not set.
				if (barReader.ReadDocument()) 
				{
					isReaded = true;
				}
				myOpened = true;
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}
			}
		}

		public override void OnFileChanged() {
			if (barGraphEx != null)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
				{
					Tracer.Trace(Tracer.INFO, "Update Bar Graph: " + this.FileName);
				}

				// Re-reads the file, rebuilds the series and forces a repaint. Errors are only
				// traced.
				try
				{
					Open();
					FillModel();
					barGraphEx.Invalidate();
				}
				catch (Exception e)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					{
						Tracer.Trace(Tracer.ERROR, e);
					}
				}
			}
		}

		private void FillModel()
		{
			if (barGraphEx != null)
			{
				Series series = new Series(barReader.MetricID, barReader.MetricName);
				
				// Adds one dot per node row, and every dot uses the same chart-level lower and
				// upper limits. For example, three node elements with limits 0 and 10 give three
				// dots, each bounded by 0 and 10.
				for (int i = 0; i < barReader.Count; i++)
				{
					series.addDot(barReader.GetSubject(i), 
						barReader.GetSubjectFQN(i), 
						barReader.GetResult(i),
						barReader.LowerLimit,
						barReader.UpperLimit,
						"");
				}
				this.Name = barReader.MetricID;
				ChartSeries chartSeries = new ChartSeries(barReader.MetricID, series);
				barGraphEx.Model = chartSeries;
			}
		}

		public override Control GetControl() {
			// The control is built once and later calls return the cached one. The result is null
			// until a read has succeeded.
			if (control == null && isReaded) 
			{
				try
				{
					barGraphEx = new BarGraphEx();
					barGraphEx.BackColor = Color.White;
					barGraphEx.Dock = System.Windows.Forms.DockStyle.Fill;
					barGraphEx.Location = new System.Drawing.Point(0, 0);
					barGraphEx.Name = "barGraphEx";
					barGraphEx.Size = new System.Drawing.Size(292, 260);
					barGraphEx.TabIndex = 0;

					FillModel();

					control = barGraphEx;
				}
				catch (Exception e)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					{
						Tracer.Trace(Tracer.ERROR, e);
					}

					// If building fails, a docked label with the localized error text is used
					// instead, so the view still gets a control.
					Label label = new Label();
					label.Dock = DockStyle.Fill;
					label.Text = QAResources.GetString("bar.show.error");
					control = label;
				}
			}
			return control;
		}

		public override DeviceContext CreateDeviceContext() {
			return new BarDeviceContext(barGraphEx, this.Name);
		}
	}

}
