using System.Collections;
using System.Drawing;

using com.tormera.modules.nlayout.geometry;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// Recounts the list of box's sides, which are available to be used by edge's line segments
	/// to attach to.
	/// </summary>
	public interface BoxAttachPermission
	{

		bool BoxWhollyAvailable 
		{
			get;
		}

		IList SidesAvailableToAttach 
		{
			get;
		}

		/// <summary>
		/// Returns a separate permission object so one box can be changed without altering another.
		/// </summary>
		BoxAttachPermission Copy 
		{
			get;
		}

		bool setSideAvailability(sbyte sideNo, bool available);
        
		bool isSideWhollyAvailable(sbyte sideNo);

		bool isSideWhollyDepricated(sbyte sideNo);

		/// <summary>
		/// Adds a segment to the intervals on the given side through which an edge may attach.
		/// </summary>
		bool addAttachIntervalToSide(sbyte sideNo, LineSegment newSegment);

		IList getAttachIntervals(sbyte sideNo);

		/// <summary>
		/// The box geometry comes from rect, so the same permission can be applied to boxes of any
		/// size.
		/// </summary>
		IList getSidePlaneSegments(Rectangle rect, sbyte sideNo);

		IList getSideLineSegments(Rectangle rect, sbyte sideNo);
	}
}
