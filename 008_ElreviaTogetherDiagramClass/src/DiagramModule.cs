/*
 * Registers this module's extension providers with the shared provider manager, in three phases.
 * Preload loads the resources provider and the MDModel extensions provider. Load runs once and
 * adds the model, diagram, action and property providers. Install loads only the action provider.
 * Every provider gets the same group name.
 */
using Elrevia.Together.ModelPerformers.scihelper;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

namespace Elrevia.Together.DiagramClass
{
	/// <summary>
	/// This class implements an OpenAPI module (extension).
	/// </summary>
	public class DiagramModule : TogetherPlugin
	{
		private const string GROUP = "Module.Diagram.Class";

		public override void OnPreload()
		{
			IExtensionProviderManager manager =
				ExtensionManagerAccess.Manager;

			manager.Load
			(
				new IExtensionProvider[]
				{
					new Resources.ResourcesExtensionProvider(GROUP),
					new ModelPerformers.MDModelExtensionsProvider(GROUP),
				}
			);

			// The providers are loaded before the base preload runs.
			base.OnPreload();
		}

		public override void OnLoad()
		{
			// Loaded is set before anything is loaded, so a second call returns at once, even if
			// the first load threw.
			if (Loaded)
			{
				return;
			}

			Loaded = true;

			IExtensionProviderManager manager = ExtensionManagerAccess.Manager;

			manager.Load
			(
				new IExtensionProvider[]
				{
					new ModelPerformers.ModelExtensionsProvider(GROUP),
					new Diagram.DiagramExtensionsProvider(GROUP),

					new Actions.ClassDiagramActionsExtensionProvider(GROUP),

					new Properties.PropertyProvider(GROUP),
				}
			);

			// The new instance is not kept, so any effect comes from its constructor.
			new SciHelperImpl();
		}

		public override void OnInstall()
		{
			ExtensionManagerAccess.Manager.Load(new Actions.ClassDiagramActionsExtensionProvider(GROUP));
		}
	}
}
