using System.Drawing;

namespace com.tormera.modules.nlayout.graph.edge
{
	/// <summary>
	/// Represents the labeling aspects of edge environment. 
	/// </summary>
	public interface Label
	{
		Label Copy
		{
			get;
		}

		/// <summary>
		/// Calculates the rotation angle of the label against the given guide segment.
		/// </summary>
		void calculateRotation(Point startPointOfGuideSegment, 
			Point endPointOfGuideSegment);

		Rectangle getBoundsTo(Rectangle storage);

		void applyParallelTranslation(int shiftX, int shiftY);

		LabelDescriptor getDescriptor();
	}
}
