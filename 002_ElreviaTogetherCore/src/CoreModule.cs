/*
 * Registers the core action provider under group "Module.Core" during preload, before base preload
 * runs; OnLoad only marks the plugin as loaded.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Extensibility;

namespace Elrevia.Together.Core
{
	public class CoreModule : TogetherPlugin
	{
		private const string GROUP = "Module.Core";

		public override void OnPreload()
		{
			Elrevia.Together.OpenAPI3.ModuleManager.ExtensionManagerAccess.Manager.Load(new Elrevia.Together.Core.Actions.CoreActionExtentionProvider(GROUP));
			base.OnPreload ();
		}

		public override void OnLoad()
		{
			if (Loaded == false)
			{
                Loaded = true;
			}
		}
	}
}
