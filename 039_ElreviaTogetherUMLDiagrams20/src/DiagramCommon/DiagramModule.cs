/*
 * Plugin entry point for the common UML 2.0 module. It loads its extension providers under one
 * group string, including those of the state chart, activity, use case and composite structure
 * diagrams, which are loaded from here.
 */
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
            // Model metadata providers load at preload, before the base preload step and before
            // the providers that OnLoad adds. The state chart's resource provider also loads this
            // early.
            ExtensionManagerAccess.Manager.Load(
                // keep model provider, so it is loaded before actions etc
                new MDModelProvider(GROUP),
                // the state chart, which has providers but no module of its own
                new DiagramStateChart.Resources.ResourceProvider(GROUP),
                new DiagramStateChart.ModelPerformers.MDModelProvider(GROUP),
                new DiagramActivity.ModelPerformers.MDModelProvider(GROUP),
                new DiagramUseCase.ModelPerformers.MDModelProvider(GROUP),
                new DiagramCompositeStructure.ModelPerformers.MDModelProvider(GROUP)
                );

            base.OnPreload();
        }

        public override void OnLoad()
        {
            if (Loaded)
            {
                return;
            }

            // The flag is set before loading, so a second call returns at once, even one made
            // while the providers below are loading, and nothing is loaded twice.
            Loaded = true;

            ExtensionManagerAccess.Manager.Load(
                new ResourceProvider(GROUP),
                new ModelProvider(GROUP),
                new ActionProvider(GROUP),
                new DiagramProvider(GROUP),
                new PropertyProvider(GROUP),
                // the diagram kinds that have providers but no module of their own
                new DiagramStateChart.ModelPerformers.ModelProvider(GROUP),
                new DiagramStateChart.Shapes.DiagramProvider(GROUP),
                new DiagramStateChart.Actions.ActionProvider(GROUP),
                new DiagramStateChart.Properties.PropertyProvider(GROUP),
                new DiagramActivity.Shapes.DiagramProvider(GROUP),
                new DiagramActivity.Actions.ActionProvider(GROUP),
                new DiagramUseCase.Shapes.DiagramProvider(GROUP),
                new DiagramUseCase.Actions.ActionProvider(GROUP),
                new DiagramCompositeStructure.Shapes.DiagramProvider(GROUP),
                new DiagramCompositeStructure.Actions.ActionProvider(GROUP)
                );
        }

        public override void OnInstall()
        {
            // Install loads only a fresh ActionProvider, so the action groups, infos and actions
            // are registered without the other providers.
            ExtensionManagerAccess.Manager.Load(new ActionProvider(GROUP));
        }

        private const string GROUP = "Module.Diagram.Common20";
    }
}
