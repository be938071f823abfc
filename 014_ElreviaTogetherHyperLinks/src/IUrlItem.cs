using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.UI.Choosers;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// One hyperlink of an element: an element, web or file URL that can be shown and opened.
	/// </summary>
	public interface IUrlItem : IAdvancedListBoxItem, IComparable
	{
		/// <summary>
		/// The link URL.
		/// </summary>
		string Url { get; }

		/// <summary>
		/// The link type.
		/// </summary>
		UrlType Type { get; }

		/// <summary>
		/// Action group the go-to action of the link is placed in.
		/// </summary>
		string ActionGroup { get; }

		/// <summary>
		/// Opens the link target.
		/// </summary>
		void GoTo( IActionContext context );
	}
}
