/*
 * Registers the component diagram's extension providers with the extension manager in three
 * stages, all under the GROUP name. Preloading supplies resources and element metadata, installing
 * supplies actions, and loading supplies model performers, the diagram, actions and inspector
 * properties, so the ActionProvider is loaded on both the install and the load path.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent
{
	using Elrevia.Together.UMLDiagrams20.DiagramComponent.Actions;
	using Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers;
	using Elrevia.Together.UMLDiagrams20.DiagramComponent.Properties;
	using Elrevia.Together.UMLDiagrams20.DiagramComponent.Resources;
	using Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes;
	using Elrevia.Together.OpenAPI3.Extensibility;
	using Elrevia.Together.OpenAPI3.ModuleManager;
	using Elrevia.Together.OpenAPI3.Utils;


	internal class DiagramModule : TogetherPlugin
	{
		private const string GROUP = "Module.Diagram.Component20";

		public override void OnPreload ()
		{
			ExtensionManagerAccess.Manager.Load (new IExtensionProvider[]
                {
                    new ResourceProvider(GROUP),
                    new MDModelProvider(GROUP),
                });

            base.OnPreload();
        }

        public override void OnInstall()
        {
            ExtensionManagerAccess.Manager.Load(new ActionProvider(GROUP));
        }

        public override void OnLoad()
        {
            // The Loaded flag makes repeat OnLoad calls return at once, and because it is set
            // before Load runs, a failure while loading still leaves the module marked as loaded.
            if (Loaded)
                return;

            Loaded = true;

            ExtensionManagerAccess.Manager.Load(new IExtensionProvider[]
                {
                    new ModelProvider(GROUP),
                    new DiagramProvider(GROUP), 
                    new ActionProvider(GROUP),
                    new PropertyProvider(GROUP),
                });
        }
	}
}
