/*
 * Extends the shape collection with add (optionally with constraints), remove, front and back
 * reordering, sorting by an IComparer, and a ContainerChanged event.
 */
using System.Collections;

namespace Elrevia.Together.DrawingSurface
{
	public interface IShapeContainer : IShapeCollection
	{
		void add(IShape shape,
			object constraints);

		void add(IShape shape);

		bool remove(IShape shape);

		void moveToFront(IShape shape);

		void moveToBack(IShape shape);

		event ContainerEventHandler ContainerChanged;

		void sort(IComparer comparer);

		bool IsMultiLevel
		{
			get;
		}
	}
}
