using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
	/// <summary>
	/// Description of ScalableTextShape.
	/// </summary>
	public class ScalableTextShape : TextShape
	{
		public ScalableTextShape() : base()
		{
		}

		#region ContainerNodeShape implementation

		protected override Size getOptimizedPreferredSize(Size size)
		{
			return size;
		}
		#endregion
	
		#region IShape implementation
		public override Font TextFont {
			get {
				// Starts at the shape height in pixels and steps down one pixel until the text
				// fits the width.
				int fontSize = Size.Height > 0 ? Size.Height : 1;
				Font origFont = base.TextFont;
				Font font = new Font(origFont.Name, fontSize, origFont.Style, GraphicsUnit.Pixel);
				int textWidth = cGraphics.MeasureString(Text, font).ToSize().Width;
				// A text too wide even at tiny sizes stops at one pixel, the smallest size the Font
				// constructor accepts.
				while (textWidth > Size.Width && fontSize > 1) {
					--fontSize;
					font.Dispose();
					font = new Font(origFont.Name, fontSize, origFont.Style, GraphicsUnit.Pixel);
					textWidth = cGraphics.MeasureString(Text, font).ToSize().Width;
				}
				// The caller owns the returned font and must dispose it, as paintText does.
				return font;
			}
		}
		
		/// <summary>
		/// This method does the actual painting of the text string.
		/// This method is called by paint method after the state is correctly set.
		/// </summary>
		/// <param name="g">The graphics context of the Graphical environment which will
		/// be used to render the shape. </param>
		protected override void paintText(IDrawingGraphics g)
		{
			Font font = TextFont;
			float textWidth = cGraphics.MeasureString(Text, font).Width;
			float textHeight = cGraphics.MeasureString(Text, font).Height;
			// Text is centred vertically; vx is always 0, so its clamp has no effect.
			float vy = (Size.Height - textHeight) / 2;
			float vx = 0;
			if (vx < 0) {
				vx = 0;
			}
			if (vy < 0) {
				vy = 0;
			}
			// Small nudges to align the drawn glyphs inside the box.
			vx += 0.2f;
			vy -= 0.5f;
			g.DrawString(Text, font, new SolidBrush(TextColor),
			             new RectangleF(Location.X + vx, Location.Y + vy, textWidth, textHeight),
			             myStringFormat);
			font.Dispose();
		}
		#endregion
	}
}
