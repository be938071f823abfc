/*
 * Static settings for the drawing view; ZoomStep is the factor zoomIn multiplies by and zoomOut
 * divides by.
 */
namespace Elrevia.Together.DrawingSurface
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ViewConstants.
	/// </summary>
	public abstract class ViewConstants
	{
		public static float ZoomStep = 1.1f;

		public static int MAX_SIZE_W = 1000000;
		public static int MAX_SIZE_H = 1000000;
		/// <summary>
		/// Built from the two fields once, when the type is initialized; later changes to them do
		/// not update it.
		/// </summary>
		public static Size MAX_SIZE = new Size(MAX_SIZE_W, MAX_SIZE_H);
	}
}
