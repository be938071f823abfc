using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.ShapeLayout {
	/// <summary>
	/// Constraints given to IShapeContainer.add for a shape in a grid bag: its cell and span,
	/// how extra space is weighted, where it sits in its cell (anchor), whether it fills it, its
	/// margins and padding.
	/// </summary>
	public class GridBagConstraints {
		public const int CENTER = 10;
		public const int NORTH = 11;
		public const int NORTHEAST = 12;
		public const int EAST = 13;
		public const int SOUTHEAST = 14;
		public const int SOUTH = 15;
		public const int SOUTHWEST = 16;
		public const int WEST = 17;
		public const int NORTHWEST = 18;

		public const int NONE = 0;
		public const int BOTH = 1;
		public const int HORIZONTAL = 2;
		public const int VERTICAL = 3;

		public int gridx, gridy, gridwidth, gridheight;
		public double weightx, weighty;
		public int anchor, fill;
		public Insets insets;
		public int ipadx, ipady;

		public GridBagConstraints(int gridx, int gridy, int gridwidth, int gridheight,
		                          double weightx, double weighty, int anchor, int fill,
		                          Insets insets, int ipadx, int ipady) {
			this.gridx = gridx;
			this.gridy = gridy;
			this.gridwidth = Math.Max(1, gridwidth);
			this.gridheight = Math.Max(1, gridheight);
			this.weightx = weightx;
			this.weighty = weighty;
			this.anchor = anchor;
			this.fill = fill;
			this.insets = insets;
			this.ipadx = ipadx;
			this.ipady = ipady;
		}
	}

	/// <summary>
	/// Places the visible shapes of a container in a grid of rows and columns by their
	/// GridBagConstraints. Each column is as wide and each row as high as its largest shape
	/// needs; space beyond that is shared by the columns and rows by their largest weight.
	/// </summary>
	public class GridBagLayout : IShapeLayout {

		public virtual Size getMinimumLayoutSize(IShapeCollection container, Size size) {
			int[] widths, heights;
			measure(visibleShapes(container), size, true, out widths, out heights);
			return new Size(sum(widths), sum(heights));
		}

		public virtual Size getMaximumLayoutSize(IShapeCollection container, Size size) {
			return ViewConstants.MAX_SIZE;
		}

		public virtual Size getPreferredLayoutSize(IShapeCollection container, Size size) {
			int[] widths, heights;
			measure(visibleShapes(container), size, false, out widths, out heights);
			return new Size(sum(widths), sum(heights));
		}

		public virtual void layout(IShapeCollection container) {
			ArrayList shapes = visibleShapes(container);
			if (shapes.Count == 0)
				return;
			Rectangle r = container.getBounds();
			int[] widths, heights;
			measure(shapes, r.Size, false, out widths, out heights);
			double[] wx = new double[widths.Length];
			double[] wy = new double[heights.Length];
			foreach (INodeShape s in shapes) {
				GridBagConstraints c = constraintsOf(s);
				wx[c.gridx + c.gridwidth - 1] = Math.Max(wx[c.gridx + c.gridwidth - 1], c.weightx);
				wy[c.gridy + c.gridheight - 1] = Math.Max(wy[c.gridy + c.gridheight - 1], c.weighty);
			}
			share(widths, wx, r.Width - sum(widths));
			share(heights, wy, r.Height - sum(heights));

			foreach (INodeShape s in shapes) {
				GridBagConstraints c = constraintsOf(s);
				Insets ins = c.insets;
				int x = r.Left + sum(widths, 0, c.gridx) + ins.left;
				int y = r.Top + sum(heights, 0, c.gridy) + ins.top;
				int cellW = Math.Max(0, sum(widths, c.gridx, c.gridwidth) - ins.left - ins.right);
				int cellH = Math.Max(0, sum(heights, c.gridy, c.gridheight) - ins.top - ins.bottom);
				Size pref = s.getPreferredSize(new Size(cellW, cellH));
				int w = (c.fill == GridBagConstraints.BOTH || c.fill == GridBagConstraints.HORIZONTAL)
					? cellW : Math.Min(cellW, pref.Width + c.ipadx);
				int h = (c.fill == GridBagConstraints.BOTH || c.fill == GridBagConstraints.VERTICAL)
					? cellH : Math.Min(cellH, pref.Height + c.ipady);
				// The anchor picks the cell's corner, side or centre that the shape keeps to.
				switch (c.anchor) {
					case GridBagConstraints.NORTHEAST: case GridBagConstraints.EAST: case GridBagConstraints.SOUTHEAST:
						x += cellW - w; break;
					case GridBagConstraints.NORTH: case GridBagConstraints.CENTER: case GridBagConstraints.SOUTH:
						x += (cellW - w) / 2; break;
				}
				switch (c.anchor) {
					case GridBagConstraints.SOUTHWEST: case GridBagConstraints.SOUTH: case GridBagConstraints.SOUTHEAST:
						y += cellH - h; break;
					case GridBagConstraints.WEST: case GridBagConstraints.CENTER: case GridBagConstraints.EAST:
						y += (cellH - h) / 2; break;
				}
				s.Location = new Point(x, y);
				s.Size = new Size(w, h);
			}
		}

		/// <summary>
		/// Column widths and row heights that hold every shape's minimum or preferred size with
		/// its insets and padding; a spanning shape's shortfall goes to its last column or row.
		/// </summary>
		private static void measure(ArrayList shapes, Size size, bool minimum, out int[] widths, out int[] heights) {
			int cols = 0, rows = 0;
			foreach (INodeShape s in shapes) {
				GridBagConstraints c = constraintsOf(s);
				cols = Math.Max(cols, c.gridx + c.gridwidth);
				rows = Math.Max(rows, c.gridy + c.gridheight);
			}
			widths = new int[cols];
			heights = new int[rows];
			foreach (INodeShape s in shapes) {
				GridBagConstraints c = constraintsOf(s);
				Insets ins = c.insets;
				Size need = minimum ? s.getMinimumSize(size) : s.getPreferredSize(size);
				int w = need.Width + c.ipadx + ins.left + ins.right;
				int h = need.Height + c.ipady + ins.top + ins.bottom;
				int lastCol = c.gridx + c.gridwidth - 1;
				int lastRow = c.gridy + c.gridheight - 1;
				widths[lastCol] += Math.Max(0, w - sum(widths, c.gridx, c.gridwidth));
				heights[lastRow] += Math.Max(0, h - sum(heights, c.gridy, c.gridheight));
			}
		}

		/// <summary>
		/// Adds the extra space to the lengths in proportion to the weights; with no weights the
		/// lengths stay as they are. Negative extra space is not taken away.
		/// </summary>
		private static void share(int[] lengths, double[] weights, int extra) {
			double total = 0;
			foreach (double w in weights)
				total += w;
			if (extra <= 0 || total <= 0)
				return;
			int given = 0;
			int last = -1;
			for (int i = 0; i < lengths.Length; i++) {
				if (weights[i] <= 0)
					continue;
				int add = (int)(extra * weights[i] / total);
				lengths[i] += add;
				given += add;
				last = i;
			}
			lengths[last] += extra - given;
		}

		private static int sum(int[] values) {
			return sum(values, 0, values.Length);
		}

		private static int sum(int[] values, int from, int count) {
			int result = 0;
			for (int i = from; i < from + count && i < values.Length; i++)
				result += values[i];
			return result;
		}

		/// <summary>
		/// A shape added without grid bag constraints takes the first cell, centred and not
		/// stretched.
		/// </summary>
		private static GridBagConstraints constraintsOf(IShape s) {
			GridBagConstraints c = s.Constraints as GridBagConstraints;
			return c ?? new GridBagConstraints(0, 0, 1, 1, 0, 0, GridBagConstraints.CENTER,
			                                   GridBagConstraints.NONE, new Insets(0, 0, 0, 0), 0, 0);
		}

		private static ArrayList visibleShapes(IShapeCollection container) {
			ArrayList shapes = new ArrayList();
			foreach (IShape s in container.Shapes)
				if (s is INodeShape && s.Visible)
					shapes.Add(s);
			return shapes;
		}
	}
}
