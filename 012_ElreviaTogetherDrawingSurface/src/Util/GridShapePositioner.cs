/*
 * Finds a free spot for a shape by sliding a padded box across a grid in 2-unit steps, row by row,
 * until it overlaps no other node shape from the enumerator. The enumerator is walked once per
 * candidate and then reset, so it must support Reset. Any exception yields Point.Empty.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class GridShapePositioner
	{
		private int myMaxWidth = 500;
		public GridShapePositioner(int maxWidth)
		{
			myMaxWidth = maxWidth;
		}
		public System.Drawing.Point locateShape(IShape shape, IEnumerator shapeEnum)
		{
			try
			{	
				// Non-node shapes get a 100 by 100 box. Node shapes get their preferred size plus
				// 10, leaving a 5-unit margin on each side.
				Rectangle newShapeRect = new Rectangle(0,0,100,100);
				if ( shape is INodeShape )
				{
					newShapeRect = new Rectangle( System.Drawing.Point.Empty, ((INodeShape)shape).PreferredSize);
					newShapeRect.Width += 10;
					newShapeRect.Height += 10;
				}
				
				int posX = 0;
				int posY = 0;
				while(true)
				{
					// Row wrap: with maxWidth 500, once x reaches 500 the next candidate is (0,
					// 2).
					if ( posX == myMaxWidth )
					{
						posX = 0;
						posY += 2;
					}

					bool intFlag = true;

					newShapeRect = new Rectangle(posX,posY,newShapeRect.Width,newShapeRect.Height);
					
					while ( shapeEnum.MoveNext() )
					{
						INodeShape nodeShape = shapeEnum.Current as INodeShape;
						// The shape being placed is skipped so it never blocks its own position.
						if ( nodeShape != null && (object)nodeShape != (object)shape )
						{
							
							if (newShapeRect.IntersectsWith(nodeShape.DisplayBox)) 
							{
								intFlag = false;						
								break;
							}
						}
					}

					if ( intFlag )
					{
                        Point loc = newShapeRect.Location;
						// Adding 5 back centres the shape inside its padded box.
						return new System.Drawing.Point(loc.X + 5,newShapeRect.Location.Y + 5);
					}
					
					shapeEnum.Reset();
					posX+=2;
				}
			}
			catch (Exception)
			{
				return System.Drawing.Point.Empty;
			}
		}
	}
}
