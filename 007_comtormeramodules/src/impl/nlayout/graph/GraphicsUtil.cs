namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Drawing types the engine paints its elements with. A drawing surface implements Graphics;
	/// Color and Font are plain values it reads.
	/// </summary>
	public abstract class GraphicsUtil
	{
		public interface Graphics
		{
			Color Color { get; set; }
			Font Font { get; set; }
			bool DotLines { set; }
			void drawLine(int x1, int y1, int x2, int y2);
			void drawRect(int x, int y, int width, int height);
			void fillRect(int x, int y, int width, int height);
			void drawString(string str, int x, int y);
			void fillOval(int x, int y, int width, int height);
		}

		/// <summary>
		/// An RGB colour, each component 0..255.
		/// </summary>
		public class Color
		{
			public static readonly Color red = new Color(255, 0, 0);
			public static readonly Color blue = new Color(0, 0, 255);

			public int r;
			public int g;
			public int b;

			public Color(int r, int g, int b)
			{
				this.r = r;
				this.g = g;
				this.b = b;
			}
		}

		/// <summary>
		/// A font by family name, style (PLAIN, BOLD or ITALIC) and size in points.
		/// </summary>
		public class Font
		{
			public const int PLAIN = 0;
			public const int BOLD = 1;
			public const int ITALIC = 2;

			public string name;
			public int style;
			public int size;

			public Font(string name, int style, int size)
			{
				this.name = name;
				this.style = style;
				this.size = size;
			}
		}
	}
}
