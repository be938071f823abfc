using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.Resources
{
	/// <summary>
	/// Loads one kind of resource per key from one underlying source.
	/// </summary>
	public interface IResProvider {

		/// <summary>
		/// Loads a string from the underlying provider
		/// </summary>
		/// <param name="sKey">the string's resource key</param>
		/// <returns>the loaded string</returns>
		string GetString( string sKey );

		/// <summary>
		/// Loads a bitmap from the underlying provider
		/// </summary>
		/// <param name="sKey">the bitmap's resource key</param>
		/// <returns>the loaded image</returns>
		Bitmap GetBitmap( string sKey );

		/// <summary>
		/// Loads an icon from the underlying provider
		/// </summary>
		/// <param name="sKey">the icon's resource key</param>
		/// <returns>the loaded icon</returns>
		Icon GetIcon( string sKey );

		/// <summary>
		/// Loads an image list from the underlying provider
		/// </summary>
		/// <param name="sKey">the image list's resource key</param>
		/// <returns>the loaded image list</returns>
		ImageList GetImageList( string sKey );

		/// <summary>
		/// Returns a string describing the last problem detected on a resource loading operation
		/// </summary>
		string ErrorString {
			// Holds only the last problem, so a later load overwrites an earlier message.
			get;
		}
		
	}
}
