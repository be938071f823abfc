/*
 * Contentless node shape sized from a reference shape; with no reference shape it prefers an empty
 * size.
 */
namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using System.Drawing;

	public class BlankShape : NodeShape
	{
		private INodeShape myRefShape;

		public BlankShape(INodeShape refShape) : base()
		{
			this.MinimumSize = Size.Empty;
			this.myRefShape = refShape;
		}

		protected override Size getOptimizedPreferredSize(Size size)
		{
			if (myRefShape != null)
			{
				Size refSize = myRefShape.getPreferredSize(size);
				// Keeps the requested width, and the height uses integer division, for example 41
				// / 2 - 3 = 17.
				return new Size(size.Width, refSize.Height / 2 - 3);
			}
			else
			{
				return Size.Empty;
			}
		}

		public INodeShape RefShape
		{
			get
			{
				return this.myRefShape;
			}
			set
			{
				this.myRefShape = value;
			}
		}
	}
}
