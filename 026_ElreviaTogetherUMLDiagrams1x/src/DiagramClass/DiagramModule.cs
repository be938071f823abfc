/*
 * Registers this module's extension providers with the shared extension manager at three plugin
 * stages, all under one group string. Preload registers only the MDModelProvider. Load registers
 * the resource, model, action, diagram and property providers. Install registers the action
 * provider alone.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Resources;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass
{
	public class DiagramModule
		: TogetherPlugin
	{
		private const string GROUP = "Module.Diagram.Class.Design";

		public override void OnPreload ()
		{
			ExtensionManagerAccess.Manager.Load (new IExtensionProvider[] { new MDModelProvider (GROUP) });
			base.OnPreload ();
		}

		public override void OnLoad ()
		{
			// The Loaded flag makes a repeated OnLoad return early, so the five providers are
			// registered once.
			if (Loaded)
				return;

			Loaded = true;
			ExtensionManagerAccess.Manager.Load (new IExtensionProvider[] {
				new ResourcesExtensionProvider(GROUP),
				new ModelProvider(GROUP),
				new ActionProvider(GROUP),
				new DiagramProvider(GROUP),
				new PropertyProvider(GROUP)
			});
		}

		public override void OnInstall ()
		{
			ExtensionManagerAccess.Manager.Load (new ActionProvider (GROUP));
		}
	}
}
