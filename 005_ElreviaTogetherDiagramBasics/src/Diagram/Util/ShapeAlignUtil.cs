/*
 * Aligns a group of shapes to one edge or center line of a master shape, moving each other shape
 * without resizing it. The align type constants choose which rectangle coordinate getRectSide
 * reads from the master and setRectSide writes into each shape.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	using System;
	using System.Collections;
	using System.Drawing;
	using Elrevia.Together.DrawingSurface;

	public class ShapeAlignUtil 
	{
		public const int ALIGN_LEFT = 0;
		public const int ALIGN_RIGHT = 1;
		public const int ALIGN_TOP = 2;
		public const int ALIGN_BOTTOM = 3;
		public const int ALIGN_CENTER_X = 4;
		public const int ALIGN_CENTER_Y = 5;


		public static void alignShapes(IShape masterShape, ICollection shapes, int alignType)
		{
			// master shape need more then 1 shape to align
			if (shapes.Count < 2) 
			{
				return ;
			}

			// With no master given, the first shape in enumeration order becomes the master.
			if (masterShape == null) 
			{
				IEnumerator Enum = shapes.GetEnumerator();
				Enum.MoveNext();
				masterShape = Enum.Current as IShape;
			}

			int new_dim = getRectSide(masterShape.DisplayBox, alignType);

			foreach(IShape shape in shapes)
			{
				// The master itself is skipped; only the other shapes' locations change.
				if (!shape.Equals(masterShape))
				{
					Rectangle rect = setRectSide(shape.DisplayBox, new_dim, alignType);
					shape.Location = rect.Location;
				}
			}

		}


		private static int getRectSide(Rectangle r, int side)
		{
			switch (side)
			{
				case ShapeAlignUtil.ALIGN_LEFT:
					return r.Left;

				case ShapeAlignUtil.ALIGN_RIGHT:
					return r.Right;

				case ShapeAlignUtil.ALIGN_TOP:
					return r.Top;

				case ShapeAlignUtil.ALIGN_BOTTOM:
					return r.Bottom;

				case ShapeAlignUtil.ALIGN_CENTER_X:
					// Integer division truncates: Left 10 and Right 21 give a center of 15.
					return ((r.Left + r.Right) / 2);

				case ShapeAlignUtil.ALIGN_CENTER_Y:
					return ((r.Bottom + r.Top) / 2);

				// An unknown align type yields 0 here and an empty rectangle in setRectSide, so
				// each non-master shape is moved to (0,0).
				default: 
					return 0;
			}
		}
		
		private static Rectangle setRectSide (Rectangle r, int position, int side)
		{
			switch (side)
			{
				case ShapeAlignUtil.ALIGN_LEFT:
					return new Rectangle(position, r.Top, r.Width, r.Height);

				case ShapeAlignUtil.ALIGN_RIGHT:
					// Right alignment subtracts the width: position 100 and width 30 put the left
					// edge at 70.
					return new Rectangle (position - r.Width, r.Top, r.Width, r.Height);

				case ShapeAlignUtil.ALIGN_TOP:
					return new Rectangle(r.Left, position , r.Width, r.Height);

				case ShapeAlignUtil.ALIGN_BOTTOM:
					return new Rectangle(r.Left, position - r.Height, r.Width, r.Height);

				case ShapeAlignUtil.ALIGN_CENTER_X:
					return new Rectangle(position - r.Width / 2, r.Top, r.Width, r.Height);

				case ShapeAlignUtil.ALIGN_CENTER_Y:
					return new Rectangle(r.Left, position - r.Height / 2, r.Width, r.Height);

				default:
					return new Rectangle (0, 0, 0, 0);
			}
		}

	}
}
