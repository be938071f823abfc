using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.InternalAPI.Base;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// Manages the hyperlinks of model elements.
	/// </summary>
	public interface IHyperlinkManager
	{
		/// <summary>
		/// Get all hyperlinks of the specified <c>element</c>
		/// </summary>
		/// <param name="element">the element URL</param>
		/// <returns>Hyperlinks list.</returns>
		IUrlItemEnumeration GetHyperlinks(Element element);

		/// <summary>
		/// Add hyperlink to the specified <c>element</c>.
		/// </summary>
		/// <param name="element">the element to which we want to add the hyperlink</param>
		/// <param name="url">the hyperlink URL</param>
		void AddHyperlink(Element element, string url);

		/// <summary>
		/// Removes hyperlink from the specified <c>element</c>.
		/// </summary>
		/// <param name="element">the element from which we want to remove the hyperlink</param>
		/// <param name="url">the hyperlink URL</param>
		void RemoveHyperlink(Element element, string url);

		/// <summary>
		/// Validates the specified <c>url</c>.
		/// </summary>
		/// <param name="url"></param>
		/// <param name="property">property of URL</param>
		/// <returns>true, if URL is valid, false otherwise</returns>		
		bool ValidateHyperlink(string url, Property property);

		/// <summary>
		/// Gets element by <c>elementUrl</c>.
		/// </summary>
		/// <param name="elementUrl"></param>
		/// <returns>element or null if there is no element with given URL.</returns>
		Element GetElement(string elementUrl);

		/// <summary>
		/// Gets Url Item from any url string
		/// </summary>
		/// <param name="url"></param>
		/// <returns>IUrlItem are return or <c>null</c> if the url given is null</returns>
		IUrlItem CreateUrlItem(string url);

		/// <summary>
		/// For web url it is creation from url part by prefixing "http://";
		/// file url is created from a local path;
		/// for element url it is creation from url part, for example urlPart = "Catalog/test2/test3", then URL generated is "element:Catalog/test2/test3"
		/// type is the hyperlink type (see UrlType) to create the full URL from urlPart
		/// </summary>
		/// <param name="urlPart"></param>
		/// <param name="type"></param>
		/// <returns>IUrlItem are return or <c>null</c> if the url generated is null</returns>
		IUrlItem CreateUrlItem(string urlPart, UrlType type);

		/// <summary>
		/// Gets Url Item that links to the given <c>element</c>.
		/// </summary>
		/// <param name="element"></param>
		/// <returns>element IUrlItem</returns>
		IUrlItem CreateUrlItem(Element element);

		/// <summary>
		/// Determines if hyperlink referes to element from other project.
		/// </summary>
		/// <param name="anchor"> specifies anchor element of hyperlink</param>
		/// <param name="hyperlinkUrl"> specifies hyperlink </param>
		/// <returns>true if element referenced by hyperlink is in different project than anchor element, otherwise false. </returns>
		[IDEBoundMethod("ModelQuery", Description = "Determines if hyperlink referes to element from other project.")]
		bool isHyperlinkToOtherProject(Entity anchor, string hyperlinkUrl);
	}
	
}
