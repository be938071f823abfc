/*
 * Data of an edge label: integer position and size, a Rotation and a ConstraintSet. Its setters
 * take either Point/Size structs or separate integers.
 */
using System.Drawing;

using com.tormera.modules.nlayout.util;
using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.nlayout.graph.edge 
{
	/// <summary>
	/// Gives access to the data attributes of the edge label.
	/// </summary>
	public interface LabelDescriptor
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
        
		Rotation Rotation
		{
			get;
			set;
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
		void readFrom(LabelDescriptor descriptor);
	}
}
