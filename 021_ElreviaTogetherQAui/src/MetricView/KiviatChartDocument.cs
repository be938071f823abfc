/*
 * Shows a kiviat chart for one subject. Open reads the file into a KiviatChartReader. GetControl
 * builds a KiviatChart, and FillModel loads it with one dot per metric. OnFileChanged re-reads and
 * repaints a chart that already exists. specificClose drops the reader and disposes the chart.
 * Printing draws the chart onto the page the user picks in the print dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Elrevia.Together.QAui.Chart.ui;
using Elrevia.Together.QAui.Chart.Model;

namespace Elrevia.Together.QAui.MetricView {

	/// <summary>This class extend to document to present kiviat chart file.</summary>
	internal class KiviatChartDocument : ChartDocument {
		/// <summary>Control to display kiviat chart.</summary>
		private Control control;

		/// <summary>
		/// A new reader is made on each Open. It holds the per-metric values, limits and chup
		/// strings.
		/// </summary>
		private KiviatChartReader kiviatReader;
		/// <summary>
		/// This is set true only after a successful read, and GetControl needs it.
		/// </summary>
		private bool isReaded;

		/// <summary>
		/// This is created by GetControl and released by specificClose. CanPrint and OnFileChanged
		/// act only while it is set.
		/// </summary>
		private KiviatChart kiviatChart;

		/// <summary>Class constructor.</summary>
		/// <param name="fileName">Name of document file.</param>
		/// <param name="manager">Document manager.</param>
		internal KiviatChartDocument(string fileName, QADocumentManager manager)
			: base(fileName, manager) {
		}

		public override string Type {
			get {
				return "kiviat";
			}
		}

		public override void Open() {
			try
			{
				kiviatReader = new KiviatChartReader(FileName);
				if (kiviatReader.ReadDocument()) 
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

		/// <summary>
		/// Disposes the chart's window resources and clears both references, so CanPrint returns
		/// false afterwards.
		/// </summary>
		protected override void specificClose() {
			kiviatReader = null;
			if (kiviatChart != null) {
				kiviatChart.Dispose();
			}
			kiviatChart = null;
		}

		public override void OnFileChanged() {
			if (kiviatChart != null)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
				{
					Tracer.Trace(Tracer.INFO, "Update Bar Graph: " + this.FileName);
				}

				// Re-reads the file, rebuilds the series and invalidates the chart so it repaints.
				// Errors are only traced.
				try
				{
					Open();
					FillModel();
					kiviatChart.Invalidate();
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
			if (kiviatChart != null)
			{
				Series series = new Series(kiviatReader.Subject, kiviatReader.SubjectFQN);
				
				// Unlike the bar chart, each dot takes its own limits and chup string. For
				// example, two node elements with limits 0 and 5 and then 10 and 20 give two dots
				// with those separate ranges.
				for (int i = 0; i < kiviatReader.Count; i++)
				{
					series.addDot(kiviatReader.GetMetricID(i), 
						kiviatReader.GetMetricName(i), 
						kiviatReader.GetResult(i),
						kiviatReader.GetLowerLimit(i),
						kiviatReader.GetUpperLimit(i),
						kiviatReader.GetChildrenUpper(i));
				}
				this.Name = kiviatReader.Subject;
				ChartSeries chartSeries = new ChartSeries(kiviatReader.Subject, series);
				kiviatChart.Model = chartSeries;
			}
		}

		public override Control GetControl() {
			// The control is built once and cached. It stays null until a read has succeeded, and
			// a failure while building puts an error label in its place.
			if (control == null && isReaded) 
			{
				try
				{
					kiviatChart = new KiviatChart();
					kiviatChart.BackColor = Color.White;
					kiviatChart.Dock = System.Windows.Forms.DockStyle.Fill;
					kiviatChart.Location = new System.Drawing.Point(0, 0);
					kiviatChart.Name = "kiviatChart";
					kiviatChart.Size = new System.Drawing.Size(292, 260);
					kiviatChart.TabIndex = 0;

					FillModel();

					control = kiviatChart;
				}
				catch (Exception e)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					{
						Tracer.Trace(Tracer.ERROR, e);
					}

					Label label = new Label();
					label.Dock = DockStyle.Fill;
					label.Text = QAResources.GetString("kiviat.show.error");
					control = label;
				}
			}
			return control;
		}

		public KiviatChart KiviatChart {
			get {
				return kiviatChart;
			}
		}

		public override DeviceContext CreateDeviceContext() {
			return new KiviatDeviceContext(kiviatChart, this.Name);
		}

		/// <summary>
		/// Returns true only while a chart exists, meaning after GetControl built it and before
		/// specificClose.
		/// </summary>
		public override bool CanPrint() {
			return kiviatChart != null;
		}

		/// <summary>
		/// The document is printed only when the user confirms the dialog. Its name is taken from
		/// the chart control.
		/// </summary>
		public override void Print() {
			PrintDocument doc = new PrintDocument();

			doc.DocumentName = kiviatChart.Name;

			doc.PrintPage += new PrintPageEventHandler(printDocument);

			PrintDialog dlg = new PrintDialog();
			dlg.Document = doc;
			if (dlg.ShowDialog() == DialogResult.OK) {
				doc.Print();
			}

		}

		/// <summary>
		/// The chart draws itself onto the printer graphics. HasMorePages is left false, so output
		/// is a single page.
		/// </summary>
		private void printDocument(object sender, PrintPageEventArgs e) {
			kiviatChart.update(e.Graphics);
		}		
	}

}
