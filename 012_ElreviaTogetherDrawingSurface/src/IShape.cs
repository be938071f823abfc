/*
 * Declares the contract for a drawable shape: change notification through willChange and changed,
 * change and dispose events, capability flags such as Movable and Resizable, layered painting,
 * connection points, decorators and traversal by an IShapeOperator.
 */
using System.Collections;

namespace Elrevia.Together.DrawingSurface
{
	/// <summary>
	/// Interface for association with class DrawingSurface.Shape
	/// </summary>
	public interface IShape : IVisibleObject
	{
		void willChange();

		void changed();

		/// <summary>
		/// category takes EventCategory constants, which can be ORed, so a move combined with a
		/// resize can be reported once as EventCategory.BOUNDS (3).
		/// </summary>
		void changed(int category);

		bool EventsLocked
		{
			get;
			set;
		}

		event ShapeChangeHandler ShapeChanged;

		event ShapeDisposeHandler ShapeDisposed;

		void Dispose();

		void addHandles(ArrayList handles);

		bool IsHandleContainer
		{
			get;
		}

		bool Movable
		{
			get;
			set;
		}

		bool Resizable
		{
			get;
			set;
		}

		bool Visible
		{
			get;
			set;
		}

		bool Connectable
		{
			get;
			set;
		}

		bool UserSize
		{
			get;
			set;
		}

		bool UserLocation
		{
			get;
			set;
		}

		void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer);

		int getPaintLayer(int parentLayer);

		int Level
		{
			get;
		}

		ShapeStyle Style
		{
			get;
			set;
		}

		bool Highlighted
		{
			get;
			set;
		}

		System.Drawing.Pen HighlightPen
		{
			get;
			set;
		}

		System.Drawing.Point getConnectionPoint(System.Drawing.Point fromPoint);

		void traverse(IShapeOperator oper, IShape parent, bool checkTraversable);

		bool IsTraversable
		{
			get;
		}

		void enableDecorator(IShapeDecorator decorator, bool enable);

		ICollection getDecorators();

		object Constraints
		{
			get;
		}
	}
}
