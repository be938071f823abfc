/*
 * Declares the shape contract for layout items: bounds access, point and rectangle hit tests,
 * outline iteration through IPathIterator, affine transformation, cloning, and intersection points
 * with another path.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.Diagram.Layout.stub
{
public interface ILayoutItem : IDisposable
	{
		bool isRectangular();

		Rectangle getBounds();
		
		void setBounds(Rectangle bounds);
		
		bool contains(int x, int y);
		

		bool contains(int x, int y, int w, int h);
		

		bool intersects(int x, int y, int w, int h);

		IPathIterator getPathIterator();
		

		void transform(LIAffineTransform at);
		
		ILayoutItem clone();
		
		ICollection	getIntersectionPoints(IPathIterator i);


	}

}
