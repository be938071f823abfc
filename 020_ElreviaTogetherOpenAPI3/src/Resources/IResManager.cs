using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Elrevia.Together.OpenAPI3.Resources
{
	/// <summary>
	/// Gives resource providers and builds images and strings that depend on an element.
	/// </summary>
	public interface IResManager {

		/// <summary>
		/// Returns the implicit resources provider for this manager.
		/// </summary>
		/// <returns>this manager's implicit resources provider</returns>
		IResProvider CoreResourceProvider();

		/// <summary>
		/// Returns a new resources provider on the resources for a given assembly
		/// </summary>
		/// <param name="assembly">the assembly for which resources are provided</param>
		/// <returns>a new image provider
		/// </returns>
		IResProvider AssemblyResourceProvider(Assembly assembly);

		/// <summary>
		/// Returns a new image provider on the image resources contained in the assembly of the caller.
		/// Use method GetImageResourceData to obtain the image resource bitmap from the given image resource id
		/// </summary>
		/// <returns>a new image provider</returns>
		IResProvider CallerResourceProvider();

		/// <summary>
		/// Returns the image resource data of the image obtained by loading a given image resource
		/// according to a given image resource type and applying the element-specific changes.
		/// </summary>
		/// <param name="imgType">the image resource type </param>
		/// <param name="element">the element</param>
		/// <returns>the image resource</returns>		
		IResourceData GetImageResourceData( string imgType, Element element );

		/// <summary>
		/// Returns the image resource bitmap of the image obtained by loading a given image resource
		/// according to a given image resource type and applying the element-specific changes.
		/// </summary>
		/// <param name="imgType">the image resource type </param>
		/// <param name="element">the element</param>
		/// <returns>the image resource</returns>
		Bitmap GetImageResource( string imgType, Element element );

		/// <summary>
		/// Returns the image resource bitmap of the image obtained by loading a given image resource
		/// and applying the element-specific changes.
		/// </summary>
		/// <param name="imgType">the image resource id</param>
		/// <param name="data">miscellaneous data for image composition</param>
		/// <returns>the image resource</returns>
		Bitmap GetImageResource( string imgType, params object[] data );

		/// <summary>
		/// Retrieves a string resource, composing it with different 
		/// element-specific changes according to the string resource type.
		/// </summary>
		/// <param name="resType">the string resource type</param>
		/// <param name="data">miscellaneous data for string composition</param>
		/// <returns>the composed string</returns>
		string GetStringResource( string resType, params object[] data );
	}
}
