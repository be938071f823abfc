/*
 * Keeps a container's child shapes in an ArrayList that is created on first add, and keeps them
 * ordered once any shape has a nonzero Level. Read members treat a missing list as empty.
 * ShapeList creates the list together with a default ShapeLevelComparer. After a nonzero-level
 * shape arrives, adds and moves re-sort the whole list with the stored comparer.
 */
using System.Collections;

using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
	/// <summary>
	/// "Multi-level" layoutable shape container, i.e. a shape container
	/// that handles nodes having different levels
	/// </summary>
	public class MultiLevelLayoutableShapeContainer : LayoutableShapeContainer
	{
		private ArrayList myShapes;
		private IComparer myComparer;
		/// <summary>
		/// Set by doAdd when an added shape's Level is nonzero; nothing here clears it, so removing
		/// that shape leaves re-sorting on.
		/// </summary>
		private bool myHasDiffLevels;

		public MultiLevelLayoutableShapeContainer(
			ContainerNodeShape owner,
			IShapeLayout layout,
			LCFlags flags) : base(owner, layout, flags)
		{
		}

		public override System.Collections.ICollection Shapes
		{
			get
			{
				return ShapeList;
			}
		}

		public override bool containsShape (IShape shape)
		{
			return myShapes != null && myShapes.Contains(shape);
		}

		public override int getIndexOf (IShape shape)
		{
			if (myShapes == null)
			{
				return -1;
			}
			return myShapes.IndexOf(shape);
		}

		public override IShape getShapeAt (int index)
		{
			if (myShapes == null)
			{
				return null;
			}
			return (IShape) myShapes[index];
		}

		public override bool IsEmpty
		{
			get { return myShapes == null || myShapes.Count == 0; }
		}

		public override int ShapeCount
		{
			get
			{
				return (myShapes != null) ? myShapes.Count : 0;
			}
		}
		
		public override bool IsMultiLevel
		{
			get { return myHasDiffLevels; }
		}

		public override void moveToBack (IShape shape)
		{
			if (myShapes != null)
			{
				myShapes.Remove(shape);
				myShapes.Insert(0, shape);
				if (myHasDiffLevels)
				{
					// The sort runs after the insert at index 0, so the comparer may still place
					// the shape elsewhere.
					sort();
				}
			}
		}

		public override void moveToFront (IShape shape)
		{
			if (myShapes != null)
			{
				myShapes.Remove(shape);
				myShapes.Add(shape);
				if (myHasDiffLevels)
				{
					sort();
				}
			}
		}

		public override void sort (IComparer comparer)
		{
			if (myShapes != null)
			{
				// Stored for later add and move sorts too; with no list yet, the comparer is
				// dropped and ShapeList later installs the default.
				myComparer = new ShapeLevelComparer(comparer);
				sort();
			}
		}

		protected override void doAdd (IShape shape, object constraints)
		{
			((Shape) shape).Constraints = constraints;
			// Going through ShapeList makes the first add create both the list and comparer.
			ShapeList.Add(shape);
			myHasDiffLevels |= shape.Level != 0;
			if (myHasDiffLevels)
			{
				sort();
			}
		}

		protected override bool doRemove (IShape shape)
		{
			int index = getIndexOf(shape);
			if (index >= 0)
			{
				myShapes.RemoveAt(index);
				return true;
			}
			return false;
		}

		protected virtual void sort()
		{
			SortUtil.StableSort(myShapes, myComparer);
		}

		protected ArrayList ShapeList
		{
			get
			{
				if (myShapes == null)
				{
					myComparer = new ShapeLevelComparer();
					myShapes = new ArrayList();
				}
				return myShapes;
			}
		}
	}
}
