using System;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.UI.Choosers;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// Type of the Url:
	/// Web - full http://... address
	/// File - full file://... or local like c:\dir\file.ext
	/// Element - Entity in the active project and its index related file
	/// </summary>
	public enum UrlType
	{
		/// <summary>
		/// Element type
		/// </summary>
		ELEMENT = 1,
		/// <summary>
		/// Http type
		/// </summary>
		HTTP = 2,
		/// <summary>
		/// File type
		/// </summary>
		FILE = 3,
		File = FILE,
		Web = HTTP,
		URLToElement = ELEMENT,
		URLExternal = HTTP,
		URLToFile = FILE,
		Url = HTTP, ModelElement = ELEMENT,
	}
}
