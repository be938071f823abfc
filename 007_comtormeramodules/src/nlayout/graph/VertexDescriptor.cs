/*
 * Holds a vertex's layout data: integer position and size, a Shape area, a read-only Compound flag
 * and a ConstraintSet. Its setters take either Point/Size structs or separate integers.
 */
using System.Drawing;

using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.nlayout.graph
{
	/// <summary>
	/// @see Vertex
	/// </summary>
	public interface VertexDescriptor : GraphElementDescriptor 
	{
		int X
		{
			get;
			set;
		}

		int Y
		{
			get;
			set;
		}

		int Width
		{
			get;
			set;
		}

		int Height
		{
			get;
			set;
		}
		/// <summary>
		/// The geometrical shape of the vertex.
		/// @see ShapeCreator
		/// </summary>
		Shape Area
		{
			get;
			set;
		}

		bool Compound
		{
			get;
		}

		ConstraintSet Constraints
		{
			get;
			set;
		}

		void setPosition(Point position);

		void setPosition(int x, int y);

		void setSize(Size size);

		void setSize(int width, int height);

		/// <summary>
		/// Reads the given descriptor's values into this one; the argument is the source.
		/// </summary>
		void readFrom(VertexDescriptor descriptorToBeRead);
	}
}
