using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.ShapeLayout {
	/// <summary>
	/// Stacks the visible shapes of a container one after another, top to bottom (vertical) or
	/// left to right, with a gap between them. Each shape gets its preferred length and the full
	/// cross size of the container; the space left over is shared by the shapes whose constraints
	/// ask for extra space.
	/// </summary>
	public class StackLayout : IShapeLayout {

		/// <summary>
		/// Constraints given to IShapeContainer.add for a shape in a stack.
		/// </summary>
		public class Constraints {
			public const int USEEXTRASPACE = 1;

			private int myFlags;

			public Constraints() {
			}

			public Constraints(int flags) {
				myFlags = flags;
			}

			public int Flags {
				get { return myFlags; }
			}
		}

		private bool myVertical = true;
		private int myGap;

		public StackLayout() {
		}

		public StackLayout(int gap) : this(true, gap) {
		}

		public StackLayout(bool vertical) : this(vertical, 0) {
		}

		public StackLayout(bool vertical, int gap) {
			myVertical = vertical;
			myGap = Math.Max(0, gap);
		}

		public bool Vertical {
			get { return myVertical; }
		}

		public int Gap {
			get { return myGap; }
		}

		public virtual Size getMinimumLayoutSize(IShapeCollection container, Size size) {
			ArrayList sizes = new ArrayList();
			foreach (INodeShape s in visibleShapes(container))
				sizes.Add(s.getMinimumSize(size));
			return stack(sizes);
		}

		public virtual Size getMaximumLayoutSize(IShapeCollection container, Size size) {
			Size maxSize = ViewConstants.MAX_SIZE;
			long length = 0;
			ArrayList shapes = visibleShapes(container);
			foreach (INodeShape s in shapes) {
				Size max = s.getMaximumSize(size);
				if (myVertical) {
					maxSize.Width = Math.Min(maxSize.Width, max.Width);
					length += max.Height;
				} else {
					maxSize.Height = Math.Min(maxSize.Height, max.Height);
					length += max.Width;
				}
			}
			if (shapes.Count > 0) {
				length += (shapes.Count - 1) * myGap;
				if (myVertical)
					maxSize.Height = (int)Math.Min(length, ViewConstants.MAX_SIZE_H);
				else
					maxSize.Width = (int)Math.Min(length, ViewConstants.MAX_SIZE_W);
			}
			return maxSize;
		}

		public virtual Size getPreferredLayoutSize(IShapeCollection container, Size size) {
			ArrayList sizes = new ArrayList();
			foreach (INodeShape s in visibleShapes(container))
				sizes.Add(s.getPreferredSize(size));
			return stack(sizes);
		}

		public virtual void layout(IShapeCollection container) {
			ArrayList shapes = visibleShapes(container);
			if (shapes.Count == 0)
				return;

			Rectangle r = container.getBounds();
			Size[] lengths = new Size[shapes.Count];
			int used = (shapes.Count - 1) * myGap;
			int extraTakers = 0;
			for (int i = 0; i < shapes.Count; i++) {
				INodeShape s = (INodeShape)shapes[i];
				lengths[i] = s.getPreferredSize(r.Size);
				used += myVertical ? lengths[i].Height : lengths[i].Width;
				if (usesExtraSpace(s))
					extraTakers++;
			}

			// The left-over space is split evenly; the first takers get the odd pixels.
			int extra = Math.Max(0, (myVertical ? r.Height : r.Width) - used);
			int pos = myVertical ? r.Top : r.Left;
			int taker = 0;
			for (int i = 0; i < shapes.Count; i++) {
				INodeShape s = (INodeShape)shapes[i];
				int length = myVertical ? lengths[i].Height : lengths[i].Width;
				if (extraTakers > 0 && usesExtraSpace(s)) {
					length += extra / extraTakers + (taker < extra % extraTakers ? 1 : 0);
					taker++;
				}
				if (myVertical) {
					s.Location = new Point(r.Left, pos);
					s.Size = new Size(r.Width, length);
				} else {
					s.Location = new Point(pos, r.Top);
					s.Size = new Size(length, r.Height);
				}
				pos += length + myGap;
			}
		}

		private Size stack(ArrayList sizes) {
			int length = 0;
			int cross = 0;
			foreach (Size s in sizes) {
				length += myVertical ? s.Height : s.Width;
				cross = Math.Max(cross, myVertical ? s.Width : s.Height);
			}
			if (sizes.Count > 0)
				length += (sizes.Count - 1) * myGap;
			return myVertical ? new Size(cross, length) : new Size(length, cross);
		}

		private static ArrayList visibleShapes(IShapeCollection container) {
			ArrayList shapes = new ArrayList();
			foreach (IShape s in container.Shapes)
				if (s is INodeShape && s.Visible)
					shapes.Add(s);
			return shapes;
		}

		/// <summary>
		/// The constraints are a Constraints object, or its flags given as a plain int.
		/// </summary>
		private static bool usesExtraSpace(IShape s) {
			object c = s.Constraints;
			int flags = c is Constraints ? ((Constraints)c).Flags : (c is int ? (int)c : 0);
			return (flags & Constraints.USEEXTRASPACE) != 0;
		}
	}
}
