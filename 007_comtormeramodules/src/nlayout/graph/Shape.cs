using System.Drawing;
using System.Collections;
using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.graph
{
	/// <summary>
	/// Used to represent shape of the <code>Vertex</code> in Layout engine.
	/// The API is a kind of 'adaptation' of the  <code>java.Shape</code> interface.
	/// </summary>
	public interface Shape 
	{

		/// <summary>
		/// Bounds are in integer coordinates, so any fractional outline is rounded by the
		/// implementor.
		/// </summary>
		Rectangle getBounds();		

		bool contains(int x, int y);		

		/// <summary>
		/// Rectangle form: x and y give the corner, w and h the extent.
		/// </summary>
		bool contains(int x, int y, int w, int h);

		/// <summary>
		/// Rectangle form, in the same corner-and-extent terms as the contains overload.
		/// </summary>
		bool intersects(int x, int y, int w, int h);

		/// <summary>
		/// according to the documentation for java.Shape:
		/// Returns an iterator object that iterates along the boundary of this
		/// Shape and provides access to the geometry
		/// of the outline of this Shape. An optional
		/// AffineTransform can be specified so that the coordinates
		///returned in the iteration are transformed accordingly.
		/// </summary>
		PathIterator getPathIterator(AffineTransform at);

		/// <summary>
		/// Changes this shape itself; getPathIterator(at) applies a transform only to the
		/// coordinates it returns.
		/// </summary>
		void transform(AffineTransform at);

		/// <summary>
		/// Returns object, so callers must cast the result back to Shape.
		/// </summary>
		object Clone();
		/// <summary>
		/// Tells the shape implementor to paint itself to the drawingContext.
		/// </summary>
		void paint(object drawingContext);
		/// <summary>
		/// Retrieve the collection of intersection points between this shape
		/// and a given shape.
		/// </summary>
		ICollection getIntersectionPoints(Shape s);
	}
}
