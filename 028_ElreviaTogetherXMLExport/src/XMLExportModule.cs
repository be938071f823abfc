using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.UI.Gui;
using Elrevia.Together.OpenAPI3.UI.Inspector;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Graphics.Diagrams;	

namespace Elrevia.Together.XMLExport
{
	/// <summary>
	/// Add-in entry point registered with the modeling tool.
	/// </summary>
	public class XMLExportModule : TogetherPlugin
	{
		const string GROUP = "Module.XMLExport";
		
		/// <summary>
		/// The Loaded flag makes repeated calls do nothing after the first.
		/// </summary>
		public override void OnLoad()
		{
			if (Loaded) {
				return;
			}
			Loaded = true;
		}
		
	}
}
