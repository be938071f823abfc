/*
 * Declares a node shape that owns layoutable shape containers, can be marked as a layout root, has
 * a default container, reports a shape count and gives visible bounds per container.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface
{
	public interface IContainerShape : INodeShape
	{
		void layout();

		bool LayoutRoot
		{
			get;
			set;
		}

		bool IsEmpty
		{
			get;
		}

		int ShapeCount
		{
			get;
		}

		void addShapeContainer(ILayoutableShapeContainer lsc);

		void removeShapeContainer(ILayoutableShapeContainer lsc);

		ILayoutableShapeContainer DefaultContainer
		{
			get;
			set;
		}

		Rectangle getVisibleBounds(ILayoutableShapeContainer container);
	}
}
