using System.Drawing;

using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// @see EdgeSegmentBox , EdgeSegment
	/// </summary>
	public interface EdgeSegmentRotatedBox : EdgeSegmentBox, EdgeSegment 
	{
		int CenterX
		{
			get;
			set;	
		}

		int CenterY
		{
			get;
			set;
		}

		double CosRA
		{
			get;
		}

		double SinRA
		{
			get;		
		}

		/// <summary>
		/// Write-only; the current rotation is read through CosRA and SinRA.
		/// </summary>
		Rotation Rotation
		{
			set; 
		}

		double DefaultRotation
		{
			get;
			set;
		}

		/// <summary>
		/// Holds a code from EdgeSegmentRotatedBoxConstants.
		/// </summary>
		sbyte Affixment 
		{
			get;
			set;
		}

		void setCenter(Point center);

		void setCenter(int centerX, int centerY);
        
		/// <summary>
		/// Uses the direction from start to end to place the box against the line.
		/// </summary>
		void attachToLineSegment(Point start, Point end);
		/// <summary>
		/// Rotates the point by the rotation of this box about the center of the box.
		/// </summary> 
		void rotatePoint(ref Point p);
	}
}
