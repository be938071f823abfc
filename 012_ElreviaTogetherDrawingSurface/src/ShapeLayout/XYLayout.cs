using System;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.ShapeLayout {
	/// <summary>
	/// Leaves the shapes where they are placed; the container has to reach from its origin to the
	/// right and bottom edges of its visible shapes. Shapes the user did not size get their
	/// preferred size.
	/// </summary>
	public class XYLayout : IShapeLayout {
		public XYLayout() {
		}

		public virtual Size getMinimumLayoutSize(IShapeCollection container, Size size) {
			return getExtent(container);
		}

		public virtual Size getMaximumLayoutSize(IShapeCollection container, Size size) {
			return ViewConstants.MAX_SIZE;
		}

		public virtual Size getPreferredLayoutSize(IShapeCollection container, Size size) {
			return getExtent(container);
		}

		public virtual void layout(IShapeCollection container) {
			foreach (IShape s in container.Shapes) {
				INodeShape node = s as INodeShape;
				if (node != null && node.Visible && !node.UserSize)
					node.setToPreferredSize();
			}
		}

		private static Size getExtent(IShapeCollection container) {
			if (container.ShapeCount == 0)
				return Size.Empty;
			Rectangle r = container.getBounds();
			int width = 0;
			int height = 0;
			foreach (IShape s in container.Shapes) {
				if (s is INodeShape && s.Visible) {
					Rectangle box = s.DisplayBox;
					width = Math.Max(width, box.Right - r.Left);
					height = Math.Max(height, box.Bottom - r.Top);
				}
			}
			return new Size(width, height);
		}
	}
}
