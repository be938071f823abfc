using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Export.Printer;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Config;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// Print: the preview dialog lays the current diagram out on pages and prints them to the
	/// default printer, here the PDF queue (CUPS with cups-pdf, which writes each job into ~/PDF).
	/// </summary>
	public class PrintTests
	{
		private readonly TestServices myServices = TestServices.Reset();

		[Fact]
		public void TheDiagramIsPrintedToThePrinterQueue()
		{
			TestDiagram diagram = new TestDiagram(myServices, new Size(120, 80));
			bool painted = false;
			diagram.Drawing.Setup(d => d.getBounds()).Returns(new Rectangle(0, 0, 120, 80));
			diagram.Drawing.Setup(d => d.paint(It.IsAny<Graphics>(), It.IsAny<Control>(), It.IsAny<PaintOptions>(), null))
				.Callback<Graphics, Control, PaintOptions, ILayerUpdater>((g, c, o, l) => { painted = true; g.FillRectangle(Brushes.Black, 20, 20, 40, 30); });
			myServices.DrawingManager.Setup(m => m.getDiagrams(0)).Returns(new IDiagramDrawing[] { diagram.Drawing.Object });
			Mock<IDesignerConfig> config = new Mock<IDesignerConfig>();
			config.Setup(c => c.Items).Returns(new Mock<IDesignerConfigItemCollection>().Object);
			myServices.Config.Setup(m => m.GetConfigForDiagram(It.IsAny<string>())).Returns(config.Object);
			myServices.Ide.Setup(i => i.GetSolutionName()).Returns("Shop");
			string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];

			using (TgPrintPreviewDialog dialog = new TgPrintPreviewDialog())
			{
				dialog.Show();
				((Button) dialog.Controls.Find("printBt", true)[0]).PerformClick();
			}

			Assert.True(painted);
			// the queue writes the job a while later; it is done when its size stays
			string pdf = null;
			long size = -1;
			for (int i = 0; i < 60 && (pdf == null || size != new FileInfo(pdf).Length); i++)
			{
				if (pdf != null)
					size = new FileInfo(pdf).Length;
				Thread.Sleep(500);
				pdf = pdf ?? (Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Except(before).FirstOrDefault() : null);
			}
			Assert.NotNull(pdf);
			Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
			File.Delete(pdf);
		}
	}
}
