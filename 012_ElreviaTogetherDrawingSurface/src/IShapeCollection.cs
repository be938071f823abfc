/*
 * Declares a read-only view of shapes with membership and index lookup, access by position, a
 * count, an emptiness test and a bounds query.
 */
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface
{
	public interface IShapeCollection
	{
		ICollection Shapes
		{
			get;
		}

		bool containsShape(IShape shape);

		int getIndexOf(IShape shape);

		IShape getShapeAt(int index);

		int ShapeCount
		{
			get;
		}

		bool IsEmpty
		{
			get;
		}

		System.Drawing.Rectangle getBounds();
	}
}
