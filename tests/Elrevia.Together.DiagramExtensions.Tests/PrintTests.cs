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

		private bool myPainted;
		private string myFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
		private string[] myBefore;

		// The current diagram (a black box), its configuration and the queue's folder as it was.
		private TestDiagram PrepareDiagram()
		{
			TestDiagram diagram = new TestDiagram(myServices, new Size(120, 80));
			diagram.Drawing.Setup(d => d.getBounds()).Returns(new Rectangle(0, 0, 120, 80));
			diagram.Drawing.Setup(d => d.paint(It.IsAny<Graphics>(), It.IsAny<Control>(), It.IsAny<PaintOptions>(), null))
				.Callback<Graphics, Control, PaintOptions, ILayerUpdater>((g, c, o, l) => { myPainted = true; g.FillRectangle(Brushes.Black, 20, 20, 40, 30); });
			myServices.DrawingManager.Setup(m => m.getDiagrams(0)).Returns(new IDiagramDrawing[] { diagram.Drawing.Object });
			Mock<IDesignerConfig> config = new Mock<IDesignerConfig>();
			config.Setup(c => c.Items).Returns(new Mock<IDesignerConfigItemCollection>().Object);
			myServices.Config.Setup(m => m.GetConfigForDiagram(It.IsAny<string>())).Returns(config.Object);
			myServices.Ide.Setup(i => i.GetSolutionName()).Returns("Shop");
			myBefore = Directory.Exists(myFolder) ? Directory.GetFiles(myFolder, "*.pdf") : new string[0];
			return diagram;
		}

		// The queue writes the job a while later; it is done when its size stays.
		private void AssertPrinted()
		{
			string pdf = null;
			long size = -1;
			for (int i = 0; i < 60 && (pdf == null || size != new FileInfo(pdf).Length); i++)
			{
				if (pdf != null)
					size = new FileInfo(pdf).Length;
				Thread.Sleep(500);
				pdf = pdf ?? (Directory.Exists(myFolder) ? Directory.GetFiles(myFolder, "*.pdf").Except(myBefore).FirstOrDefault() : null);
			}
			Assert.NotNull(pdf);
			Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
			File.Delete(pdf);
		}

		[Fact]
		public void TheDiagramIsPrintedToThePrinterQueue()
		{
			PrepareDiagram();

			using (TgPrintPreviewDialog dialog = new TgPrintPreviewDialog())
			{
				dialog.Show();
				((Button) dialog.Controls.Find("printBt", true)[0]).PerformClick();
			}

			Assert.True(myPainted);
			AssertPrinted();
		}

		[Fact]
		public void EveryPrintedPageStartsWithoutTheOriginThePreviousPageDrewAt()
		{
			// a diagram pages wide painted by the drawing surface, which adds each page's origin and zoom to the
			// Graphics (Mono prints every page on one Graphics)
			Mock<IDiagramDrawing> wide = PrepareDiagram().Drawing;
			wide.Setup(d => d.getBounds()).Returns(new Rectangle(0, 0, 2000, 80));
			int pages = 0, moved = 0;
			wide.Setup(d => d.paint(It.IsAny<Graphics>(), It.IsAny<Control>(), It.IsAny<PaintOptions>(), null))
				.Callback<Graphics, Control, PaintOptions, ILayerUpdater>((g, c, o, l) => { pages++; if (!g.Transform.IsIdentity) moved++; new PageDrawing().paint(g, c, o, l); });

			using (TgPrintPreviewDialog dialog = new TgPrintPreviewDialog())
			{
				dialog.Show();
				((Button) dialog.Controls.Find("printBt", true)[0]).PerformClick();
			}

			Assert.True(pages > 1);
			Assert.Equal(0, moved);
			AssertPrinted();
		}

		[Fact]
		public void ADiagramRightOfTheFirstPageIsBrokenToThePageItLiesOn()
		{
			Mock<IDiagramDrawing> right = PrepareDiagram().Drawing;
			Rectangle bounds = new Rectangle(900, 0, 200, 80);
			right.Setup(d => d.getBounds()).Returns(bounds);
			right.Setup(d => d.isEmptyArea(It.IsAny<Rectangle>(), false)).Returns<Rectangle, bool>((r, c) => !r.IntersectsWith(bounds));

			PageBreaker breaker = new PageBreaker(new RectangleF(0, 0, 800, 600), 0, false, false, 1f, 1f);
			breaker.Printing = true;

			Assert.False(breaker.NothingToPrint);
			Assert.True(breaker.NextPage.PageBounds.IntersectsWith(bounds));
		}

		[Fact]
		public void AfterThePreviewThePagesArePrintedToThePrinterQueue()
		{
			PrepareDiagram();
			// an error the preview reports comes as a message box over the dialog: it is noted and closed
			string error = null;
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
			answer.Tick += (s, e) =>
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
				if (box == null) return;
				error = box.Text;
				box.Close();
			};
			answer.Start();

			using (TgPrintPreviewDialog dialog = new TgPrintPreviewDialog())
			{
				dialog.Show();
				((Button) dialog.Controls.Find("showPrBt", true)[0]).PerformClick();
				for (int i = 0; i < 20; i++)
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				Assert.True(myPainted);
				Assert.Null(error);
				Assert.True(dialog.Enabled);
				myPainted = false;
				((Button) dialog.Controls.Find("printBt", true)[0]).PerformClick();
			}
			answer.Stop();

			Assert.True(myPainted);
			AssertPrinted();
		}
	}

	// The drawing surface's own paint, on a drawing with no shapes.
	class PageDrawing : Elrevia.Together.DrawingSurface.Drawing.Drawing
	{
		public override IShapeCollection ShapeContainer { get { return null; } }
	}
}
