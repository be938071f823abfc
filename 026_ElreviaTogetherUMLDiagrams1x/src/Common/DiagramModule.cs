using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Properties;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

namespace Elrevia.Together.UMLDiagrams1x.Common
{
	/// <summary>
	/// Plugin class of the OpenAPI 3 plugin for the module 'Diagrams-1x'.
	/// </summary>
	public class DiagramModule : TogetherPlugin
	{
		/// <summary>
		/// Group of the extension providers.
		/// </summary>
		private const string GROUP = "Module.Diagram.Common";

		/// <summary>
		/// Delegate of Together, which is executed after the plugin classes for all plugins are loaded.
		/// </summary>
		public override void OnPreload()
		{
			// The model provider is registered before the base preload runs.
			ExtensionManagerAccess.Manager.Load(new MDModelProvider(GROUP));
			base.OnPreload();
		}

		/// <summary>
		/// Delegate of Together, which is executed after the application was fully loaded
		/// and before the main window is displayed for the first time.
		/// </summary>
		public override void OnLoad()
		{
			// The Loaded flag makes repeated calls register the providers only once.
			if (Loaded)
			{
				return;
			}

			// The flag is set before loading, so a call made during loading returns early.
			Loaded = true;
			ExtensionManagerAccess.Manager.Load(new CommonResourcesExtensionProvider(GROUP),
												new InplacePropertyResourcesExtensionProvider(GROUP),
												new ModelProvider(GROUP),
												new CommonDiagramExtensionProvider(GROUP),
												new CommonPropertyProvider(GROUP),
												new CommonActionsExtensionProvider(GROUP));
		}

		/// <summary>
		/// Delegate of Together, which is executed once when the user installs the
		/// module or reinstalls it with the <b>Repair</b> action.
		/// </summary>
		public override void OnInstall()
		{
			// Only the actions provider is registered at install time.
			ExtensionManagerAccess.Manager.Load(new CommonActionsExtensionProvider(GROUP));
		}
	}
}
