/*
 * Plugin entry whose load only sets the Loaded flag; the early return makes a repeated OnLoad call
 * do nothing.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using System.Reflection;

namespace Elrevia.Together.XMLExport
{
	public class XMLExportModule : TogetherPlugin
	{
		const string GROUP = "Module.XMLExport";
		
		public override void OnLoad()
		{
			if (Loaded) {
				return;
			}
			Loaded = true;
		}
		
	}
}
