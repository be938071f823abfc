using System;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.ShapeLayout {
	/// <summary>
	/// Places each shape on the edge of the container's bounds, as its PerimeterConstraints say.
	/// </summary>
	public abstract class PerimeterLayout : IShapeLayout {
		public const int TOP = 16;

		public virtual Size getMinimumLayoutSize(IShapeCollection container, Size size) {
			return Size.Empty;
		}

		public virtual Size getMaximumLayoutSize(IShapeCollection container, Size size) {
			return ViewConstants.MAX_SIZE;
		}

		public virtual Size getPreferredLayoutSize(IShapeCollection container, Size size) {
			return Size.Empty;
		}

		public virtual void layout(IShapeCollection container) {
			Rectangle r = container.getBounds();
			foreach (IShape s in container.Shapes) {
				INodeShape node = s as INodeShape;
				PerimeterConstraints c = s.Constraints as PerimeterConstraints;
				if (node == null || !node.Visible || c == null)
					continue;
				if (!node.UserSize)
					node.setToPreferredSize();
				Rectangle box = s.DisplayBox;
				int x = c.FromLeft ? r.Left + c.Before : Math.Max(r.Left + c.Before, r.Right - box.Width - c.After);
				s.Location = new Point(x, r.Top + c.Shift);
			}
		}
	}

	/// <summary>
	/// A perimeter layout whose shapes keep their own size and do not resize the container.
	/// </summary>
	public class FixedPerimeterLayout : PerimeterLayout {
		public FixedPerimeterLayout() {
		}
	}

	/// <summary>
	/// Where on the perimeter a shape sits.
	/// </summary>
	public enum ActionPoints {
		TOP_LEFT
	}

	/// <summary>
	/// A distance along or across an edge; outward distances count towards the outside.
	/// </summary>
	public class Offset {
		public readonly int Value;

		public Offset(int value) : this(value, true) {
		}

		public Offset(int value, bool inward) {
			Value = inward ? value : -value;
		}
	}

	/// <summary>
	/// Constraints given to IShapeContainer.add for a shape in a perimeter layout: the side, the
	/// margins before and after it along the side, and the shift across the side.
	/// </summary>
	public class PerimeterConstraints {
		public readonly int Side;
		public readonly int Before;
		public readonly int After;
		public readonly int Shift;
		public readonly bool FromLeft;

		/// <summary>
		/// The shape is aligned to the end of the side.
		/// </summary>
		public PerimeterConstraints(int side, int before, int after, int shift) {
			Side = side;
			Before = before;
			After = after;
			Shift = shift;
		}

		/// <summary>
		/// The shape is anchored at the point, moved by the two offsets.
		/// </summary>
		public PerimeterConstraints(ActionPoints point, Offset x, Offset y, Offset minX, Offset minY, Offset maxX, Offset maxY)
			: this(PerimeterLayout.TOP, x.Value, 0, y.Value) {
			FromLeft = true;
		}
	}
}
