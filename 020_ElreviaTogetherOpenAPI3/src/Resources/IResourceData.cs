using System.Drawing;

namespace Elrevia.Together.OpenAPI3.Resources
{
	/// <summary>
	/// One image resource, held as text and as a bitmap under one id.
	/// </summary>
	public interface IResourceData {
		/// <summary>
		/// Returns image data as text
		/// </summary>
		string StringResource {
			get;
		}
		
		/// <summary>
		/// Returns image data as a bitmap
		/// </summary>
		Bitmap BitmapResource {
			get;
		}

		/// <summary>
		/// Returns the id of the image resource
		/// </summary>
		string ResourceId {
			get;
		}		
	}
}
