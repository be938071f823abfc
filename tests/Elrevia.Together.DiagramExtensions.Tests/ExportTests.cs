using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elrevia.Together.DiagramExtensions.Export.File;
using Elrevia.Together.DrawingSurface;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// Save as image: the dialog draws the diagram into a bitmap and writes it to the file the user
	/// accepts in the save dialog.
	/// </summary>
	public class ExportTests
	{
		private readonly TestServices myServices = TestServices.Reset();

		/// <summary>
		/// Plays the user: accepts the save dialog as soon as it opens, with the name it proposes.
		/// </summary>
		private static void acceptSaveDialogOver(Form owner)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form != owner && form.AcceptButton != null)
					{
						timer.Stop();
						((Button) form.AcceptButton).PerformClick();
						return;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void TheDiagramIsSavedToTheImageFileTheUserAccepts()
		{
			TestDiagram diagram = new TestDiagram(myServices, new Size(120, 80));
			// A folder of its own: the save dialog lists the folder of the name it proposes.
			string folder = Path.Combine(Path.GetTempPath(), "diagram-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "diagram.bmp");
			// The save dialog proposes the diagram's name.
			diagram.Reference.Setup(r => r.getPropertyValue("$name")).Returns(file);
			diagram.Drawing.Setup(d => d.paint(It.IsAny<Graphics>(), null, It.IsAny<PaintOptions>(), null))
				.Callback<Graphics, Control, PaintOptions, ILayerUpdater>((g, c, o, l) => g.FillRectangle(Brushes.Black, 20, 20, 40, 30));
			try
			{
				using (SaveToImageDialog dialog = new SaveToImageDialog(diagram.Reference.Object))
				{
					dialog.Show();
					acceptSaveDialogOver(dialog);
					((Button) dialog.Controls.Find("saveBt", true)[0]).PerformClick();
				}

				using (Bitmap saved = new Bitmap(file))
				{
					// At zoom 1 the image is the diagram with a 10 pixel margin.
					Assert.Equal(new Size(130, 90), saved.Size);
					Assert.Equal(Color.Black.ToArgb(), saved.GetPixel(30, 30).ToArgb());
					Assert.Equal(Color.White.ToArgb(), saved.GetPixel(5, 5).ToArgb());
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
