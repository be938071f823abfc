/*
 * Box-shaped edge segment with settable width and height and read-only X and Y. It has separate In
 * and Out BoxAttachPermission objects.
 */
using System.Drawing;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// @see EdgeSegment
	/// </summary>
	public interface EdgeSegmentBox : EdgeSegment 
	{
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

		BoxAttachPermission InAttachPermission
		{
			get;
			set;
		}

		BoxAttachPermission OutAttachPermission
		{
			get;
			set;
		}

		void setSize(int width, int height);

		void setSize(Size size);

		int X
		{
			get;
		}

		int Y
		{
			get;
		}
	}
}
