/*
 * Lays out child shapes stacked on top of each other, so every visible shape gets the container's
 * full bounds. Size queries combine the visible children's own sizes per dimension. They take the
 * largest minimum and preferred sizes and the smallest maximum, so the container's answer covers
 * every child at once. Null and hidden shapes are skipped in every method.
 */
using System;
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.ShapeLayout {
	/// <summary>
	/// Summary description for DeckLayout.
	/// </summary>
	public class DeckLayout : IShapeLayout {
		public DeckLayout() {
		}

		public Boolean FixedLayoutPolicy {
			get {
				return true;
			}
		}


		public Size getMinimumLayoutSize(IShapeCollection container, Size size) {
			Size minSize = new Size(0,0);

			foreach (INodeShape s in container.Shapes) {
				if ((s != null) && (s.Visible)) {
					Size min = s.getMinimumSize(size);
					// Width and height are taken independently: children with minimums of 40x10
					// and 20x30 give 40x30.
					minSize = new Size(Math.Max(minSize.Width, min.Width), 
						Math.Max(minSize.Height, min.Height));
				}
			}

			return minSize;
		}

		public Size getMaximumLayoutSize(IShapeCollection container, Size size) {
			// Starts from ViewConstants.MAX_SIZE, so a container with no visible shapes reports
			// that size.
			Size maxSize = ViewConstants.MAX_SIZE;

			foreach (INodeShape s in container.Shapes) {
				if ((s != null) && (s.Visible)) {
					Size max = s.getMaximumSize(size);

					maxSize = new Size(Math.Min(maxSize.Width, max.Width), Math.Min(maxSize.Height, max.Height));
				}
			}
			return maxSize;
		}

		public Size getPreferredLayoutSize(IShapeCollection container, Size size) {
			Size prefSize = new Size(0,0);

			foreach (INodeShape s in container.Shapes) {
				if ((s != null) && (s.Visible)) {
					Size pref = s.getPreferredSize(size);
					prefSize = new Size(Math.Max(prefSize.Width, pref.Width), 
						Math.Max(prefSize.Height, pref.Height));
				}
			}

			return prefSize;
		}

		public void layout(IShapeCollection container) {
			if (container.ShapeCount == 0)
				return;

			Rectangle r = container.getBounds();

			foreach (INodeShape s in container.Shapes) {
				if ((s != null) && (s.Visible)) {
					// Hidden shapes keep their previous location and size.
					s.Location = r.Location;
					s.Size = r.Size;
				}
			}
		}

	}
}
