using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Properties;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon
{
    class DiagramModule : TogetherPlugin
    {
        public override void OnPreload()
        {
            // The model provider loads at preload so link metadata and types exist before actions
            // and diagrams that refer to them load in OnLoad.
            ExtensionManagerAccess.Manager.Load(
                // keep model provider, so it is loaded before actions etc
                new MDModelProvider(GROUP) 
                );

            base.OnPreload();
        }

        public override void OnLoad()
        {
            // Guards against a second load that would register every provider twice.
            if (Loaded)
            {
                return;
            }

            Loaded = true;

            ExtensionManagerAccess.Manager.Load(
                new ResourceProvider(GROUP),
                new ModelProvider(GROUP),
                new ActionProvider(GROUP),
                new DiagramProvider(GROUP),
                new PropertyProvider(GROUP)
                
                );
        }

        public override void OnInstall()
        {
            // On install only actions are loaded.
            ExtensionManagerAccess.Manager.Load(new ActionProvider(GROUP));
        }

        private const string GROUP = "Module.Diagram.Common20";
    }
}
