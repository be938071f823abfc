/*
 * Declares two layout contracts: a holder that exposes a layout figure with bounds that can be
 * read and set, and a shape container with LCFlags, insets, and preferred, minimum and maximum
 * layout sizes computed from a given size.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.DrawingSurface
{
	public interface ILayoutFigureHolder
	{
		AbstractFigure LayoutFigure
		{
			get;
		}

		void setBounds(Rectangle bounds);

		Rectangle getBounds();
	}

	public interface ILayoutableShapeContainer : IShapeContainer
	{
		bool this[LCFlags flag]
		{
			get;
		}

		void setFlags(LCFlags flags);

		void updateFlags(LCFlags flags);

		void layout();

		Size getPreferredLayoutSize(Size size);

		Size getMinimumLayoutSize(Size size);

		Size getMaximumLayoutSize(Size size);

		Insets Insets
		{
			get;
			set;
		}
	}
}
